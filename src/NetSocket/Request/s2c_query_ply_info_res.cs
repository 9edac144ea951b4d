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
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_str(name);
            bita.write_uint(carr, 8);
            bita.write_int(sex, 8);
            bita.write_uint(camp, 8);
            bita.write_int(level, 16);
            bita.write_uint(carrlvl, 8);
            bita.write_uint(combpt, 32);
            bita.write_uint(clanid, 32);
            bita.write_uint(equip == null ? 0u : (uint)equip.Count, 8);
            if (equip != null)
            {
                foreach (EquipInfo e in equip)
                {
                    bita.write_uint(e.id, 32);
                    bita.write_uint(e.tpid, 16);
                    bita.write_uint(e.flvl, 5);
                }
            }
            write_edu(bita, edu_equip);
            write_edu(bita, edu_weapon);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 253;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            name = buff.read_str();
            carr = buff.read_uint(8);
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
                e.flvl = buff.read_uint(5);
                equip.Add(e);
            }
            edu_equip = read_edu(buff);
            edu_weapon = read_edu(buff);
            return this;
        }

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

        private static void write_edu(BitsArray bita, education e)
        {
            bita.write_bool(e != null);
            if (e == null)
                return;
            bita.write_uint(e.id, 16);
            bita.write_uint(e.line, 8);
            bita.write_bool(e.is_active);
        }
    }
}
