/*
 * Reads a 32-bit instance id, a 16-bit template id, an 8-bit difficulty and a 16-bit count, in
 * that order.
 */
namespace NetSocket.Request
{
    // 已创建的副本：实例、模板、难度与次数
    public class msg_lvls
    {
        public uint llid;
        public uint ltpid;
        public uint diff_lvl;
        public uint cnt;

        public void read(BitsArray buff)
        {
            llid = buff.read_uint(32);
            ltpid = buff.read_uint(16);
            diff_lvl = buff.read_uint(8);
            cnt = buff.read_uint(16);
        }
    }
}
