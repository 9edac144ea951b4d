/*
 * Decodes a monster respawn notice. After the base part it reads nine fixed-width fields in a
 * fixed order, with no counts or optional parts, so the body is 192 bits long.
 */
namespace NetSocket.Request
{
    // 怪物复活
    [MessagePortalAttribute(50020)]
    public class s2c_monster_spawn : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50020;

        public uint iid;
        public uint mid;
        public uint respawntm;
        public int hp;
        public int max_hp;
        public uint ltpid;
        public uint speed;
        public uint x;
        public uint y;

        public s2c_monster_spawn()
        {
            msg_type_ = 50020;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            iid = buff.read_uint(16);
            mid = buff.read_uint(16);
            respawntm = buff.read_uint(32);
            // hp and max_hp are read as signed 32-bit values; every other field here is unsigned.
            hp = buff.read_int(32);
            max_hp = buff.read_int(32);
            ltpid = buff.read_uint(16);
            speed = buff.read_uint(16);
            x = buff.read_uint(16);
            y = buff.read_uint(16);
            return this;
        }
    }
}
