/*
 * Decodes the applicant in a fixed order: a 32-bit cid, a read_str name, then carr, sex and camp
 * at 8 bits each, level at 16 bits and vip at 8 bits.
 */
namespace NetSocket.Request
{
    // 收到入队申请
    [MessagePortalAttribute(50121)]
    public class s2c_join_team_req : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50121;

        public uint cid;
        public string name;
        public uint carr;
        public uint sex;
        public uint camp;
        public uint level;
        public uint vip;

        public s2c_join_team_req()
        {
            msg_type_ = 50121;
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
            name = buff.read_str();
            carr = buff.read_uint(8);
            sex = buff.read_uint(8);
            camp = buff.read_uint(8);
            // level is the only 16-bit field among these small values, allowing up to 65535;
            // reading it as 8 bits would shift vip.
            level = buff.read_uint(16);
            vip = buff.read_uint(8);
            return this;
        }
    }
}
