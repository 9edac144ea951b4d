/*
 * Decodes one 32-bit value into lotexpt after the base part; the field is unsigned, so it ranges
 * from 0 to 4294967295 and cannot be negative.
 */
namespace NetSocket.Request
{
    // 积分(积分商店用): 角色当前的积分
    [MessagePortalAttribute(50164)]
    public class s2c_lotpt_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50164;

        public uint lotexpt;

        public s2c_lotpt_res()
        {
            msg_type_ = 50164;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            lotexpt = buff.read_uint(32);
            return this;
        }
    }
}
