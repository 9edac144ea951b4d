/*
 * Reads a 32-bit cid, a 32-bit point total, an 8-bit side id and a 16-bit board index, in that
 * order.
 */
namespace NetSocket.Request
{
    // 副本积分榜的一项
    public class msg_pvipinfo_board
    {
        public uint cid;
        public uint pt;
        public uint sideid;
        public uint idx;

        public void read(BitsArray buff)
        {
            cid = buff.read_uint(32);
            pt = buff.read_uint(32);
            sideid = buff.read_uint(8);
            idx = buff.read_uint(16);
        }
    }
}
