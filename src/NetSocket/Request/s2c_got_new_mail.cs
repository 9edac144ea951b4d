/*
 * Decodes one optional mails record, the same record type the mail list message decodes in bulk.
 * It reads a presence bit and calls mails.read only when that bit is set; with the bit clear, mail
 * stays unset.
 */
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
