/*
 * Decodes the local player's stats in a fixed order: a 16-bit level, signed 32-bit hp and max_hp,
 * two unsigned 32-bit experience values, then a one-bit flag.
 */
namespace NetSocket.Request
{
    // 自己角色的属性: 血量, 经验, 等级, 远程仓库
    [MessagePortalAttribute(50052)]
    public class s2c_player_detail_info : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50052;

        public uint level;
        public int hp;
        public int max_hp;
        public long exp;
        public long max_exp;
        public bool prepo;

        public s2c_player_detail_info()
        {
            msg_type_ = 50052;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            level = buff.read_uint(16);
            hp = buff.read_int(32);
            max_hp = buff.read_int(32);
            // The value is read as 32-bit unsigned and widened into a long, so exp stays within
            // 0..4294967295 even though the field could hold more.
            exp = buff.read_uint(32);
            max_exp = buff.read_uint(32);
            prepo = buff.read_bool();
            return this;
        }
    }
}
