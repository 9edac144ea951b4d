namespace NetSocket.Request
{
    // 精灵属性（血量）变化
    [MessagePortalAttribute(50026)]
    public class s2c_attchange : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50026;

        public uint iid;
        public msg_hpchange hpchange;

        public s2c_attchange()
        {
            msg_type_ = 50026;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(iid, 16);
            bita.write_bool(hpchange != null);
            if (hpchange != null)
                hpchange.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 26;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            iid = buff.read_uint(16);
            if (buff.read_bool())
            {
                hpchange = new msg_hpchange();
                hpchange.read(buff);
            }
            return this;
        }
    }
}
