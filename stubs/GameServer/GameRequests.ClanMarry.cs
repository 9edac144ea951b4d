// Stand-in for the game's TCP game server: marriage (proposal, flowers, log, divorce) and clans (list, join, approve, invite, donate, salary, shop), answered from the server's state.
using System;
using System.Collections.Generic;
using System.Xml;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        partial void HandleClanMarry(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            switch (id)
            {
                case c2s_marry.t_msg_type: marry(r, d); handled = true; break;
                case c2s_get_clan_list.t_msg_type: get_clan_list(r); handled = true; break;
                case c2s_join_clan_req.t_msg_type: join_clan_req(r, d); handled = true; break;
                case c2s_aprov_join_clan.t_msg_type: aprov_join_clan(r, d); handled = true; break;
                case c2s_invite_add_clan.t_msg_type: invite_add_clan(r, d); handled = true; break;
                case c2s_clan_donate.t_msg_type: clan_donate(r, d); handled = true; break;
                case c2s_spend_clan_money.t_msg_type: spend_clan_money(r, d); handled = true; break;
                case c2s_buy_item.t_msg_type:
                    // the clan shop (tp 4)
                    if (U(d, "tp") == 4)
                    {
                        clan_buy_item(r, d);
                        handled = true;
                    }
                    break;
            }
        }

        partial void EnterClanMarry(ServerState.Role r)
        {
            if (r.mate != 0)
            {
                m_State.SendTo(r.cid, MarryInfo(r, 0, 1));
            }
            if (r.clan != 0)
            {
                SendClan(m_State.Clans[r.clan], r.cid);
                SendSelfClan(r);
                SendShopBought(r);
            }
        }

        // rows of general.cxml with this tag
        List<XmlElement> General(string tag)
        {
            List<XmlElement> l = new List<XmlElement>();
            XmlDocument doc = Config("general");
            if (doc != null)
            {
                foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName(tag))
                {
                    l.Add(e);
                }
            }
            return l;
        }

        XmlElement GeneralRow(string tag, string key, uint val)
        {
            return General(tag).Find(e => Attr(e, key) == val);
        }

        // the yb price of an item (config/items.cxml)
        uint ItemYb(uint tpid)
        {
            XmlElement conf = ItemConf(tpid);
            return conf != null ? Attr(conf, "yb") : 0u;
        }

        uint ItemCount(ServerState.Role r, uint tpid)
        {
            uint n = 0;
            foreach (EquipInfo i in r.bag)
            {
                if (i.tpid == tpid)
                {
                    n += i.cnt;
                }
            }
            return n;
        }

        // cnt of the item leave the bag; what the bag lacks is bought with yb when autobuy; false when neither is enough
        bool PayItem(ServerState.Role r, uint tpid, uint cnt, bool autobuy)
        {
            uint held = Math.Min(ItemCount(r, tpid), cnt);
            int cost = (int)((cnt - held) * ItemYb(tpid));
            if (held < cnt && (!autobuy || cost == 0 || !PayYb(r, (uint)cost)))
            {
                return false;
            }
            uint left = held;
            foreach (EquipInfo i in r.bag.ToArray())
            {
                if (left > 0 && i.tpid == tpid)
                {
                    uint take = Math.Min(i.cnt, left);
                    i.cnt -= take;
                    left -= take;
                    if (i.cnt == 0)
                    {
                        r.bag.Remove(i);
                    }
                }
            }
            if (held > 0)
            {
                get_items(r);
            }
            SendChange(r, new ItemChange());
            return true;
        }

        // ---- marriage ----

        // the marriage reply, as s2c_marry_res reads it
        class MarryRes : s2c_marry_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(tp, 8);
                b.write_int(res, 16);
                b.write_int(id, 24);
                b.write_uint(cid, 32);
                b.write_uint(mate_cid, 32);
                b.write_uint(logs == null ? 0u : (uint)logs.Count, 16);
                if (logs != null)
                {
                    foreach (msg_marry_dlglog e in logs)
                    {
                        Write(b, e);
                    }
                }
                return Rpc(this, 167, b);
            }
        }

        MarryRes MarryInfo(ServerState.Role r, uint tp, int res)
        {
            return new MarryRes { tp = tp, res = res, mate_cid = r.mate, logs = new List<msg_marry_dlglog>(r.marryLog) };
        }

        // both see what one of them did (sex 1 is the wife)
        void MarryLog(ServerState.Role doer, ServerState.Role mate, uint dlgid, uint addpt, uint addmatept)
        {
            bool wifedo = doer.info.sex == 1;
            uint tm = ServerState.Now;
            doer.marryLog.Add(new msg_marry_dlglog { dlgid = dlgid, tm = tm, addpt = addpt, addmatept = addmatept, wifedo = wifedo, mate = new msg_marry_dlglog_mate { iswife = mate.info.sex == 1 } });
            mate.marryLog.Add(new msg_marry_dlglog { dlgid = dlgid, tm = tm, addpt = addpt, addmatept = addmatept, wifedo = wifedo, mate = new msg_marry_dlglog_mate { iswife = doer.info.sex == 1 } });
        }

        void marry(ServerState.Role r, Dictionary<string, object> d)
        {
            uint tp = U(d, "tp");
            ServerState.Role p = m_State.RoleOf(U(d, "cid"));
            ServerState.Role mate = m_State.RoleOf(r.mate);
            switch (tp)
            {
                case 1:
                    {
                        // a proposal to an unmarried player of the other sex with a ring of the config; the ring is paid when the other agrees
                        uint ring = U(d, "tpid");
                        bool ok = p != null && p.info.sex != r.info.sex && m_State.IsOnline(p.cid) && r.mate == 0 && p.mate == 0 && GeneralRow("ring", "tpid", ring) != null
                            && (ItemCount(r, ring) > 0 || r.yb >= ItemYb(ring));
                        m_State.SendTo(r.cid, MarryInfo(r, tp, ok ? 1 : 0));
                        if (ok)
                        {
                            // the one asked learns who proposes, with which ring
                            p.proposals[r.cid] = ring;
                            MarryRes ask = MarryInfo(p, tp, 1);
                            ask.id = (int)ring;
                            ask.cid = r.cid;
                            m_State.SendTo(p.cid, ask);
                        }
                        break;
                    }
                case 2:
                    {
                        uint ring;
                        if (p == null || !r.proposals.TryGetValue(p.cid, out ring))
                        {
                            return;
                        }
                        r.proposals.Remove(p.cid);
                        bool ok = B(d, "agree") && r.mate == 0 && p.mate == 0 && PayItem(p, ring, 1, true);
                        if (ok)
                        {
                            r.mate = p.cid;
                            p.mate = r.cid;
                            MarryLog(p, r, 1, 0, 0);
                            m_State.SendTo(r.cid, MarryInfo(r, tp, 1));
                        }
                        m_State.SendTo(p.cid, MarryInfo(p, tp, ok ? 1 : 0));
                        break;
                    }
                case 3:
                    m_State.SendTo(r.cid, MarryInfo(r, tp, 1));
                    break;
                case 5:
                    {
                        // flowers to the mate: points from the config for each flower
                        uint cnt = U(d, "cnt");
                        XmlElement flower = GeneralRow("flower", "tpid", U(d, "tpid"));
                        bool ok = mate != null && p == mate && flower != null && cnt > 0 && PayItem(r, U(d, "tpid"), cnt, B(d, "autobuy"));
                        if (ok)
                        {
                            uint pt = Attr(flower, "pt") * cnt;
                            MarryLog(r, mate, U(d, "tpid"), pt, pt);
                            m_State.SendTo(mate.cid, MarryInfo(mate, tp, 1));
                        }
                        m_State.SendTo(r.cid, MarryInfo(r, tp, ok ? 1 : 0));
                        break;
                    }
                case 6:
                    // asks the mate for a divorce
                    if (mate != null)
                    {
                        mate.divorceAsked = true;
                        m_State.SendTo(mate.cid, MarryInfo(mate, tp, 1));
                    }
                    m_State.SendTo(r.cid, MarryInfo(r, tp, mate != null ? 1 : 0));
                    break;
                case 7:
                    // the answer to the mate's divorce request
                    if (mate == null || !r.divorceAsked)
                    {
                        return;
                    }
                    r.divorceAsked = false;
                    if (B(d, "agree"))
                    {
                        r.mate = 0;
                        mate.mate = 0;
                    }
                    m_State.SendTo(r.cid, MarryInfo(r, tp, B(d, "agree") ? 1 : 0));
                    m_State.SendTo(mate.cid, MarryInfo(mate, tp, B(d, "agree") ? 1 : 0));
                    break;
                case 8:
                    // divorce without the mate's answer
                    if (mate == null)
                    {
                        return;
                    }
                    r.mate = 0;
                    mate.mate = 0;
                    mate.divorceAsked = false;
                    m_State.SendTo(r.cid, MarryInfo(r, tp, 1));
                    m_State.SendTo(mate.cid, MarryInfo(mate, tp, 1));
                    break;
            }
        }

        // ---- clans ----

        // the clans, as s2c_get_clans_list_res reads them
        class GetClansListRes : s2c_get_clans_list_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(clans == null ? 0u : (uint)clans.Count, 16);
                if (clans != null)
                {
                    foreach (clan_listC e in clans)
                    {
                        Write(b, e);
                    }
                }
                return Rpc(this, 220, b);
            }
        }

        void get_clan_list(ServerState.Role r)
        {
            GetClansListRes res = new GetClansListRes { clans = new List<clan_listC>() };
            foreach (ServerState.Clan c in m_State.Clans.Values)
            {
                ServerState.Role l = m_State.RoleOf(c.leader);
                res.clans.Add(new clan_listC { id = c.id, name = l != null ? l.info.name : string.Empty, clname = c.name, lvl = c.lvl, camp = c.camp, plycnt = (uint)c.members.Count });
            }
            m_State.SendTo(r.cid, res);
        }

        void SendClan(ServerState.Clan c, uint to)
        {
            m_State.SendTo(to, new GetClanInfoRes { info = new Cross.clan_base_info { id = c.id, name = c.name, lvl = c.lvl, clan_pt = c.clan_pt, camp = c.camp, leader_cid = c.leader, gold = c.gold, mem_cnt = (uint)c.members.Count }, members = new List<uint>(c.members) });
        }

        void SendSelfClan(ServerState.Role r)
        {
            if (r.donateDay != (uint)DateTime.Now.Day)
            {
                r.donateDay = (uint)DateTime.Now.Day;
                r.cur_clanagld = 0;
                r.cur_clanayb = 0;
                r.salary_got = false;
                r.clanBought.Clear();
            }
            m_State.SendTo(r.cid, new GetClanSelfinfoRes
            {
                info = new Cross.self_clan_infoC { clanc = m_State.Clans[r.clan].leader == r.cid ? 1u : 0u, clang = r.clang, clana = r.clana, cur_clanagld = r.cur_clanagld, cur_clanayb = r.cur_clanayb, salary_got = r.salary_got },
                day_record = new day_recordC { gold = r.cur_clanagld, yb = r.cur_clanayb }
            });
        }

        // the clan message, as s2c_clan_msg reads it
        class ClanMsg : s2c_clan_msg
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(tp, 8);
                b.write_int(res, 16);
                b.write_uint(shop_bought == null ? 0u : (uint)shop_bought.Count, 16);
                if (shop_bought != null)
                {
                    foreach (itmsC e in shop_bought)
                    {
                        b.write_uint(e.tpid, 16);
                        b.write_uint(e.cnt, 16);
                    }
                }
                return Rpc(this, 226, b);
            }
        }

        // what the character has bought in the clan shop today
        void SendShopBought(ServerState.Role r)
        {
            ClanMsg msg = new ClanMsg { tp = 2, shop_bought = new List<itmsC>() };
            foreach (KeyValuePair<uint, uint> e in r.clanBought)
            {
                msg.shop_bought.Add(new itmsC { tpid = e.Key, cnt = e.Value });
            }
            m_State.SendTo(r.cid, msg);
        }

        // The character is in the clan; every member learns it.
        void JoinClan(ServerState.Clan c, ServerState.Role r)
        {
            if (c.members.Count == 0)
            {
                c.leader = r.cid;
            }
            c.members.Add(r.cid);
            c.reqs.Remove(r.cid);
            r.clan = c.id;
            r.clanInvites.Clear();
            foreach (uint cid in c.members)
            {
                m_State.SendTo(cid, new PlJoinClan { cid = r.cid });
                SendClan(c, cid);
            }
            SendSelfClan(r);
            SendShopBought(r);
        }

        // The first character to ask joins at once and leads; later ones wait for the leader.
        void join_clan_req(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Clan c;
            if (r.clan != 0 || !m_State.Clans.TryGetValue(U(d, "clanid"), out c) || c.reqs.Contains(r.cid))
            {
                return;
            }
            if (c.members.Count == 0)
            {
                JoinClan(c, r);
                return;
            }
            c.reqs.Add(r.cid);
            m_State.SendTo(c.leader, new JoinClanReq { cid = r.cid });
        }

        void aprov_join_clan(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Clan c;
            ServerState.Role p = m_State.RoleOf(U(d, "cid"));
            if (p == null || !m_State.Clans.TryGetValue(r.clan, out c) || c.leader != r.cid || !c.reqs.Remove(p.cid))
            {
                return;
            }
            if (B(d, "approve") && p.clan == 0)
            {
                JoinClan(c, p);
            }
        }

        // With a cid: the leader invites that character; without: the invited character agrees.
        void invite_add_clan(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Role p = m_State.RoleOf(U(d, "cid"));
            if (p != null && r.clan != 0 && p.clan == 0 && m_State.Clans[r.clan].leader == r.cid)
            {
                if (!p.clanInvites.Contains(r.clan))
                {
                    p.clanInvites.Add(r.clan);
                }
                m_State.SendTo(p.cid, new PlyMsg { tp = (uint)e_ply_msg_tp.e_ply_info, name = r.info.name });
                return;
            }
            if (B(d, "agree") && r.clan == 0 && r.clanInvites.Count > 0)
            {
                JoinClan(m_State.Clans[r.clanInvites[r.clanInvites.Count - 1]], r);
            }
        }

        // gold and yb within the day's limits (general.cxml) and what the character has; each gold unit and yb gives contribution
        void clan_donate(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Clan c;
            if (!m_State.Clans.TryGetValue(r.clan, out c))
            {
                return;
            }
            XmlElement game = General("game").Count > 0 ? General("game")[0] : null;
            uint gold = U(d, "gold");
            uint yb = U(d, "yb");
            bool ok = game != null && gold + yb > 0 && gold <= r.gold && yb <= r.yb
                && r.cur_clanagld + gold <= Attr(game, "gld_donate_perday") && r.cur_clanayb + yb <= Attr(game, "yb_donate_perday");
            s2c_clan_donate_res res = new ClanDonateRes { res = ok ? 1 : 0 };
            if (ok)
            {
                r.gold -= (int)gold;
                PayYb(r, yb);
                r.cur_clanagld += gold;
                r.cur_clanayb += yb;
                res.gold = gold;
                res.yb = yb;
                res.clang = gold / 10000 + yb;
                res.clan_pt = res.clang;
                r.clang += res.clang;
                r.clana += res.clang;
                c.clan_pt += res.clan_pt;
                c.gold += gold;
                SendChange(r, new ItemChange());
            }
            m_State.SendTo(r.cid, res);
            // the other members see the clan's points (the donor adds them from its answer)
            foreach (uint cid in c.members)
            {
                if (ok && cid != r.cid)
                {
                    SendClan(c, cid);
                }
            }
        }

        // tartp 1: the leader upgrades the clan with its points; tartp 4: today's salary (money) of the clan's level
        void spend_clan_money(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Clan c;
            if (!m_State.Clans.TryGetValue(r.clan, out c))
            {
                return;
            }
            uint tartp = U(d, "tartp");
            XmlElement lvl = GeneralRow("clan", "lvl", c.lvl);
            if (tartp == 1 && c.leader == r.cid && lvl != null && GeneralRow("clan", "lvl", c.lvl + 1) != null && c.clan_pt >= Attr(lvl, "up_pt"))
            {
                c.clan_pt -= Attr(lvl, "up_pt");
                c.lvl++;
                Console.WriteLine("GameServer: clan " + c.id + " upgraded to level " + c.lvl);
                foreach (uint cid in c.members)
                {
                    SendClan(c, cid);
                }
            }
            else if (tartp == 1)
            {
                // too few points or the top level (SystemErrorCodeAsset -1203)
                Console.WriteLine("GameServer: clan " + c.id + " upgrade refused: " + c.clan_pt + " points of " + (lvl != null ? Attr(lvl, "up_pt") : 0u));
                m_State.SendTo(r.cid, new ClanMsg { tp = 1, res = -1203 });
            }
            if (tartp == 4 && !r.salary_got && lvl != null && lvl.GetElementsByTagName("awd").Count > 0)
            {
                XmlElement awd = (XmlElement)lvl.GetElementsByTagName("awd")[0];
                r.salary_got = true;
                r.gold += (int)Attr(awd, "gold");
                r.bndyb += (int)Attr(awd, "bndyb");
                SendChange(r, new ItemChange());
                SendSelfClan(r);
            }
        }

        // the clan shop (general.cxml clan_shop): paid with contribution, so many a day, from the clan's level
        void clan_buy_item(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Clan c;
            uint tpid = U(d, "tpid");
            uint cnt = Math.Max(U(d, "cnt"), 1u);
            XmlElement row = GeneralRow("clan_shop", "tpid", tpid);
            if (row == null || !m_State.Clans.TryGetValue(r.clan, out c))
            {
                return;
            }
            uint bought;
            r.clanBought.TryGetValue(tpid, out bought);
            uint cost = Attr(row, "clang") * cnt;
            if (c.lvl < Attr(row, "clanlvl") || bought + cnt > Attr(row, "daycanbuy") || r.clang < cost)
            {
                return;
            }
            r.clang -= cost;
            r.clanBought[tpid] = bought + cnt;
            AddItem(r, tpid, cnt);
            SendSelfClan(r);
            SendShopBought(r);
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class GetClanInfoRes : s2c_get_clan_info_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(info != null);
                if (info != null)
                {
                    bita.write_uint(info.id, 32);
                    bita.write_str(info.name);
                    bita.write_uint(info.lvl, 32);
                    bita.write_uint(info.clan_pt, 32);
                    bita.write_uint(info.camp, 32);
                    bita.write_uint(info.leader_cid, 32);
                    bita.write_uint(info.gold, 32);
                    bita.write_uint(info.mem_cnt, 32);
                }

                bita.write_uint(members == null ? 0u : (uint)members.Count, 16);
                if (members != null)
                    foreach (uint e in members)
                        bita.write_uint(e, 32);
                return Rpc(this, 219, bita);
            }
        }

        class GetClanSelfinfoRes : s2c_get_clan_selfinfo_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(info != null);
                if (info != null)
                {
                    bita.write_uint(info.clanc, 32);
                    bita.write_uint(info.clang, 32);
                    bita.write_uint(info.clana, 32);
                    bita.write_uint(info.cur_clanagld, 32);
                    bita.write_uint(info.cur_clanayb, 32);
                    bita.write_bool(info.salary_got);
                }

                bita.write_bool(day_record != null);
                if (day_record != null)
                    Write(bita, day_record);
                return Rpc(this, 222, bita);
            }
        }

        class PlJoinClan : s2c_pl_join_clan
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                return Rpc(this, 212, bita);
            }
        }

        class JoinClanReq : s2c_join_clan_req
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                return Rpc(this, 211, bita);
            }
        }

        class ClanDonateRes : s2c_clan_donate_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_int(res, 16);
                bita.write_uint(gold, 32);
                bita.write_uint(yb, 32);
                bita.write_uint(clang, 32);
                bita.write_uint(clan_pt, 32);
                return Rpc(this, 215, bita);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, msg_marry_dlglog e)
        {
            bita.write_uint(e.dlgid, 16);
            bita.write_uint(e.tm, 32);
            bita.write_uint(e.addpt, 16);
            bita.write_uint(e.addmatept, 16);
            bita.write_bool(e.wifedo);
            bita.write_bool(e.mate != null);
            if (e.mate != null)
                bita.write_bool(e.mate.iswife);
        }

        static void Write(BitsArray bita, clan_listC e)
        {
            bita.write_uint(e.id, 32);
            bita.write_str(e.name);
            bita.write_str(e.clname);
            bita.write_uint(e.lvl, 8);
            bita.write_uint(e.camp, 8);
            bita.write_uint(e.plycnt, 16);
        }

        static void Write(BitsArray bita, day_recordC e)
        {
            bita.write_uint(e.gold, 32);
            bita.write_uint(e.yb, 32);
        }
    }
}
