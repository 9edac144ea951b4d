/*
 * Reads a map status object's id, x and y as three 16-bit values, in that order.
 */
namespace NetSocket.Request
{
    // 地图上加的状态物件
    public class mapstatadd
    {
        public uint id;
        public uint x;
        public uint y;

        public void read(BitsArray buff)
        {
            id = buff.read_uint(16);
            x = buff.read_uint(16);
            y = buff.read_uint(16);
        }
    }
}
