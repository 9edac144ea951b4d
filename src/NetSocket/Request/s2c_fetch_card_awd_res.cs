using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取卡片活动奖励的结果
    [MessagePortalAttribute(50098)]
    public class s2c_fetch_card_awd_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50098;

        public int res;
        public uint tp;
        public List<uint> ids;

        public s2c_fetch_card_awd_res()
        {
            msg_type_ = 50098;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_int(res, 16);
            bita.write_uint(tp, 16);
            bita.write_uint(ids == null ? 0u : (uint)ids.Count, 8);
            if (ids != null)
                foreach (uint e in ids)
                    bita.write_uint(e, 16);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 98;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            res = buff.read_int(16);
            tp = buff.read_uint(16);
            ids = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                ids.Add(buff.read_uint(16));
            return this;
        }
    }
}
