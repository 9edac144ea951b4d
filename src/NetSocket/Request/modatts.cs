/*
 * Data holder for an equipment piece whose attributes changed, with no read logic.
 */
namespace NetSocket.Request
{
    // 属性变化的装备
    public class modatts
    {
        public uint id;
        public uint flvl;
        public uint fp;
    }
}
