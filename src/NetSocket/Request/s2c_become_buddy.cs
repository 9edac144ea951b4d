/*
 * Decodes the notice that another character added this player as a buddy; the only payload after
 * the base header is a 32-bit cid.
 */
namespace NetSocket.Request
{
    // 被别人加为好友
    [MessagePortalAttribute(50173)]
    public class s2c_become_buddy : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50173;

        public uint cid;

        public s2c_become_buddy()
        {
            msg_type_ = 50173;
        }

        /// <summary>
        /// Only what the base class writes is emitted here; cid is read but never written.
        /// </summary>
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
