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
            BitsArray bita = new BitsArray();
            bita.write_uint(firstracttm, 32);
            bita.write_uint(awdacts == null ? 0u : (uint)awdacts.Count, 6);
            if (awdacts != null)
                foreach (awdacts e in awdacts)
                    e.write(bita);
            bita.write_uint(shopbuy == null ? 0u : (uint)shopbuy.Count, 6);
            if (shopbuy != null)
                foreach (msg_ract_shop e in shopbuy)
                    e.write(bita);
            bita.write_uint(rankacts == null ? 0u : (uint)rankacts.Count, 6);
            if (rankacts != null)
                foreach (third_mode e in rankacts)
                {
                    bita.write_uint(e.ractid, 32);
                    bita.write_uint(e.self_idx, 16);
                    bita.write_uint(e.rnkv, 32);
                    bita.write_uint(e.total_cnt, 16);
                }
            bita.write_uint(ybracts == null ? 0u : (uint)ybracts.Count, 6);
            if (ybracts != null)
                foreach (ybract e in ybracts)
                {
                    bita.write_uint(e.ractid, 32);
                    bita.write_uint(e.self_idx, 16);
                    bita.write_uint(e.rnkv, 32);
                }
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 45;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            firstracttm = buff.read_uint(32);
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
