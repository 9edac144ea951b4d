/*
 * Decodes a 32-bit firstracttm, then four lists, each behind its own 6-bit count (0–63). The first
 * two lists parse through awdacts.read and msg_ract_shop.read. The last two are filled inline
 * field by field, so their bit layout is defined only here.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 运营活动数据
    [MessagePortalAttribute(50045)]
    public class s2c_get_ract_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50045;

        public uint firstracttm;
        public List<awdacts> awdacts;
        public List<msg_ract_shop> shopbuy;
        //排行活动与元宝排行活动: 自己的名次和榜值
        public List<third_mode> rankacts;
        public List<ybract> ybracts;

        public s2c_get_ract_res()
        {
            msg_type_ = 50045;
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
            firstracttm = buff.read_uint(32);
            // The field awdacts shares its name with its element type, and every list is recreated
            // on each read.
            awdacts = new List<awdacts>();
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
            {
                awdacts e = new awdacts();
                e.read(buff);
                awdacts.Add(e);
            }
            shopbuy = new List<msg_ract_shop>();
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
            {
                msg_ract_shop e = new msg_ract_shop();
                e.read(buff);
                shopbuy.Add(e);
            }
            rankacts = new List<third_mode>();
            // Each third_mode entry takes a 32-bit ractid, a 16-bit self_idx, a 32-bit rnkv and a
            // 16-bit total_cnt, which is 96 bits per entry.
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
            {
                third_mode e = new third_mode();
                e.ractid = buff.read_uint(32);
                e.self_idx = buff.read_uint(16);
                e.rnkv = buff.read_uint(32);
                e.total_cnt = buff.read_uint(16);
                rankacts.Add(e);
            }
            ybracts = new List<ybract>();
            // A ybract entry has the third_mode layout without total_cnt, so each entry is 80
            // bits; reading the extra 16 bits here would shift everything after it.
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
            {
                ybract e = new ybract();
                e.ractid = buff.read_uint(32);
                e.self_idx = buff.read_uint(16);
                e.rnkv = buff.read_uint(32);
                ybracts.Add(e);
            }
            return this;
        }
    }
}
