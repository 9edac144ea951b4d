/*
 * Reads one recoverable entry from the bit stream: an 8-bit type, then a 16-bit count.
 */
namespace LuaInterface
{
    // 可找回的资源：类型与次数
    public class msg_can_get_lst
    {
        public uint tp;
        public uint cnt;

        public void read(NetSocket.Request.BitsArray buff)
        {
            tp = buff.read_uint(8);
            cnt = buff.read_uint(16);
        }
    }
}
