/*
 * Reads the destination x and then y, each as a 32-bit value.
 */
namespace NetSocket.Request
{
    // 技能造成的位移终点（坐标×100）
    public class msg_fmv
    {
        public uint to_x;
        public uint to_y;

        public void read(BitsArray buff)
        {
            to_x = buff.read_uint(32);
            to_y = buff.read_uint(32);
        }
    }
}
