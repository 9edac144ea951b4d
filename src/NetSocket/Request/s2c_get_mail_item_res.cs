namespace NetSocket.Request
{
    // 领取邮件附件的结果
    [MessagePortalAttribute(50157)]
    public class s2c_get_mail_item_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50157;

        public uint id;

        public s2c_get_mail_item_res()
        {
            msg_type_ = 50157;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(id, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 157;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            id = buff.read_uint(32);
            return this;
        }
    }
}
