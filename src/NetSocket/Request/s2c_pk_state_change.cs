/*
 * Decodes the local player's new PK state, a single 8-bit unsigned value read after the base part.
 */
namespace NetSocket.Request
{
    // 自己的 pk 状态改变
    [MessagePortalAttribute(50002)]
    public class s2c_pk_state_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50002;

        public uint pk_state;

        public s2c_pk_state_change()
        {
            msg_type_ = 50002;
        }

        /// <summary>
        /// Adds no fields of its own, so the outgoing bytes are only what base.writebyte() put into
        /// ms.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            pk_state = buff.read_uint(8);
            return this;
        }
    }
}
