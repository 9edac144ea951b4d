/*
 * Decodes a new teammate's summary after the base part. The order is a 32-bit cid, a name string,
 * 8-bit carr, sex and camp, a 16-bit level, an 8-bit vip and a 32-bit combpt.
 */
namespace NetSocket.Request
{
    // 有玩家加入队伍
    [MessagePortalAttribute(50134)]
    public class s2c_player_join_team : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50134;

        public uint cid;
        public string name;
        public uint carr;
        public uint sex;
        public uint camp;
        public uint level;
        public uint vip;
        public uint combpt;

        public s2c_player_join_team()
        {
            msg_type_ = 50134;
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
            // The name has a variable length, so every field after it depends on read_str
            // consuming exactly the string's bits.
            name = buff.read_str();
            carr = buff.read_uint(8);
            sex = buff.read_uint(8);
            camp = buff.read_uint(8);
            level = buff.read_uint(16);
            vip = buff.read_uint(8);
            combpt = buff.read_uint(32);
            return this;
        }
    }
}
