/*
 * Decodes one award activity from a bit stream: a 32-bit activity id, then a counted list of award
 * entries, each read field by field at fixed widths.
 */
using System.Collections.Generic;

// 开服奖励活动：各档奖励的领取情况
public class awdacts
{
    public uint actid;
    public List<first_mode> awds;

    public void read(NetSocket.Request.BitsArray buff)
    {
        uint cnt, i;
        actid = buff.read_uint(32);
        awds = new List<first_mode>();
        // The 5-bit count caps the list at 31 entries, and field order must match the sender.
        cnt = buff.read_uint(5);
        for (i = 0; i < cnt; ++i)
        {
            first_mode e = new first_mode();
            e.tid = buff.read_uint(8);
            e.awdid = buff.read_uint(32);
            e.selfgot = buff.read_bool();
            e.canGet = buff.read_bool();
            e.left_cnt = buff.read_uint(16);
            e.mon_cnt = buff.read_uint(16);
            awds.Add(e);
        }
    }
}
