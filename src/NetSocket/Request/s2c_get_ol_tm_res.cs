/*
 * Decodes the values in a fixed order: four unsigned 32-bit values, two 16-bit costs, a 32-bit
 * yb_cost, then an 8-bit count of msg_itm entries, each parsed by msg_itm.read.
 */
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
            // The two item costs are read with read_int rather than read_uint, so unlike the
            // neighbouring fields they arrive as signed values.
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
