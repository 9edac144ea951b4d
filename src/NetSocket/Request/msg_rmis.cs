/*
 * Reads a 16-bit ring id, a 32-bit mission id, a 4-bit quality from 0 to 15, and then 8-bit
 * finished and free-refresh counts.
 */
namespace NetSocket.Request
{
    // 日常环任务：当前任务、品质、今日完成环数、免费刷新次数
    public class msg_rmis
    {
        public uint id;
        public uint misid;
        public uint qual;
        public uint fincnt;
        public uint freecnt;

        public void read(BitsArray buff)
        {
            id = buff.read_uint(16);
            misid = buff.read_uint(32);
            qual = buff.read_uint(4);
            fincnt = buff.read_uint(8);
            freecnt = buff.read_uint(8);
        }
    }
}
