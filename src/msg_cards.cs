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

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(tp, 16);
        bita.write_int(funcpar, 32);
        bita.write_int(btn_state, 8);
        bita.write_uint(cards == null ? 0u : (uint)cards.Count, 8);
        if (cards != null)
            foreach (uint e in cards)
                bita.write_uint(e, 16);
        bita.write_uint(awd == null ? 0u : (uint)awd.Count, 8);
        if (awd != null)
            foreach (msg_itm e in awd)
                e.write(bita);
    }
}
