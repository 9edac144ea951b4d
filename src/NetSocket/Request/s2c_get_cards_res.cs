using System.Collections.Generic;

namespace NetSocket.Request
{
    // 卡片活动信息
    [MessagePortalAttribute(50097)]
    public class s2c_get_cards_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50097;

        public List<msg_tpawds> tpawds;
        public List<uint> fetched;
        public List<msg_card_ids> cards;
        public uint tcyb;
        public uint tcyb_xf;
        public bool fstcharge;

        public s2c_get_cards_res()
        {
            msg_type_ = 50097;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(tpawds == null ? 0u : (uint)tpawds.Count, 8);
            if (tpawds != null)
                foreach (msg_tpawds e in tpawds)
                    e.write(bita);
            bita.write_uint(fetched == null ? 0u : (uint)fetched.Count, 8);
            if (fetched != null)
                foreach (uint e in fetched)
                    bita.write_uint(e, 16);
            bita.write_uint(cards == null ? 0u : (uint)cards.Count, 8);
            if (cards != null)
                foreach (msg_card_ids e in cards)
                    e.write(bita);
            bita.write_uint(tcyb, 32);
            bita.write_uint(tcyb_xf, 32);
            bita.write_bool(fstcharge);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 97;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            tpawds = new List<msg_tpawds>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_tpawds e = new msg_tpawds();
                e.read(buff);
                tpawds.Add(e);
            }
            fetched = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                fetched.Add(buff.read_uint(16));
            cards = new List<msg_card_ids>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_card_ids e = new msg_card_ids();
                e.read(buff);
                cards.Add(e);
            }
            tcyb = buff.read_uint(32);
            tcyb_xf = buff.read_uint(32);
            fstcharge = buff.read_bool();
            return this;
        }
    }
}
