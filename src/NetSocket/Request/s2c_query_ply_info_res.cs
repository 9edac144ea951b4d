/*
 * Decodes a queried player's profile. It reads fixed fields, then an 8-bit count of equipment
 * entries, then two optional education blocks. read_edu parses each optional block, and the order
 * of the two calls decides that the first goes to edu_equip and the second to edu_weapon.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 查询玩家信息的结果：基本信息、装备与培养外观
    [MessagePortalAttribute(50253)]
    public class s2c_query_ply_info_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50253;

        public uint cid;
        public string name;
        public uint carr;
        public int sex;
        public uint camp;
        public int level;
        public uint carrlvl;
        public uint combpt;
        public uint clanid;
        public List<EquipInfo> equip;
        public education edu_equip;
        public education edu_weapon;

        public s2c_query_ply_info_res()
        {
            msg_type_ = 50253;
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
            // sex and level are read as signed values and stored in int fields, unlike the
            // neighbouring unsigned fields.
            sex = buff.read_int(8);
            camp = buff.read_uint(8);
            level = buff.read_int(16);
            carrlvl = buff.read_uint(8);
            combpt = buff.read_uint(32);
            clanid = buff.read_uint(32);
            equip = new List<EquipInfo>();
            uint cnt = buff.read_uint(8);
            for (uint i = 0; i < cnt; ++i)
            {
                EquipInfo e = new EquipInfo();
                e.id = buff.read_uint(32);
                e.tpid = buff.read_uint(16);
                // flvl is 5 bits wide, so 0 to 31. Each equipment entry takes 32+16+5 = 53 bits.
                e.flvl = buff.read_uint(5);
                equip.Add(e);
            }
            edu_equip = read_edu(buff);
            edu_weapon = read_edu(buff);
            return this;
        }

        /// <summary>
        /// When the leading bit is clear, the block is absent and null is returned without reading
        /// further. Otherwise a 16-bit id, an 8-bit line and an active bit follow.
        /// </summary>
        private static education read_edu(BitsArray buff)
        {
            if (!buff.read_bool())
                return null;
            education e = new education();
            e.id = buff.read_uint(16);
            e.line = buff.read_uint(8);
            e.is_active = buff.read_bool();
            return e;
        }
    }
}
