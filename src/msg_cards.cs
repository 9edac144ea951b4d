/*
 * Decodes one card-activity entry from a bit stream: a fixed header, then an 8-bit count and that
 * many 16-bit card ids, then an 8-bit count and that many msg_itm rewards.
 */
using System.Collections.Generic;

// 卡片活动的一项：类型、按钮状态、已收集的卡片与奖励
public class msg_cards
{
    public uint tp;
    public int funcpar;
    public int btn_state;
    public List<uint> cards;
    public List<msg_itm> awd;
    public int num;
    public int st;
    public string lasttm;

    public void read(NetSocket.Request.BitsArray buff)
    {
        uint cnt, i;
        tp = buff.read_uint(16);
        funcpar = buff.read_int(32);
        btn_state = buff.read_int(8);
        // Each read allocates new lists, so a second read replaces the old contents. A zero count
        // leaves an empty list; num, st and lasttm are never read.
        cards = new List<uint>();
        cnt = buff.read_uint(8);
        for (i = 0; i < cnt; ++i)
            cards.Add(buff.read_uint(16));
        awd = new List<msg_itm>();
        cnt = buff.read_uint(8);
        for (i = 0; i < cnt; ++i)
        {
            msg_itm e = new msg_itm();
            e.read(buff);
            awd.Add(e);
        }
    }
}
