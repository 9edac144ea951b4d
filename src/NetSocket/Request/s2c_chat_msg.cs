namespace NetSocket.Request
{
    // 聊天消息：频道与内容
    [MessagePortalAttribute(50160)]
    public class s2c_chat_msg : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50160;

        public uint tp;
        public uint cid;
        public string name;
        public string msg;

        public s2c_chat_msg()
        {
            msg_type_ = 50160;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(tp, 8);
            bita.write_uint(cid, 32);
            bita.write_str(name);
            bita.write_str(msg);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 160;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            tp = buff.read_uint(8);
            cid = buff.read_uint(32);
            name = buff.read_str();
            msg = buff.read_str();
            return this;
        }
    }
}
