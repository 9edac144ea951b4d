namespace NetSocket.Request
{
    // 队员属性变化
    [MessagePortalAttribute(50138)]
    public class s2c_member_att_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50138;

        public uint cid;
        public uint level;
        public bool online;

        public s2c_member_att_change()
        {
            msg_type_ = 50138;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_uint(level, 16);
            bita.write_bool(online);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 138;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            level = buff.read_uint(16);
            online = buff.read_bool();
            return this;
        }
    }
}
