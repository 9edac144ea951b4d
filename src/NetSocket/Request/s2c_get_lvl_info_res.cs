using System.Collections.Generic;

namespace NetSocket.Request
{
    // 各副本的进入次数
    [MessagePortalAttribute(50244)]
    public class s2c_get_lvl_info_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50244;

        public List<msg_lvl_cnt> lvls;

        public s2c_get_lvl_info_res()
        {
            msg_type_ = 50244;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(lvls == null ? 0u : (uint)lvls.Count, 8);
            if (lvls != null)
                foreach (msg_lvl_cnt e in lvls)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 244;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            lvls = new List<msg_lvl_cnt>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_lvl_cnt e = new msg_lvl_cnt();
                e.read(buff);
                lvls.Add(e);
            }
            return this;
        }
    }
}
