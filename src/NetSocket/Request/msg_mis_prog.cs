/*
 * Reads a 32-bit target id and then a 16-bit progress count.
 */
namespace NetSocket.Request
{
    // 任务进度：目标（怪物/物品 id）与已完成数量
    public class msg_mis_prog
    {
        public uint id;
        public uint cnt;

        public void read(BitsArray buff)
        {
            id = buff.read_uint(32);
            cnt = buff.read_uint(16);
        }
    }
}
