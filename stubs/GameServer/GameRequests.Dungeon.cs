// Stand-in for the game's TCP game server: the dungeons, i.e. a level's monsters, its end (all killed, or its time up), the tower sweep, the dice board, the world bosses and the guides' requests.
using System;
using System.Collections.Generic;
using System.Linq;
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
            m_Richman = General("richman").FirstOrDefault();
            foreach (XmlElement e in General("worldboss"))
            {
                m_State.Bosses[Attr(e, "mid")] = 0;
            }
            // levels whose time is up, bosses whose time has come
            m_LevelTimer = new Timer(o => Tick(), null, 1000, 1000);
        }

        partial void EnterDungeon(ServerState.Role r)
        {
            LoadDungeon();
            m_State.SendTo(r.cid, LvlMis(r));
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
                        ItemChange change = new ItemChange();
                        if (held.cnt == 0)
                        {
                            r.bag.Remove(held);
                            change.rmvids = new List<uint> { held.id };
                        }
                        else
                        {
                            change.modcnts = new List<modcnts> { new modcnts { id = held.id, cnt = held.cnt } };
                        }
                        SendChange(r, change);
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

        // The fight killed a monster: one less in the killer's level; a world boss is dead until it comes back,
        // and its last hit's award (config/general.cxml <worldboss><lasthit>) goes to the killer, whom the boss hall names.
        partial void MonsterKilled(ServerState.Role r, ServerState.Monster m)
        {
            LevelKill(r);
            if (m_State.Bosses.ContainsKey(m.mid))
            {
                m_State.Bosses[m.mid] = m.respawn_tm;
                m_State.BossKillers[m.mid] = r.info.name;
                foreach (XmlElement hit in General("worldboss").Find(e => Attr(e, "mid") == m.mid).GetElementsByTagName("lasthit"))
                {
                    AddItem(r, Attr(hit, "tpid"), Attr(hit, "cnt"));
                }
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

        // Everyone in the level learns its end with the award the end panel shows: a tower floor's <fin_awd> when won (the floor counts as passed), another level's <score_awd_tm> for its time, <win_awd> or <lose_awd>; a win also gives the difficulty's score.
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
            XmlElement floor = m_Floors.Find(f => Attr(f, "ltpid") == l.ltpid);
            uint stars = 0;
            XmlElement awd = floor != null ? (win ? m_Levels[l.ltpid]["fin_awd"] : null) : EndAward(l, row, win, out stars);
            foreach (uint cid in m_State.Online())
            {
                ServerState.Role m = m_State.RoleOf(cid);
                if (m == null || m.level != llid)
                {
                    continue;
                }
                if (win && row != null)
                {
                    Score(m, row);
                    // the level's card shows the most stars won
                    uint best;
                    m.lvlScores.TryGetValue(l.ltpid, out best);
                    m.lvlScores[l.ltpid] = Math.Max(best, stars);
                    get_lvl_info(m);
                }
                if (win && row != null && !m.passed.Contains(l.ltpid))
                {
                    m.passed.Add(l.ltpid);
                    if (floor != null)
                    {
                        m_State.SendTo(cid, LvlMis(m));
                    }
                }
                if (awd != null)
                {
                    m.gold += (int)Attr(awd, "gld");
                    foreach (XmlElement i in awd.GetElementsByTagName("itm"))
                    {
                        AddItem(m, Attr(i, "id"), Attr(i, "cnt"));
                    }
                    if (awd.HasAttribute("gld"))
                    {
                        SendChange(m, new ItemChange());
                    }
                    if (awd.HasAttribute("exp"))
                    {
                        GiveExp(m, Attr(awd, "exp"));
                    }
                }
                m_State.SendTo(cid, new LvlFin { real_win = win, close_tm = ServerState.Now + LVL_CLOSE_TM });
            }
        }

        // The end panel's award (CopyEndPanel.setAward): the <score_awd_tm> of the shortest time the level took no longer than, then <win_awd> when won or <lose_awd> when lost;
        // the stars it lights: all three with <win_awd>, else one less for each shorter time missed.
        XmlElement EndAward(ServerState.Level l, XmlElement row, bool win, out uint stars)
        {
            stars = 0;
            if (row == null)
            {
                return null;
            }
            XmlElement awd = null;
            uint took = ServerState.Now - (l.end_tm - Attr(m_Levels[l.ltpid], "tm") * 60);
            List<XmlElement> tms = new List<XmlElement>();
            foreach (XmlElement e in row.GetElementsByTagName("score_awd_tm"))
            {
                tms.Add(e);
            }
            tms.Sort((a, b) => Attr(a, "tm").CompareTo(Attr(b, "tm")));
            awd = tms.Find(e => took <= Attr(e, "tm"));
            stars = row["win_awd"] != null ? 3u : awd != null ? (uint)(3 - tms.IndexOf(awd)) : 0u;
            return row[win ? "win_awd" : "lose_awd"] ?? awd;
        }

        // the tower's lines: the last floor (levelmis id) of each line the character has passed
        s2c_get_lvlmis_res LvlMis(ServerState.Role r)
        {
            s2c_get_lvlmis_res res = new GetLvlmisRes { misline = new List<s2c_get_lvlmis_res.mislineC>() };
            foreach (XmlElement f in m_Floors)
            {
                if (!r.passed.Contains(Attr(f, "ltpid")))
                {
                    continue;
                }
                s2c_get_lvlmis_res.mislineC line = res.misline.Find(c => c.lineid == Attr(f, "line"));
                if (line == null)
                {
                    line = new s2c_get_lvlmis_res.mislineC { lineid = Attr(f, "line") };
                    res.misline.Add(line);
                }
                line.lmisid = Math.Max(line.lmisid, Attr(f, "id"));
            }
            return res;
        }

        // the <awd> items of a difficulty into the bag (a swept floor's award), and its score
        void Award(ServerState.Role r, XmlElement row)
        {
            foreach (XmlElement a in row.GetElementsByTagName("awd"))
            {
                AddItem(r, Attr(a, "tpid"), Attr(a, "cnt"));
            }
            Score(r, row);
        }

        // a difficulty's score (lotexpt) for the score shop
        void Score(ServerState.Role r, XmlElement row)
        {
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
                string killer;
                m_State.BossKillers.TryGetValue(b.Key, out killer);
                res.bosses.Add(new boss_spawn { mid = b.Key, respawntm = b.Value, killer = killer ?? string.Empty });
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
                // at the difficulty the floor was last played
                uint diff, used;
                r.lvlDiffs.TryGetValue(ltpid, out diff);
                XmlElement row = Diff(ltpid, diff);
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

        // subtp 1 the board, 2 buy cnt throws (with bound yb when bnd), 3 clear the throw's wait (tm_clear_cost yb a minute), 4 throw the dice (then the board's throw_tm seconds to wait; with none left the count is told), 5 the piece has moved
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
            else if (subtp == 3 && r.rmNextThrow > now)
            {
                uint cost = Attr(m_Richman, "tm_clear_cost") * ((r.rmNextThrow - now + 59) / 60);
                if (!PayYb(r, cost))
                {
                    return;
                }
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
                r.rmNextThrow = now + Attr(m_Richman, "throw_tm");
                s2c_ply_msg row = Rich(e_richman_tp.row);
                row.num = num;
                row.mov_to_step = r.rmMoveTo;
                m_State.SendTo(r.cid, row);
                Console.WriteLine("GameServer: dice board of " + r.info.name + ": threw " + num + ", step " + r.rmStep + " -> " + r.rmMoveTo + ", " + r.rmLeft + " throws left");
                s2c_ply_msg left = Rich(e_richman_tp.leftcnt);
                left.richman_leftcnt = r.rmLeft;
                m_State.SendTo(r.cid, left);
                s2c_ply_msg wait = Rich(e_richman_tp.throw_tm);
                wait.next_throw_tm = r.rmNextThrow;
                m_State.SendTo(r.cid, wait);
            }
            else if (subtp == 4 && r.rmLeft == 0)
            {
                Console.WriteLine("GameServer: dice board of " + r.info.name + ": no throws left");
                s2c_ply_msg left = Rich(e_richman_tp.leftcnt);
                left.richman_leftcnt = 0;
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
                SendChange(r, new ItemChange());
            }
            else
            {
                PayYb(r, (uint)cost);
            }
            r.rmLeft += cnt;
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

        class GetLvlmisRes : s2c_get_lvlmis_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(misline == null ? 0u : (uint)misline.Count, 8);
                if (misline != null)
                    foreach (s2c_get_lvlmis_res.mislineC e in misline)
                    {
                        bita.write_uint(e.lineid, 8);
                        bita.write_uint(e.lmisid, 16);
                    }
                return Rpc(this, 117, bita);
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
            bita.write_str(e.killer);
        }
    }
}
