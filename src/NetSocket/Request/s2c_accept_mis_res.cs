using System.Collections.Generic;

namespace NetSocket.Request
{
    // 接受任务结果
    [MessagePortalAttribute(50110)]
    public class s2c_accept_mis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50110;

        public int res;
        public uint misid;

        public s2c_accept_mis_res()
        {
            msg_type_ = 50110;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_int(res, 16);
            bita.write_uint(misid, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 110;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            misid = buff.read_uint(32);
            return this;
        }
    }
}
