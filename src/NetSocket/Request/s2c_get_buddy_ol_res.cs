using System.Collections.Generic;

namespace NetSocket.Request
{
    // 好友在线状态
    [MessagePortalAttribute(50174)]
    public class s2c_get_buddy_ol_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50174;

        public uint type;
        public List<buddy_ol> buddy;

        public s2c_get_buddy_ol_res()
        {
            msg_type_ = 50174;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(type, 8);
            bita.write_uint(buddy == null ? 0u : (uint)buddy.Count, 8);
            if (buddy != null)
                foreach (buddy_ol e in buddy)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 174;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            type = buff.read_uint(8);
            buddy = new List<buddy_ol>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                buddy_ol e = new buddy_ol();
                e.read(buff);
                buddy.Add(e);
            }
            return this;
        }
    }
}
