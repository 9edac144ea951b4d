using System.Collections.Generic;

namespace NetSocket.Request
{
    // 好友列表
    [MessagePortalAttribute(50172)]
    public class s2c_get_buddy_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50172;

        public uint type;
        public List<msg_buddy> buddy;

        public s2c_get_buddy_res()
        {
            msg_type_ = 50172;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(type, 8);
            bita.write_uint(buddy == null ? 0u : (uint)buddy.Count, 8);
            if (buddy != null)
                foreach (msg_buddy e in buddy)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 172;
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
            buddy = new List<msg_buddy>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_buddy e = new msg_buddy();
                e.read(buff);
                buddy.Add(e);
            }
            return this;
        }
    }
}
