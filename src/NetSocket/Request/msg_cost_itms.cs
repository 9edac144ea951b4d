/*
 * Data holder pairing an item id with a consumed count.
 */
namespace NetSocket.Request
{
    // 消耗的道具
    public class msg_cost_itms
    {
        public uint id;
        public uint cnt;
    }
}
