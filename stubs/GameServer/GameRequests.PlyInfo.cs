// Stand-in for the game's TCP game server: the character's own attributes (hp, exp, level, remote warehouse), from config/carr_lvl.cxml for its job and level; exp given and the levels it raises.
using System.Xml;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        // the character's own attributes, as s2c_player_detail_info reads them
        class PlayerDetailInfo : s2c_player_detail_info
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(level, 16);
                b.write_int(hp, 32);
                b.write_int(max_hp, 32);
                b.write_uint((uint)exp, 32);
                b.write_uint((uint)max_exp, 32);
                b.write_bool(prepo);
                return Rpc(this, 52, b);
            }
        }

        // The character's hp is full (nothing hurts a character here); the exp a level needs is the row's exp.
        public void SendPlyInfo(ServerState.Role r)
        {
            lock (m_State.Lock)
            {
                XmlElement row = LvlRow(r);
                int hp = row != null ? (int)Attr(row, "hp") : 0;
                m_State.SendTo(r.cid, new PlayerDetailInfo { level = r.info.lvl, hp = hp, max_hp = hp, exp = r.exp, max_exp = row != null ? Attr(row, "exp") : 0, prepo = r.prepo });
            }
        }

        // The job's row of carr_lvl.cxml for the character's level: the highest level up to it that gives hp and exp.
        XmlElement LvlRow(ServerState.Role r)
        {
            XmlElement row = null;
            LoadFight();
            if (m_CarrLvl != null)
            {
                foreach (XmlElement e in m_CarrLvl.DocumentElement.GetElementsByTagName("carr"))
                {
                    if (Attr(e, "id") == r.info.carr && Attr(e, "lvl") <= r.info.lvl && e.HasAttribute("hp") && (row == null || Attr(e, "lvl") > Attr(row, "lvl")))
                    {
                        row = e;
                    }
                }
            }
            return row;
        }

        // Every exp the character gains: while the exp passes its level's need the level rises (the rest is kept), the skills of the new level come with it.
        public void GiveExp(ServerState.Role r, long exp)
        {
            lock (m_State.Lock)
            {
                r.exp += exp;
                m_State.SendTo(r.cid, new ModExp { mod_exp = (uint)exp, exp = (uint)r.exp });
                XmlElement row = LvlRow(r);
                bool up = false;
                while (row != null && Attr(row, "exp") > 0 && r.exp >= Attr(row, "exp"))
                {
                    r.exp -= Attr(row, "exp");
                    r.info.lvl++;
                    up = true;
                    row = LvlRow(r);
                }
                if (!up)
                {
                    return;
                }
                int hp = row != null ? (int)Attr(row, "hp") : 0;
                m_State.SendTo(r.cid, new LvlUp { level = r.info.lvl, exp = (uint)r.exp, max_exp = row != null ? Attr(row, "exp") : 0, hp = hp, max_hp = hp });
                SendSkills(r);
            }
        }

        // the exp gained and the exp now, as s2c_mod_exp reads them
        class ModExp : s2c_mod_exp
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(mod_exp, 32);
                b.write_uint(exp, 32);
                return Rpc(this, 61, b);
            }
        }

        // the new level, the exp left and the new level's need, hp, as s2c_lvl_up reads them
        class LvlUp : s2c_lvl_up
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(level, 16);
                b.write_uint(exp, 32);
                b.write_uint(max_exp, 32);
                b.write_int(hp, 32);
                b.write_int(max_hp, 32);
                return Rpc(this, 60, b);
            }
        }
    }
}
