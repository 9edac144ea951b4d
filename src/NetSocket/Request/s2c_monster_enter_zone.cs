/*
 * Decodes the server's batch of monsters entering view. After the base part it reads an 8-bit
 * count, then that many fixed-layout records, each copied into a MonsterInfo and added to
 * monsters. Sending adds nothing beyond the base fields.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 怪物进入视野
    [MessagePortalAttribute(50055)]
    public class s2c_monster_enter_zone : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50055;

        public List<MonsterInfo> monsters;

        public s2c_monster_enter_zone()
        {
            msg_type_ = 50055;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // A new list is built on every read, so a count of zero leaves an empty list rather
            // than null.
            monsters = new List<MonsterInfo>();
            uint cnt = buff.read_uint(8);
            for (uint i = 0; i < cnt; ++i)
            {
                MonsterInfo m = new MonsterInfo();
                // Each record takes 136 bits, read in exactly this order: four 16-bit fields, two
                // 4-bit fields and two signed 32-bit values.
                m.iid = buff.read_uint(16);
                m.mid = buff.read_uint(16);
                m.x = buff.read_uint(16);
                m.y = buff.read_uint(16);
                m.face = buff.read_int(4);
                m.lvlsideid = buff.read_uint(4);
                m.hp = buff.read_int(32);
                m.max_hp = buff.read_int(32);
                monsters.Add(m);
            }
            return this;
        }
    }
}
