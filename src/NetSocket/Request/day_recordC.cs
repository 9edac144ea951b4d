/*
 * Reads a daily clan donation record. read takes two 32-bit values, storing them in gold and then
 * yb.
 */
namespace NetSocket.Request
{
    // 帮派每日捐献记录
    public class day_recordC
    {
        public uint d;      //记录的日期: 日
        public uint mon;    //月
        public uint gold;
        public uint yb;

        public void read(BitsArray buff)
        {
            gold = buff.read_uint(32);
            yb = buff.read_uint(32);
        }
    }
}
