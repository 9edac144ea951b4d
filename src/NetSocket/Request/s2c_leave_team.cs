/*
 * Decodes a 32-bit cid, then the kick flag via read_bool, in that order; each read sets both
 * fields afresh.
 */
namespace NetSocket.Request
{
    // 队员离开队伍（kick 为被踢出）
    [MessagePortalAttribute(50124)]
    public class s2c_leave_team : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50124;

        public uint cid;
        public bool kick;

        public s2c_leave_team()
        {
            msg_type_ = 50124;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            kick = buff.read_bool();
            return this;
        }
    }
}
