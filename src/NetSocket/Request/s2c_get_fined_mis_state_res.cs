using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已完成的任务与任务目标点
    [MessagePortalAttribute(50112)]
    public class s2c_get_fined_mis_state_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50112;

        public List<uint> fined;
        public List<uint> fintars;

        public s2c_get_fined_mis_state_res()
        {
            msg_type_ = 50112;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(fined == null ? 0u : (uint)fined.Count, 12);
            if (fined != null)
                foreach (uint e in fined)
                    bita.write_uint(e, 32);
            bita.write_uint(fintars == null ? 0u : (uint)fintars.Count, 10);
            if (fintars != null)
                foreach (uint e in fintars)
                    bita.write_uint(e, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 112;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            fined = new List<uint>();
            cnt = buff.read_uint(12);
            for (i = 0; i < cnt; ++i)
                fined.Add(buff.read_uint(32));
            fintars = new List<uint>();
            cnt = buff.read_uint(10);
            for (i = 0; i < cnt; ++i)
                fintars.Add(buff.read_uint(32));
            return this;
        }
    }
}
