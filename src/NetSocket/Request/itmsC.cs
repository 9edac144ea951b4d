/*
 * Reads a 16-bit item template id and then a 16-bit count, so each value is at most 65535.
 */
namespace NetSocket.Request
{
    // 帮派花费的道具
    public class itmsC
    {
        public uint tpid;
        public uint cnt;

        public void read(BitsArray buff)
        {
            tpid = buff.read_uint(16);
            cnt = buff.read_uint(16);
        }
    }
}
