namespace NetSocket.Request
{
    // 收到入队邀请
    [MessagePortalAttribute(50125)]
    public class s2c_invite_join_team : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50125;

        public uint cid;
        public string name;

        public s2c_invite_join_team()
        {
            msg_type_ = 50125;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_str(name);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 125;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            name = buff.read_str();
            return this;
        }
    }
}
