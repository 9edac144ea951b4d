namespace NetSocket.Request
{
    // 从好友/仇人/黑名单里移除了一个玩家
    [MessagePortalAttribute(50171)]
    public class s2c_rmv_buddy_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50171;

        public uint cid;
        public uint type;

        public s2c_rmv_buddy_res()
        {
            msg_type_ = 50171;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_uint(type, 8);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 171;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            type = buff.read_uint(8);
            return this;
        }
    }
}
