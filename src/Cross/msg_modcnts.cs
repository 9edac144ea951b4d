/*
 * Reads id, then cnt, from a BitsArray, each with width 16, in stream order.
 */
namespace Cross
{
    // 数量变化的道具
    public class msg_modcnts
    {
        public uint id;
        public uint cnt;

        public void read(NetSocket.Request.BitsArray buff)
        {
            id = buff.read_uint(16);
            cnt = buff.read_uint(16);
        }
    }
}
