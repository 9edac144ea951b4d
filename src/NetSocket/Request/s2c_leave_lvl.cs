/*
 * Carries no body: readbyte consumes only the base part and leaves the buffer right after it, and
 * writebyte emits just what base.writebyte produced.
 */
namespace NetSocket.Request
{
    // 离开副本
    [MessagePortalAttribute(50250)]
    public class s2c_leave_lvl : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50250;

        public s2c_leave_lvl()
        {
            msg_type_ = 50250;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            return this;
        }
    }
}
