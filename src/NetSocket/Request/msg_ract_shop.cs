/*
 * Reads a 32-bit activity id, then a 4-bit count and that many 4-bit tier indices. So there are at
 * most 15 entries, each from 0 to 15.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 限购商店活动：已买过的档位
    public class msg_ract_shop
    {
        public uint actid;
        public List<uint> idx;

        public void read(BitsArray buff)
        {
            uint cnt, i;
            actid = buff.read_uint(32);
            idx = new List<uint>();
            cnt = buff.read_uint(4);
            for (i = 0; i < cnt; ++i)
                idx.Add(buff.read_uint(4));
        }
    }
}
