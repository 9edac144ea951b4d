// Stand-in for the game's TCP game server: the dungeons, i.e. a level's monsters, its end (all killed, or its time up), the tower sweep, the dice board, the world bosses and the guides' requests.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        // after a level ends the character may stay this long (seconds)
        const uint LVL_CLOSE_TM = 30;

        // level.cxml <level> rows by template id, its <levelmis> tower floors; the dice board's gates (general.cxml)
        readonly Dictionary<uint, XmlElement> m_Levels = new Dictionary<uint, XmlElement>();
        readonly List<XmlElement> m_Floors = new List<XmlElement>();
        XmlElement m_Richman;
        Timer m_LevelTimer;
        readonly Random m_Dice = new Random();

        void LoadDungeon()
        {
            if (m_LevelTimer != null)
            {
                return;
            }
            XmlDocument general = Config("general");
            if (general != null)
            {
                XmlNodeList rich = general.DocumentElement.GetElementsByTagName("richman");
                m_Richman = rich.Count > 0 ? (XmlElement)rich[0] : null;
                foreach (XmlElement e in general.DocumentElement.GetElementsByTagName("worldboss"))
                {
                    m_State.Bosses[Attr(e, "mid")] = 0;
                }
            }
            // levels whose time is up, bosses whose time has come
            m_LevelTimer = new Timer(o => Tick(), null, 1000, 1000);
        }

        partial void EnterDungeon(ServerState.Role r)
        {
            LoadDungeon();
            SendLotpt(r);
        }

        // the character's score, as s2c_lotpt_res reads it
        class LotptRes : s2c_lotpt_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(lotexpt, 32);
                return Rpc(this, 164, b);
            }
        }

        void SendLotpt(ServerState.Role r)
        {
            m_State.SendTo(r.cid, new LotptRes { lotexpt = r.lotexpt });
        }

        partial void HandleDungeon(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            LoadDungeon();
            switch (id)
            {
                case c2s_ply_msg.t_msg_type: handled |= ply_msg(r, d); break;
                case c2s_get_lvl_pvpinfo_board.t_msg_type: lvl_pvpinfo_board(r); handled = true; break;
                case c2s_get_worldboss_info.t_msg_type: m_State.SendTo(r.cid, BossInfo()); handled = true; break;
            }
        }

        // ---- a level's monsters and its end ----

        // the <diff_lvl> row of a level for a difficulty
        XmlElement Diff(uint ltpid, uint diff)
        {
            XmlElement lvl;
            if (!m_Levels.TryGetValue(ltpid, out lvl))
            {
                return null;
            }
            foreach (XmlElement e in lvl.GetElementsByTagName("diff_lvl"))
            {
                if (Attr(e, "lv") == diff)
                {
                    return e;
                }
            }
            return null;
        }

        // Entering once more: the day's free entries (dalycnt), then one cost item (cost_tp) for each.
        bool CanEnter(ServerState.Role r, uint ltpid, uint diff, uint cost_tp)
        {
            LoadDungeon();
            XmlElement row = Diff(ltpid, diff);
            uint used;
            r.lvlCnts.TryGetValue(ltpid, out used);
            if (row == null || !row.HasAttribute("dalycnt") || used < Attr(row, "dalycnt"))
            {
                return true;
            }
            XmlNodeList costs = m_Levels[ltpid].GetElementsByTagName("cost_tp");
            EquipInfo held = null;
            foreach (XmlElement c in costs)
            {
                if (Attr(c, "tp") == cost_tp && cost_tp != 0)
                {
                    held = r.bag.Find(i => i.tpid == Attr(c, "tpid") && i.cnt >= Attr(c, "cnt"));
                    if (held != null)
                    {
                        held.cnt -= Attr(c, "cnt");
                        r.bag.RemoveAll(i => i.cnt == 0);
                    }
                }
            }
            return held != null;
        }

        // The level's monsters are those of its map (the fight puts them there); a new level starts with all of them standing, and as many kills as there are win it.
        void LevelIn(ServerState.Role r, ServerState.Level l)
        {
            LoadDungeon();
            uint map = LevelMap(l.ltpid);
            // the map's monsters are put out the first time it is shown
            bool first = !m_State.MonsterMaps.Contains(map);
            if (first)
            {
                SpawnMonsters(r, map);
            }
            if (!m_State.LevelMons.ContainsKey(l.llid))
            {
                uint mons = 0;
                foreach (ServerState.Monster m in m_State.Monsters.Values)
                {
                    if (m.mapid == map)
                    {
                        m.hp = m.max_hp;
                        m.respawn_tm = 0;
                        mons++;
                    }
                }
                m_State.LevelMons[l.llid] = mons;
            }
            if (!first)
            {
                SpawnMonsters(r, map);
            }
            get_lvl_info(r);
        }

        // The fight killed a monster: one less in the killer's level; a world boss is dead until it comes back.
        partial void MonsterKilled(ServerState.Role r, ServerState.Monster m)
        {
            LevelKill(r);
            if (m_State.Bosses.ContainsKey(m.mid))
            {
                m_State.Bosses[m.mid] = m.respawn_tm;
                SendAll(BossInfo());
            }
        }

        partial void MonsterKilled(ServerState.Role r, ServerState.Monster m);

        // A team level (lmtp 2) created by the team's leader takes the team's members in with it.
        void TeamIn(ServerState.Role r, ServerState.Level l)
        {
            ServerState.Team t = TeamOf(r);
            if (t == null || t.leader != r.cid || Attr(m_Levels[l.ltpid], "lmtp") != 2)
            {
                return;
            }
            foreach (uint cid in t.members)
            {
                ServerState.Role m = m_State.RoleOf(cid);
                if (m != null && m != r && m.level == 0 && m_State.IsOnline(cid))
                {
                    EnterLevel(m, l);
                }
            }
        }

        // A monster of the character's level died; the last one wins the level.
        void LevelKill(ServerState.Role r)
        {
            uint left;
            if (r.level == 0 || !m_State.LevelMons.TryGetValue(r.level, out left) || left == 0)
            {
                return;
            }
            m_State.LevelMons[r.level] = left - 1;
            if (left == 1)
            {
                FinishLevel(r.level, true);
            }
        }

        // Everyone in the level learns its end; the winners get its award (<awd> of the difficulty) and the floor counts as passed.
        void FinishLevel(uint llid, bool win)
        {
            ServerState.Level l;
            if (m_State.LevelsFin.Contains(llid) || !m_State.Levels.TryGetValue(llid, out l))
            {
                return;
            }
            m_State.LevelsFin.Add(llid);
            Console.WriteLine("GameServer: level " + l.ltpid + " (" + llid + ") " + (win ? "won" : "lost"));
            XmlElement row = Diff(l.ltpid, l.diff);
            foreach (uint cid in m_State.Online())
            {
                ServerState.Role m = m_State.RoleOf(cid);
                if (m == null || m.level != llid)
                {
                    continue;
                }
                if (win && row != null)
                {
                    if (!m.passed.Contains(l.ltpid))
                    {
                        m.passed.Add(l.ltpid);
                    }
                    Award(m, row);
                }
                m_State.SendTo(cid, new LvlFin { real_win = win, close_tm = ServerState.Now + LVL_CLOSE_TM });
            }
        }

        // the <awd> items of a difficulty into the bag, and its score (lotexpt) for the score shop
        void Award(ServerState.Role r, XmlElement row)
        {
            foreach (XmlElement a in row.GetElementsByTagName("awd"))
            {
                AddItem(r, Attr(a, "tpid"), Attr(a, "cnt"));
            }
            if (Attr(row, "lotexpt") > 0)
            {
                r.lotexpt += Attr(row, "lotexpt");
                Console.WriteLine("GameServer: " + r.info.name + " earned " + Attr(row, "lotexpt") + " score, now " + r.lotexpt);
                SendLotpt(r);
            }
        }

        void Tick()
        {
            lock (m_State.Lock)
            {
                foreach (ServerState.Level l in new List<ServerState.Level>(m_State.Levels.Values))
                {
                    if (l.end_tm <= ServerState.Now)
                    {
                        FinishLevel(l.llid, false);
                    }
                }
                foreach (uint mid in new List<uint>(m_State.Bosses.Keys))
                {
                    if (m_State.Bosses[mid] != 0 && m_State.Bosses[mid] <= ServerState.Now)
                    {
                        m_State.Bosses[mid] = 0;
                        SendAll(BossInfo());
                    }
                }
            }
        }

        // ---- world bosses ----

        s2c_get_worldboss_info_res BossInfo()
        {
            s2c_get_worldboss_info_res res = new GetWorldbossInfoRes { bosses = new List<boss_spawn>() };
            foreach (KeyValuePair<uint, uint> b in m_State.Bosses)
            {
                res.bosses.Add(new boss_spawn { mid = b.Key, respawntm = b.Value });
            }
            return res;
        }

        // ---- the guides' requests ----

        // the camp war's board: everyone in the requester's level with its camp
        void lvl_pvpinfo_board(ServerState.Role r)
        {
            s2c_lvl_pvpinfo_board_res res = new LvlPvpinfoBoardRes { infos = new List<msg_pvipinfo_board>(), sidept = new List<msg_level_sidept>() };
            foreach (uint cid in m_State.Online())
            {
                ServerState.Role m = m_State.RoleOf(cid);
                if (m != null && r.level != 0 && m.level == r.level)
                {
                    res.infos.Add(new msg_pvipinfo_board { cid = cid, sideid = m.info.camp, idx = (uint)res.infos.Count + 1 });
                }
            }
            m_State.SendTo(r.cid, res);
        }

        bool ply_msg(ServerState.Role r, Dictionary<string, object> d)
        {
            switch (U(d, "tp"))
            {
                case (uint)e_ply_msg_tp.e_ply_lvl_plynum: lvl_ply_num(r, U(d, "self_level_iid")); return true;
                case (uint)e_ply_msg_tp.e_ply_tower_sweep: tower_sweep(r, U(d, "id")); return true;
                case (uint)e_ply_msg_tp.e_ply_richman: richman(r, U(d, "subtp"), U(d, "id"), U(d, "buy_cnt") != 0); return true;
                case (uint)e_ply_msg_tp.e_ply_info:
                    m_State.SendTo(U(d, "id"), new PlyMsg { tp = (uint)e_ply_msg_tp.e_ply_info, name = r.info.name });
                    return true;
            }
            return false;
        }

        // tp 28: the players in the level, told when it changed since last told
        void lvl_ply_num(ServerState.Role r, uint llid)
        {
            uint n = 0;
            foreach (uint cid in m_State.Online())
            {
                ServerState.Role m = m_State.RoleOf(cid);
                n += m != null && llid != 0 && m.level == llid ? 1u : 0u;
            }
            if (n != r.lvlPlys)
            {
                r.lvlPlys = n;
                m_State.SendTo(r.cid, new PlyMsg { tp = (uint)e_ply_msg_tp.e_ply_lvl_plynum, subtp = 3, num = (int)n });
            }
        }

        // tp 45: every passed floor of the chapter with an entry left is cleared at once: its award, one entry used
        void tower_sweep(ServerState.Role r, uint chapter)
        {
            uint swept = 0;
            foreach (XmlElement f in m_Floors)
            {
                uint ltpid = Attr(f, "ltpid");
                XmlElement row = Diff(ltpid, 1);
                uint used;
                r.lvlCnts.TryGetValue(ltpid, out used);
                if (Attr(f, "chapter") != chapter || !r.passed.Contains(ltpid) || row == null || (row.HasAttribute("dalycnt") && used >= Attr(row, "dalycnt")))
                {
                    continue;
                }
                r.lvlCnts[ltpid] = used + 1;
                Award(r, row);
                swept = Math.Max(swept, Attr(f, "floor"));
            }
            if (swept == 0)
            {
                return;
            }
            get_lvl_info(r);
            m_State.SendTo(r.cid, new PlyMsg { tp = (uint)e_ply_msg_tp.e_ply_tower_sweep, cur_gate = chapter, cur_step = swept });
        }

        // ---- dice board ----

        // the <step> rows of a gate
        List<XmlElement> Steps(uint gate)
        {
            List<XmlElement> steps = new List<XmlElement>();
            if (m_Richman != null)
            {
                foreach (XmlElement g in m_Richman.GetElementsByTagName("level"))
                {
                    if (Attr(g, "id") == gate)
                    {
                        foreach (XmlElement s in g.GetElementsByTagName("step"))
                        {
                            steps.Add(s);
                        }
                    }
                }
            }
            return steps;
        }

        s2c_ply_msg Rich(e_richman_tp subtp)
        {
            return new PlyMsg { tp = (uint)e_ply_msg_tp.e_ply_richman, subtp = (uint)subtp };
        }

        // subtp 1 the board, 2 buy cnt throws (with bound yb when bnd), 3 clear the throw's wait, 4 throw the dice, 5 the piece has moved
        void richman(ServerState.Role r, uint subtp, uint cnt, bool bnd)
        {
            uint now = ServerState.Now;
            List<XmlElement> steps = Steps(r.rmGate);
            if (subtp == 1)
            {
                s2c_ply_msg res = Rich(e_richman_tp.data);
                res.richman = new rich__man_data { cur_gate = r.rmGate, cur_step = r.rmStep, mov_to_step = r.rmMoveTo, next_throw_tm = r.rmNextThrow, bndyb_buy_cnt = r.rmBndBuy, richman_leftcnt = r.rmLeft };
                m_State.SendTo(r.cid, res);
            }
            else if (subtp == 2 && cnt > 0)
            {
                BuyThrows(r, cnt, bnd);
            }
            else if (subtp == 3)
            {
                r.rmNextThrow = now;
                s2c_ply_msg res = Rich(e_richman_tp.throw_tm);
                res.next_throw_tm = now;
                m_State.SendTo(r.cid, res);
            }
            else if (subtp == 4 && r.rmLeft > 0 && r.rmMoveTo == 0 && r.rmNextThrow <= now && steps.Count > 0)
            {
                int num = m_Dice.Next(1, 7);
                r.rmMoveTo = (uint)Math.Min(r.rmStep + num, steps.Count);
                r.rmLeft--;
                s2c_ply_msg row = Rich(e_richman_tp.row);
                row.num = num;
                row.mov_to_step = r.rmMoveTo;
                m_State.SendTo(r.cid, row);
                Console.WriteLine("GameServer: dice board of " + r.info.name + ": threw " + num + ", step " + r.rmStep + " -> " + r.rmMoveTo + ", " + r.rmLeft + " throws left");
                s2c_ply_msg left = Rich(e_richman_tp.leftcnt);
                left.richman_leftcnt = r.rmLeft;
                m_State.SendTo(r.cid, left);
            }
            else if (subtp == 5 && r.rmMoveTo > 0)
            {
                MoveFin(r, steps);
            }
        }

        // Throws bought at the board's price (need_yb, or need_bndyb up to bnd_yb_cnt a day), paid from the money the character holds.
        void BuyThrows(ServerState.Role r, uint cnt, bool bnd)
        {
            int cost = (int)(cnt * Attr(m_Richman, bnd ? "need_bndyb" : "need_yb"));
            if (m_Richman == null || (bnd ? r.bndyb : r.yb) < cost || (bnd && r.rmBndBuy + cnt > Attr(m_Richman, "bnd_yb_cnt")))
            {
                return;
            }
            if (bnd)
            {
                r.bndyb -= cost;
                r.rmBndBuy += cnt;
            }
            else
            {
                r.yb -= cost;
            }
            r.rmLeft += cnt;
            SendChange(r, new ItemChange());
            s2c_ply_msg left = Rich(e_richman_tp.leftcnt);
            left.richman_leftcnt = r.rmLeft;
            m_State.SendTo(r.cid, left);
            s2c_ply_msg buys = Rich(e_richman_tp.bndyb_cnt);
            buys.bndyb_buy_cnt = r.rmBndBuy;
            m_State.SendTo(r.cid, buys);
        }

        // The piece stands on its step: an award (tp 1) into the bag, forward (tp 2) or back (tp 4) cnt steps, the end (is_end) leads to the next gate or back to the start.
        void MoveFin(ServerState.Role r, List<XmlElement> steps)
        {
            Console.WriteLine("GameServer: dice board of " + r.info.name + ": the piece has moved to step " + r.rmMoveTo + " of gate " + r.rmGate);
            r.rmStep = r.rmMoveTo;
            r.rmMoveTo = 0;
            XmlElement step = steps[(int)r.rmStep - 1];
            uint tp = Attr(step, "tp");
            if (tp == 1)
            {
                foreach (XmlElement itm in step.GetElementsByTagName("itm"))
                {
                    AddItem(r, Attr(itm, "id"), Attr(itm, "cnt"));
                }
            }
            e_richman_tp fin = e_richman_tp.move_fin;
            if (Attr(step, "is_end") == 1)
            {
                fin = Steps(r.rmGate + 1).Count > 0 ? e_richman_tp.next_gate : e_richman_tp.reset;
                r.rmGate = fin == e_richman_tp.next_gate ? r.rmGate + 1 : r.rmGate;
                r.rmStep = 1;
            }
            s2c_ply_msg res = Rich(fin);
            res.cur_gate = r.rmGate;
            res.cur_step = r.rmStep;
            m_State.SendTo(r.cid, res);
            if (fin == e_richman_tp.move_fin && (tp == 2 || tp == 4))
            {
                int to = tp == 2 ? (int)(r.rmStep + Attr(step, "cnt")) : (int)r.rmStep - (int)Attr(step, "cnt");
                r.rmMoveTo = (uint)Math.Max(1, Math.Min(to, steps.Count));
                s2c_ply_msg row = Rich(e_richman_tp.row);
                row.mov_to_step = r.rmMoveTo;
                m_State.SendTo(r.cid, row);
            }
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class LvlFin : s2c_lvl_fin
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(real_win);
                bita.write_uint(close_tm, 32);
                return Rpc(this, 245, bita);
            }
        }

        class LvlPvpinfoBoardRes : s2c_lvl_pvpinfo_board_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(infos == null ? 0u : (uint)infos.Count, 8);
                if (infos != null)
                    foreach (msg_pvipinfo_board e in infos)
                        Write(bita, e);
                bita.write_uint(sidept == null ? 0u : (uint)sidept.Count, 8);
                if (sidept != null)
                    foreach (msg_level_sidept e in sidept)
                        Write(bita, e);
                return Rpc(this, 237, bita);
            }
        }

        class PlyMsg : s2c_ply_msg
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tp, 8);
                bita.write_uint(subtp, 8);
                bita.write_bool(name != null);
                if (name != null) bita.write_str(name);
                bita.write_bool(num != -9999999);
                if (num != -9999999) bita.write_int(num, 8);
                bita.write_bool(true); bita.write_uint(mov_to_step, 8);
                bita.write_bool(true); bita.write_uint(next_throw_tm, 32);
                bita.write_bool(true); bita.write_uint(bndyb_buy_cnt, 8);
                bita.write_bool(true); bita.write_uint(richman_leftcnt, 8);
                bita.write_bool(true); bita.write_uint(cur_gate, 8);
                bita.write_bool(true); bita.write_uint(cur_step, 8);
                bita.write_bool(richman != null);
                if (richman != null) Write(bita, richman);
                return Rpc(this, 255, bita);
            }
        }

        class GetCardsRes : s2c_get_cards_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tpawds == null ? 0u : (uint)tpawds.Count, 8);
                if (tpawds != null)
                    foreach (msg_tpawds e in tpawds)
                        Write(bita, e);
                bita.write_uint(fetched == null ? 0u : (uint)fetched.Count, 8);
                if (fetched != null)
                    foreach (uint e in fetched)
                        bita.write_uint(e, 16);
                bita.write_uint(cards == null ? 0u : (uint)cards.Count, 8);
                if (cards != null)
                    foreach (msg_card_ids e in cards)
                        Write(bita, e);
                bita.write_uint(tcyb, 32);
                bita.write_uint(tcyb_xf, 32);
                bita.write_bool(fstcharge);
                return Rpc(this, 97, bita);
            }
        }

        class GetWorldbossInfoRes : s2c_get_worldboss_info_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(bosses == null ? 0u : (uint)bosses.Count, 8);
                if (bosses != null)
                    foreach (boss_spawn e in bosses)
                        Write(bita, e);
                return Rpc(this, 17, bita);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, msg_pvipinfo_board e)
        {
            bita.write_uint(e.cid, 32);
            bita.write_uint(e.pt, 32);
            bita.write_uint(e.sideid, 8);
            bita.write_uint(e.idx, 16);
        }

        static void Write(BitsArray bita, msg_level_sidept e)
        {
            bita.write_uint(e.sideid, 8);
            bita.write_uint(e.pt, 32);
        }

        static void Write(BitsArray bita, rich__man_data e)
        {
            bita.write_uint(e.cur_gate, 8);
            bita.write_uint(e.cur_step, 8);
            bita.write_uint(e.mov_to_step, 8);
            bita.write_uint(e.next_throw_tm, 32);
            bita.write_uint(e.bndyb_buy_cnt, 8);
            bita.write_uint(e.richman_leftcnt, 8);
        }

        static void Write(BitsArray bita, msg_tpawds e)
        {
            bita.write_uint(e.tp, 16);
            bita.write_uint(e.functp, 8);
            bita.write_uint(e.acttm, 32);
            bita.write_uint(e.fintm, 32);
            bita.write_uint(e.lvl, 16);
            bita.write_uint(e.itm == null ? 0u : (uint)e.itm.Count, 8);
            if (e.itm != null)
                foreach (msg_itm i in e.itm)
                    Write(bita, i);
        }

        static void Write(BitsArray bita, msg_card_ids e)
        {
            bita.write_uint(e.tp, 16);
            bita.write_uint(e.ids == null ? 0u : (uint)e.ids.Count, 8);
            if (e.ids != null)
                foreach (uint i in e.ids)
                    bita.write_uint(i, 16);
        }

        static void Write(BitsArray bita, boss_spawn e)
        {
            bita.write_uint(e.mid, 16);
            bita.write_uint(e.respawntm, 32);
        }
    }
}
