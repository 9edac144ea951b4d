/*
 * Reads an 8-bit side id and then a 32-bit point total.
 */
namespace NetSocket.Request
{
    // 副本阵营积分
    public class msg_level_sidept
    {
        public uint sideid;
        public uint pt;

        public void read(BitsArray buff)
        {
            sideid = buff.read_uint(8);
            pt = buff.read_uint(32);
        }
    }
}
