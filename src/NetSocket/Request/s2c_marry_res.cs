namespace NetSocket.Request
{
    // 婚姻请求：来自谁（cid）与请求 id
    [MessagePortalAttribute(50167)]
    public class s2c_marry_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50167;

        public int id;
        public uint cid;

        public s2c_marry_res()
        {
            msg_type_ = 50167;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_int(id, 24);
            bita.write_uint(cid, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 167;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            id = buff.read_int(24);
            cid = buff.read_uint(32);
            return this;
        }
    }
}
