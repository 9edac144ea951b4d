/*
 * Decodes a team leader's refusal of a join request: a 32-bit team_id, then a name string, in that
 * order after the base part.
 */
namespace NetSocket.Request
{
    // 队长拒绝了入队申请
    [MessagePortalAttribute(50123)]
    public class s2c_refuse_join_team_req : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50123;

        public uint team_id;
        public string name;

        public s2c_refuse_join_team_req()
        {
            msg_type_ = 50123;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // Exactly 32 bits are read, so the name begins at the very next bit.
            team_id = buff.read_uint(32);
            name = buff.read_str();
            return this;
        }
    }
}
