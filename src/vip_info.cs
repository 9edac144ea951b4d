using System.Collections.Generic;

// VIP 信息：等级、到期时间与各级奖励
public class vip_info
{
    public uint vip;
    public uint expire;
    public List<fbvip_awd> fbvip_awd;

    public void read(NetSocket.Request.BitsArray buff)
    {
        uint cnt, i;
        vip = buff.read_uint(8);
        expire = buff.read_uint(32);
        fbvip_awd = new List<fbvip_awd>();
        cnt = buff.read_uint(8);
        for (i = 0; i < cnt; ++i)
        {
            fbvip_awd e = new fbvip_awd();
            e.read(buff);
            fbvip_awd.Add(e);
        }
    }

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(vip, 8);
        bita.write_uint(expire, 32);
        bita.write_uint(fbvip_awd == null ? 0u : (uint)fbvip_awd.Count, 8);
        if (fbvip_awd != null)
            foreach (fbvip_awd e in fbvip_awd)
                e.write(bita);
    }
}
