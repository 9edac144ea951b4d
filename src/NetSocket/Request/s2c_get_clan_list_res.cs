using System.Collections.Generic;

namespace NetSocket.Request
{
    // 帮派列表
    [MessagePortalAttribute(50216)]
    public class s2c_get_clan_list_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50216;

        public List<clan_listC> clans;

        public s2c_get_clan_list_res()
        {
            msg_type_ = 50216;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(clans == null ? 0u : (uint)clans.Count, 16);
            if (clans != null)
                foreach (clan_listC e in clans)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 216;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            clans = new List<clan_listC>();
            uint cnt = buff.read_uint(16);
            for (uint i = 0; i < cnt; ++i)
            {
                clan_listC e = new clan_listC();
                e.read(buff);
                clans.Add(e);
            }
            return this;
        }
    }
}
