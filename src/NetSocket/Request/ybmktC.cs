/*
 * Carries a single discount value and has no parsing of its own.
 */
namespace NetSocket.Request
{
    // 元宝商城折扣
    public class ybmktC
    {
        public uint discnt;
    }
}
