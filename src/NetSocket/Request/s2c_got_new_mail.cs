namespace NetSocket.Request
{
    // 收到新邮件
    [MessagePortalAttribute(50154)]
    public class s2c_got_new_mail : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50154;

        public mails mail;

        public s2c_got_new_mail()
        {
            msg_type_ = 50154;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_bool(mail != null);
            if (mail != null)
                mail.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 154;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            if (buff.read_bool())
            {
                mail = new mails();
                mail.read(buff);
            }
            return this;
        }
    }
}
