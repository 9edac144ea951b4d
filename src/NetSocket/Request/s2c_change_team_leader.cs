/*
 * Decodes a team leader change. The payload is a single 32-bit cid naming the new leader, read
 * right after the base header.
 */
namespace NetSocket.Request
{
    // 换队长时: 新队长
    [MessagePortalAttribute(50130)]
    public class s2c_change_team_leader : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50130;

        public uint cid;

        public s2c_change_team_leader()
        {
            msg_type_ = 50130;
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
            return this;
        }
    }
}
