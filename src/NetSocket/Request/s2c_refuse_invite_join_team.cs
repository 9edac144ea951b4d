/*
 * Decodes the notice that an invited player declined: a 32-bit cid followed by the player's name
 * string, read after the base part.
 */
namespace NetSocket.Request
{
    // 邀请的人拒绝了入队邀请
    [MessagePortalAttribute(50127)]
    public class s2c_refuse_invite_join_team : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50127;

        public uint cid;
        public string name;

        public s2c_refuse_invite_join_team()
        {
            msg_type_ = 50127;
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
            // The string is the last field, so its variable length affects no other field here.
            name = buff.read_str();
            return this;
        }
    }
}
