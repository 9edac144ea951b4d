/*
 * Reads, in order, a 16-bit template id, an 8-bit difficulty, 16-bit used and bought counts, and
 * an 8-bit score. Changing any width or the order shifts every read that follows.
 */
namespace NetSocket.Request
{
    // 副本进入次数：模板、难度、已用与已购买次数, 通关得过的最多星数
    public class msg_lvl_cnt
    {
        public uint ltpid;
        public uint diff_lvl;
        public uint cnt;
        public uint bcnt;
        public uint score;

        public void read(BitsArray buff)
        {
            ltpid = buff.read_uint(16);
            diff_lvl = buff.read_uint(8);
            cnt = buff.read_uint(16);
            bcnt = buff.read_uint(16);
            score = buff.read_uint(8);
        }
    }
}
