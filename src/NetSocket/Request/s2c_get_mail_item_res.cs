/*
 * Decodes a reply whose body is a single 32-bit id read straight after the base part, so the id
 * spans the full uint range.
 */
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

        /// <summary>
        /// Emits only what base.writebyte produced; id is never serialized.
        /// </summary>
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
