/*
 * Decodes question-and-answer data. It reads an optional curr_feed_back behind a presence bit,
 * then a list of answers and a list of awards. It ends with an award flag and a 32-bit end time.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 问答数据
    [MessagePortalAttribute(50165)]
    public class s2c_feed_back_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50165;

        public LuaInterface.curr_feed_back curr;
        public List<uint> answers;
        public List<uint> awards;
        public uint award_flag;
        public uint endtm;

        public s2c_feed_back_res()
        {
            msg_type_ = 50165;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            // curr stays null when the bit is false.
            if (buff.read_bool())
            {
                curr = new LuaInterface.curr_feed_back();
                curr.read(buff);
            }
            answers = new List<uint>();
            // Both list counts are 6 bits wide, so each list holds at most 63 entries. Each answer
            // is one bit, so it is always 0 or 1; for example, 4 answers take 6 + 4 = 10 bits.
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
                answers.Add(buff.read_uint(1));
            awards = new List<uint>();
            // Each award id is 16 bits, so 3 awards take 6 + 48 = 54 bits.
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
                awards.Add(buff.read_uint(16));
            // award_flag is also a single bit, so it is only ever 0 or 1.
            award_flag = buff.read_uint(1);
            endtm = buff.read_uint(32);
            return this;
        }
    }
}
