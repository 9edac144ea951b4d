/*
 * Decodes card event state in fixed order. It reads msg_tpawds entries, fetched 16-bit ids and
 * msg_card_ids entries, then two 32-bit totals and a one-bit fstcharge flag. All three lists use
 * 8-bit counts, so each holds at most 255 entries.
 */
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
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            // Each list is allocated before its count is read, so none is null after decoding,
            // though any may be empty.
            tpawds = new List<msg_tpawds>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_tpawds e = new msg_tpawds();
                e.read(buff);
                tpawds.Add(e);
            }
            fetched = new List<uint>();
            // Each fetched id is 16 bits, so 4 ids take 8 + 64 = 72 bits.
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
            // tcyb and tcyb_xf are read only after all three lists are consumed. A miscounted list
            // shifts both totals and the flag.
            tcyb = buff.read_uint(32);
            tcyb_xf = buff.read_uint(32);
            fstcharge = buff.read_bool();
            return this;
        }
    }
}
