/*
 * Decodes VIP data: an 8-bit level, a 32-bit expiry, then an 8-bit count and that many fbvip_awd
 * records, each reading itself from the same stream.
 */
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
}
