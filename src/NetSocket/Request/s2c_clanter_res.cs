/*
 * Decodes territory information as three fixed-width fields: a 16-bit clteid, a 32-bit clanid and
 * an 8-bit defside. That is 56 bits in total after the base header, read in exactly this order.
 */
namespace NetSocket.Request
{
    // 领地信息：领地、占领帮派、防守方
    [MessagePortalAttribute(50232)]
    public class s2c_clanter_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50232;

        public uint clteid;
        public uint clanid;
        public uint defside;

        public s2c_clanter_res()
        {
            msg_type_ = 50232;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            clteid = buff.read_uint(16);
            clanid = buff.read_uint(32);
            defside = buff.read_uint(8);
            return this;
        }
    }
}
