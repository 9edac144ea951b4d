using System.Collections.Generic;

namespace NetSocket.Request
{
    // 各任务线的下一个可接任务
    [MessagePortalAttribute(50114)]
    public class s2c_get_mis_line_state_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50114;

        public List<uint> misids;

        public s2c_get_mis_line_state_res()
        {
            msg_type_ = 50114;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(misids == null ? 0u : (uint)misids.Count, 6);
            if (misids != null)
                foreach (uint e in misids)
                    bita.write_uint(e, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 114;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            misids = new List<uint>();
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
                misids.Add(buff.read_uint(32));
            return this;
        }
    }
}
