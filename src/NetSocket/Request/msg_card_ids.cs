/*
 * Reads one card category: a 16-bit type, an 8-bit count, then that many 16-bit card ids. The
 * count limits the list to 255 ids, and ids is replaced on every read.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 一类卡片已收集的卡
    public class msg_card_ids
    {
        public uint tp;
        public List<uint> ids;

        public void read(BitsArray buff)
        {
            uint cnt, i;
            tp = buff.read_uint(16);
            ids = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                ids.Add(buff.read_uint(16));
        }
    }
}
