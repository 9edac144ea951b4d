using System.Collections.Generic;

namespace NetSocket.Request
{
    // 离线时间与找回经验：离线秒数、各方式可得经验与消耗、奖励道具
    [MessagePortalAttribute(50044)]
    public class s2c_get_ol_tm_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50044;

        public uint ofla_tm;
        public uint ol_add_exp;
        public uint bb_add_exp;
        public uint dan_add_exp;
        public int item_cnt_cost;
        public int item_cnt_other_cost;
        public uint yb_cost;
        public List<msg_itm> awd;

        public s2c_get_ol_tm_res()
        {
            msg_type_ = 50044;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(ofla_tm, 32);
            bita.write_uint(ol_add_exp, 32);
            bita.write_uint(bb_add_exp, 32);
            bita.write_uint(dan_add_exp, 32);
            bita.write_int(item_cnt_cost, 16);
            bita.write_int(item_cnt_other_cost, 16);
            bita.write_uint(yb_cost, 32);
            bita.write_uint(awd == null ? 0u : (uint)awd.Count, 8);
            if (awd != null)
                foreach (msg_itm e in awd)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 44;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            ofla_tm = buff.read_uint(32);
            ol_add_exp = buff.read_uint(32);
            bb_add_exp = buff.read_uint(32);
            dan_add_exp = buff.read_uint(32);
            item_cnt_cost = buff.read_int(16);
            item_cnt_other_cost = buff.read_int(16);
            yb_cost = buff.read_uint(32);
            awd = new List<msg_itm>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_itm e = new msg_itm();
                e.read(buff);
                awd.Add(e);
            }
            return this;
        }
    }
}
