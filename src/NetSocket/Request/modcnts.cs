/*
 * Data holder for an item whose count changed, with no read logic.
 */
namespace NetSocket.Request
{
    // 数量变化的道具
    public class modcnts
    {
        public uint id;
        public uint cnt;
    }
}
