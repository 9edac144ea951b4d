// Stand-in for the game's TCP game server: the fight, i.e. the character's skills, the monsters on its map, attacks and casts on them, death, respawn, exp and drops.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        // a drop lies this long (seconds)
        const uint DROP_LEFT_TM = 60;

        // mons.cxml and skils.cxml rows (skills and books) by id
        Dictionary<uint, XmlElement> m_Mons;
        Dictionary<uint, XmlElement> m_Skills;
        Dictionary<uint, XmlElement> m_Books;
        XmlDocument m_CarrLvl;
        Timer m_RespawnTimer;

        void LoadFight()
        {
            if (m_Mons != null)
            {
                return;
            }
            m_Mons = Rows("mons", "mon");
            m_Skills = Rows("skils", "skill");
            m_Books = Rows("skils", "book");
            m_CarrLvl = Config("carr_lvl");
            m_RespawnTimer = new Timer(o => Respawn(), null, 1000, 1000);
        }

        Dictionary<uint, XmlElement> Rows(string file, string tag)
        {
            Dictionary<uint, XmlElement> rows = new Dictionary<uint, XmlElement>();
            XmlDocument doc = Config(file);
            if (doc != null)
            {
                foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName(tag))
                {
                    rows[Attr(e, "id")] = e;
                }
            }
            return rows;
        }

        partial void EnterFight(ServerState.Role r)
        {
            LoadFight();
            SendSkills(r);
            ServerState.Account a = m_State.OwnerOf(r.info.cid);
            uint[] place;
            if (a != null && a.places.TryGetValue(r.info.cid, out place))
            {
                SpawnMonsters(r, place[0]);
            }
        }

        partial void HandleFight(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            switch (id)
            {
                case c2s_attack.t_msg_type:
                    {
                        // start_tm 32, to_iid 12: the job's normal attack
                        BitsArray b = (BitsArray)d["bits"];
                        b.read_uint(32);
                        uint to = b.read_uint(12);
                        Hit(r, to, NormalSkill(r));
                        handled = true;
                        break;
                    }
                case c2s_cast_target_skill.t_msg_type:
                    {
                        // start_tm 32, to_iid 12, sid 12, x 14, y 14
                        BitsArray b = (BitsArray)d["bits"];
                        b.read_uint(32);
                        uint to = b.read_uint(12);
                        Hit(r, to, b.read_uint(12));
                        handled = true;
                        break;
                    }
                case c2s_pick_dpitem.t_msg_type:
                    pick_dpitem(r, d);
                    handled = true;
                    break;
            }
        }

        // ---- skills ----

        // The skills of the character's job up to its level (carr_lvl.cxml): single skills, and the skills of its books at their level (skils.cxml).
        void SendSkills(ServerState.Role r)
        {
            r.skills.Clear();
            r.books.Clear();
            if (m_CarrLvl != null)
            {
                foreach (XmlElement c in m_CarrLvl.DocumentElement.GetElementsByTagName("carr"))
                {
                    if (Attr(c, "id") != r.info.carr || Attr(c, "lvl") > r.info.lvl)
                    {
                        continue;
                    }
                    foreach (XmlElement s in c.GetElementsByTagName("skill"))
                    {
                        r.skills[Attr(s, "skid")] = new skillsInfo { skid = Attr(s, "skid"), sklvl = Attr(s, "sklvl") };
                    }
                    foreach (XmlElement b in c.GetElementsByTagName("book"))
                    {
                        skillbooks book = new skillbooks { bkid = Attr(b, "bkid"), bk_lvl = Attr(b, "bk_lvl") };
                        r.books.Add(book);
                        foreach (XmlElement s in BookSkills(book))
                        {
                            r.skills[Attr(s, "skid")] = new skillsInfo { skid = Attr(s, "skid"), sklvl = Attr(s, "sklvl"), bkid = book.bkid, bk_lvl = book.bk_lvl };
                        }
                    }
                }
            }
            m_State.SendTo(r.cid, new SkillInfoRes { skills = new List<skillsInfo>(r.skills.Values), books = new List<skillbooks>(r.books) });
        }

        // the <bk_skill> rows of a book at its level
        List<XmlElement> BookSkills(skillbooks book)
        {
            List<XmlElement> list = new List<XmlElement>();
            XmlElement b;
            if (m_Books.TryGetValue(book.bkid, out b))
            {
                foreach (XmlElement lv in b.GetElementsByTagName("bk_lvl"))
                {
                    if (Attr(lv, "lv") == book.bk_lvl)
                    {
                        foreach (XmlElement s in lv.GetElementsByTagName("bk_skill"))
                        {
                            list.Add(s);
                        }
                    }
                }
            }
            return list;
        }

        // the character's normal attack: its skill of skill_type 1
        uint NormalSkill(ServerState.Role r)
        {
            foreach (uint skid in r.skills.Keys)
            {
                XmlElement s;
                if (m_Skills.TryGetValue(skid, out s) && Attr(s, "skill_type") == 1)
                {
                    return skid;
                }
            }
            return 0;
        }

        // the damage of a learned skill at its level: <lv dmg> of skils.cxml
        int Damage(skillsInfo skill)
        {
            XmlElement s;
            if (!m_Skills.TryGetValue(skill.skid, out s))
            {
                return 0;
            }
            XmlNodeList lv = s.GetElementsByTagName("lv");
            int i = (int)Math.Min(Math.Max(skill.sklvl, 1u), (uint)lv.Count) - 1;
            return i >= 0 ? (int)Attr((XmlElement)lv[i], "dmg") : 0;
        }

        // ---- monsters ----

        // Puts the map's monsters (its <mon> points in maps.cxml) on the map the first time, and shows the character the living ones.
        public void SpawnMonsters(ServerState.Role r, uint mapid)
        {
            lock (m_State.Lock)
            {
                LoadFight();
                XmlElement map = MapConf(mapid);
                if (!m_State.MonsterMaps.Contains(mapid) && map != null)
                {
                    m_State.MonsterMaps.Add(mapid);
                    foreach (XmlElement p in map.GetElementsByTagName("mon"))
                    {
                        XmlElement row;
                        if (!m_Mons.TryGetValue(Attr(p, "mid"), out row))
                        {
                            continue;
                        }
                        ServerState.Monster m = new ServerState.Monster { iid = m_State.NextMonsterIid++, mid = Attr(p, "mid"), mapid = mapid, x = Attr(p, "x"), y = Attr(p, "y") };
                        m.hp = m.max_hp = (int)Attr(row, "hp");
                        m_State.Monsters[m.iid] = m;
                    }
                }
                s2c_monster_enter_zone msg = new MonsterEnterZone { monsters = new List<MonsterInfo>() };
                foreach (ServerState.Monster m in m_State.Monsters.Values)
                {
                    if (m.mapid == mapid && m.hp > 0)
                    {
                        msg.monsters.Add(new MonsterInfo { iid = m.iid, mid = m.mid, x = m.x, y = m.y, hp = m.hp, max_hp = m.max_hp });
                    }
                }
                m_State.SendTo(r.cid, msg);
            }
        }

        void SendAll(Protocol_base msg)
        {
            foreach (uint cid in m_State.Online())
            {
                m_State.SendTo(cid, msg);
            }
        }

        // A learned skill on a living monster: everyone sees the cast and the hp it takes; at 0 it dies.
        void Hit(ServerState.Role r, uint to, uint sid)
        {
            ServerState.Monster m;
            skillsInfo skill;
            if (!m_State.Monsters.TryGetValue(to, out m) || m.hp <= 0 || !r.skills.TryGetValue(sid, out skill))
            {
                return;
            }
            int dmg = Math.Min(Damage(skill), m.hp);
            m.hp -= dmg;
            SendAll(new SingleSkillRes { frm_iid = r.cid, to_iid = m.iid, sid = sid });
            SendAll(new Attchange { iid = m.iid, hpchange = new msg_hpchange { frm_iid = r.cid, hpadd = -dmg, sid = sid, die = m.hp == 0 } });
            if (m.hp == 0)
            {
                Kill(r, m);
            }
        }

        // The killer gains the monster's exp and its drop lies where it fell; it comes back after its respawn time.
        void Kill(ServerState.Role r, ServerState.Monster m)
        {
            XmlElement row = m_Mons[m.mid];
            m.respawn_tm = ServerState.Now + Attr(row, "respawn");
            KillMis(r, m.mid);
            GiveExp(r, Attr(row, "exp"));
            MonsterKilled(r, m);
            uint tpid = Attr(row, "drop");
            if (tpid == 0)
            {
                return;
            }
            ServerState.Drop p = new ServerState.Drop { dpid = m_State.NextDpid, tpid = tpid, cnt = 1, x = m.x / 100, y = m.y / 100, owner = r.cid };
            m_State.NextDpid = m_State.NextDpid % 1023 + 1;
            m_State.Drops[p.dpid] = p;
            m_State.SendTo(r.cid, new ItemDroped { dpid = p.dpid, left_tm = DROP_LEFT_TM, x = p.x, y = p.y, itm = new ItemInfo { id = p.tpid, cnt = p.cnt } });
        }

        // The dead monsters whose time has come stand again with full hp.
        void Respawn()
        {
            lock (m_State.Lock)
            {
                foreach (ServerState.Monster m in m_State.Monsters.Values)
                {
                    if (m.hp == 0 && m.respawn_tm != 0 && m.respawn_tm <= ServerState.Now)
                    {
                        m.hp = m.max_hp;
                        m.respawn_tm = 0;
                        SendAll(new MonsterSpawn { iid = m.iid, mid = m.mid, hp = m.hp, max_hp = m.max_hp, x = m.x, y = m.y });
                    }
                }
            }
        }

        // ---- drops ----

        // The owner picks the drop up into the bag while the bag has room.
        void pick_dpitem(ServerState.Role r, Dictionary<string, object> d)
        {
            uint dpid = U(d, "dpid");
            ServerState.Drop p;
            bool ok = m_State.Drops.TryGetValue(dpid, out p) && p.owner == r.cid && r.bag.Count < m_Settings.BagSize;
            m_State.SendTo(r.cid, new PickDpitemRes { res = ok ? 1 : 0, id = dpid });
            if (!ok)
            {
                return;
            }
            m_State.Drops.Remove(dpid);
            AddItem(r, p.tpid, p.cnt);
        }

        // ---- replies whose game classes read but do not write ----

        internal static byte[] Rpc(Protocol_base msg, byte n, BitsArray bita)
        {
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = n;
            Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            msg.ms.WriteBytes(msg.make_rpc_pkg_header((uint)(body.Length + 2), 0));
            msg.ms.WriteBytes(body);
            return msg.ms.OutByte();
        }

        // the learned skills and books, as s2c_get_skill_info_res reads them
        class SkillInfoRes : s2c_get_skill_info_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_bool(true);
                b.write_uint((uint)skills.Count, 8);
                foreach (skillsInfo s in skills)
                {
                    b.write_uint(s.skid, 12);
                    b.write_uint(s.sklvl, 8);
                    b.write_uint(s.spt, 12);
                    b.write_bool(s.bkid > 0);
                    if (s.bkid > 0)
                    {
                        b.write_uint(s.bkid, 12);
                        b.write_uint(s.bk_lvl, 8);
                    }
                    b.write_bool(false);
                }
                // no skill in training, no skill levels from equipment or stones
                b.write_bool(false);
                b.write_bool(false);
                b.write_bool(false);
                b.write_bool(true);
                b.write_uint((uint)books.Count, 8);
                foreach (skillbooks k in books)
                {
                    b.write_uint(k.bkid, 12);
                    b.write_uint(k.bk_lvl, 12);
                }
                return Rpc(this, 85, b);
            }
        }

        // an item on the ground, as s2c_item_droped reads it
        class ItemDroped : s2c_item_droped
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(dpid, 10);
                b.write_uint(left_tm, 32);
                b.write_uint(x, 8);
                b.write_uint(y, 8);
                b.write_bool(false);
                b.write_bool(true);
                b.write_uint(itm.id, 16);
                b.write_bool(true);
                b.write_uint(itm.cnt, 4);
                b.write_bool(false);
                return Rpc(this, 76, b);
            }
        }

        class PickDpitemRes : s2c_pick_dpitem_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_int(res, 16);
                b.write_uint(id, 16);
                return Rpc(this, 77, b);
            }
        }

        class Attchange : s2c_attchange
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(iid, 16);
                bita.write_bool(hpchange != null);
                if (hpchange != null)
                    Write(bita, hpchange);
                return Rpc(this, 26, bita);
            }
        }

        class MonsterEnterZone : s2c_monster_enter_zone
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(monsters == null ? 0u : (uint)monsters.Count, 8);
                if (monsters != null)
                {
                    foreach (MonsterInfo m in monsters)
                    {
                        bita.write_uint(m.iid, 16);
                        bita.write_uint(m.mid, 16);
                        bita.write_uint(m.x, 16);
                        bita.write_uint(m.y, 16);
                        bita.write_int(m.face, 4);
                        bita.write_uint(m.lvlsideid, 4);
                        bita.write_int(m.hp, 32);
                        bita.write_int(m.max_hp, 32);
                    }
                }
                return Rpc(this, 55, bita);
            }
        }

        class MonsterSpawn : s2c_monster_spawn
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(iid, 16);
                bita.write_uint(mid, 16);
                bita.write_uint(respawntm, 32);
                bita.write_int(hp, 32);
                bita.write_int(max_hp, 32);
                bita.write_uint(ltpid, 16);
                bita.write_uint(speed, 16);
                bita.write_uint(x, 16);
                bita.write_uint(y, 16);
                return Rpc(this, 20, bita);
            }
        }

        class SingleSkillRes : s2c_single_skill_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(frm_iid, 16);
                bita.write_uint(to_iid, 16);
                bita.write_uint(sid, 16);
                bita.write_bool(fmv != null);
                if (fmv != null)
                    Write(bita, fmv);
                bita.write_bool(states != null);
                if (states != null)
                    Write(bita, states);
                return Rpc(this, 22, bita);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, msg_hpchange e)
        {
            bita.write_uint(e.frm_iid, 16);
            bita.write_int(e.hpadd, 32);
            bita.write_uint(e.sid, 16);
            bita.write_bool(e.die);
        }

        static void Write(BitsArray bita, msg_fmv e)
        {
            bita.write_uint(e.to_x, 32);
            bita.write_uint(e.to_y, 32);
        }

        static void Write(BitsArray bita, msg_state_par e)
        {
            bita.write_uint(e.id, 16);
            bita.write_uint(e.end_tm, 32);
        }
    }
}
