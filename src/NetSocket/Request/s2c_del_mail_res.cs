/*
 * Decodes the result of deleting a mail. The only payload is the 32-bit id of the mail concerned,
 * read directly after the base header.
 */
namespace NetSocket.Request
{
    // 删除邮件的结果
    [MessagePortalAttribute(50158)]
    public class s2c_del_mail_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50158;

        public uint id;

        public s2c_del_mail_res()
        {
            msg_type_ = 50158;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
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
