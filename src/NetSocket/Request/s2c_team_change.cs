/*
 * Decodes a player's team change: two 32-bit values, cid then teamid, read after the base part.
 */
namespace NetSocket.Request
{
    // 玩家的队伍改变
    [MessagePortalAttribute(50136)]
    public class s2c_team_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50136;

        public uint cid;
        public uint teamid;

        public s2c_team_change()
        {
            msg_type_ = 50136;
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
            // Both fields have a fixed width, so the body is 64 bits beyond the base part.
            teamid = buff.read_uint(32);
            return this;
        }
    }
}
