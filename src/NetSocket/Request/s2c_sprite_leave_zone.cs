using System.Collections.Generic;

namespace NetSocket.Request
{
    // 精灵离开视野
    [MessagePortalAttribute(50056)]
    public class s2c_sprite_leave_zone : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50056;

        public List<uint> iidary;

        public s2c_sprite_leave_zone()
        {
            msg_type_ = 50056;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(iidary == null ? 0u : (uint)iidary.Count, 16);
            if (iidary != null)
                foreach (uint e in iidary)
                    bita.write_uint(e, 16);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 56;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            iidary = new List<uint>();
            cnt = buff.read_uint(16);
            for (i = 0; i < cnt; ++i)
                iidary.Add(buff.read_uint(16));
            return this;
        }
    }
}
