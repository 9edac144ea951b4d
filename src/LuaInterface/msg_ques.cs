/*
 * Reads one answer from the bit stream: a 16-bit question id, then an 8-bit choice.
 */
namespace LuaInterface
{
    // 问卷的一题：题目 id 与选择
    public class msg_ques
    {
        public uint id;
        public uint choice;

        public void read(NetSocket.Request.BitsArray buff)
        {
            id = buff.read_uint(16);
            choice = buff.read_uint(8);
        }
    }
}
