using System.Collections.Generic;

namespace NetSocket.Request
{
    // 添加好友的结果（推荐好友时 plys 为推荐的玩家）
    [MessagePortalAttribute(50170)]
    public class s2c_add_buddy_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50170;

        public uint type;
        public msg_buddy buddy;
        public List<msg_buddy> plys;

        public s2c_add_buddy_res()
        {
            msg_type_ = 50170;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(type, 8);
            bita.write_bool(buddy != null);
            if (buddy != null)
                buddy.write(bita);
            bita.write_uint(plys == null ? 0u : (uint)plys.Count, 8);
            if (plys != null)
                foreach (msg_buddy e in plys)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 170;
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
            if (buff.read_bool())
            {
                buddy = new msg_buddy();
                buddy.read(buff);
            }
            plys = new List<msg_buddy>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_buddy e = new msg_buddy();
                e.read(buff);
                plys.Add(e);
            }
            return this;
        }
    }
}
