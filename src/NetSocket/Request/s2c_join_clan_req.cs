/*
 * Decodes a single 32-bit cid read straight after the base part, covering the full uint range;
 * writebyte serializes none of this message's own fields.
 */
namespace NetSocket.Request
{
    // 收到入帮申请
    [MessagePortalAttribute(50211)]
    public class s2c_join_clan_req : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50211;

        public uint cid;

        public s2c_join_clan_req()
        {
            msg_type_ = 50211;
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
