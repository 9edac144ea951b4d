using System.Collections.Generic;

namespace NetSocket.Request
{
    // 仓库存取结果
    [MessagePortalAttribute(50033)]
    public class s2c_trans_repo_itm_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50033;

        public int res;
        public uint id;
        public uint tp;

        public s2c_trans_repo_itm_res()
        {
            msg_type_ = 50033;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_int(res, 16);
            bita.write_uint(id, 32);
            bita.write_uint(tp, 2);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 33;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            id = buff.read_uint(32);
            tp = buff.read_uint(2);
            return this;
        }
    }
}
