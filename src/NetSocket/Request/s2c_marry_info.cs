using System.Collections.Generic;

namespace NetSocket.Request
{
    // 婚姻操作的结果（tp 同 c2s_marry）：配偶与互动记录
    [MessagePortalAttribute(50168)]
    public class s2c_marry_info : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50168;

        public uint tp;
        public int res;
        public uint mate_cid;
        public List<msg_marry_dlglog> logs;

        public s2c_marry_info()
        {
            msg_type_ = 50168;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(tp, 8);
            bita.write_int(res, 16);
            bita.write_uint(mate_cid, 32);
            bita.write_uint(logs == null ? 0u : (uint)logs.Count, 16);
            if (logs != null)
                foreach (msg_marry_dlglog e in logs)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 168;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            tp = buff.read_uint(8);
            res = buff.read_int(16);
            mate_cid = buff.read_uint(32);
            logs = new List<msg_marry_dlglog>();
            uint cnt = buff.read_uint(16);
            for (uint i = 0; i < cnt; ++i)
            {
                msg_marry_dlglog e = new msg_marry_dlglog();
                e.read(buff);
                logs.Add(e);
            }
            return this;
        }
    }
}
