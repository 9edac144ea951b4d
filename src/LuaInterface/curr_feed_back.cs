/*
 * Reads the current survey from a bit stream in fixed order: a flag, an 8-bit count and that many
 * questions, then an 8-bit count and that many reward items.
 */
using System.Collections.Generic;

namespace LuaInterface
{
    // 当前问卷：题目、是否已领奖与奖励
    public class curr_feed_back
    {
        public bool isgot;
        public List<msg_ques> ques;
        public List<msg_itm> ques_itm;

        public void read(NetSocket.Request.BitsArray buff)
        {
            uint cnt, i;
            isgot = buff.read_bool();
            // Lists are rebuilt on every read, so nothing from an earlier read remains; each count
            // allows at most 255 entries.
            ques = new List<msg_ques>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_ques e = new msg_ques();
                e.read(buff);
                ques.Add(e);
            }
            ques_itm = new List<msg_itm>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_itm e = new msg_itm();
                e.read(buff);
                ques_itm.Add(e);
            }
        }
    }
}
