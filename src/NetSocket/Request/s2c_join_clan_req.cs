namespace NetSocket.Request
{
    // 收到入帮申请
    [MessagePortalAttribute(50211)]
    public class s2c_join_clan_req : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50211;

        public uint cid;

        public s2c_join_clan_req()
        {
            msg_type_ = 50211;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 211;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            return this;
        }
    }
}
