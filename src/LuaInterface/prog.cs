/*
 * Reads one activity progress entry from the bit stream: a 16-bit id, then a 16-bit count.
 */
namespace LuaInterface
{
    // 活跃任务进度
    public class prog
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
