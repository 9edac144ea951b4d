/*
 * Decodes one activity reward config: 16-bit type, 8-bit function type, two 32-bit times, 16-bit
 * level, then an 8-bit count and that many msg_itm items.
 */
using System.Collections.Generic;

// 活动奖励配置：类型、功能、时间、等级与奖励道具
public class msg_tpawds
{
    public uint tp;
    public uint functp;
    public uint acttm;
    public uint fintm;
    public uint lvl;
    public List<msg_itm> itm;

    public void read(NetSocket.Request.BitsArray buff)
    {
        uint cnt, i;
        tp = buff.read_uint(16);
        functp = buff.read_uint(8);
        acttm = buff.read_uint(32);
        fintm = buff.read_uint(32);
        lvl = buff.read_uint(16);
        // A new list is made on each read, so re-reading replaces the items; a zero count leaves
        // it empty.
        itm = new List<msg_itm>();
        cnt = buff.read_uint(8);
        for (i = 0; i < cnt; ++i)
        {
            msg_itm e = new msg_itm();
            e.read(buff);
            itm.Add(e);
        }
    }
}
