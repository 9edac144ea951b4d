// Stand-in for the game server's welfare, shop, VIP, recharge and activity requests, answered from the character's state and the server configs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LuaInterface;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        partial void HandleWelfare(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            r.seen = ServerState.Now;
            switch (id)
            {
                case c2s_buy_item.t_msg_type: buy_item(r, d); break;
                case c2s_get_award.t_msg_type: get_award(r, d); break;
                case c2s_get_ol_tm.t_msg_type: get_ol_tm(r); break;
                case c2s_get_olawd.t_msg_type: get_olawd(r, d); break;
                case c2s_get_undo_exp.t_msg_type: m_State.SendTo(r.cid, new s2c_get_undo_exp_res { data_lst = new msg_data_lst { can_get_lst = new List<msg_can_get_lst>() } }); break;
                case c2s_get_dmis.t_msg_type: get_dmis(r, 0); break;
                case c2s_get_dmis_prize.t_msg_type: get_dmis_prize(r, d); break;
                case c2s_feed_back.t_msg_type: feed_back(r, d); break;
                case c2s_get_vip.t_msg_type: SendVip(r); break;
                case c2s_fetch_card_awd.t_msg_type: fetch_card_awd(r, d); break;
                case c2s_get_ract.t_msg_type: get_ract(r, d); break;
                case c2s_get_ract_awd.t_msg_type: get_ract_awd(r, d); break;
                default: return;
            }
            handled = true;
        }

        partial void EnterWelfare(ServerState.Role r)
        {
            // offline since it was last seen in the game (a new character: since it was made)
            uint from = r.seen != 0 ? r.seen : r.info.crtm;
            r.oflTm += ServerState.Now > from ? ServerState.Now - from : 0u;
            r.seen = ServerState.Now;
            m_State.SendTo(r.cid, new s2c_feed_back_res { curr = FeedBack(r) });
        }

        // ---- money and goods ----

        // Buys cnt of an item at a price of gold and yuanbao each: false when the character can't pay.
        public bool Buy(ServerState.Role r, uint tpid, uint cnt, uint gold, uint yb)
        {
            if (cnt == 0 || r.gold < gold * cnt || r.yb < yb * cnt)
            {
                return false;
            }
            r.gold -= (int)(gold * cnt);
            r.yb -= (int)(yb * cnt);
            r.ybUsed += yb * cnt;
            AddItem(r, tpid, cnt);
            return true;
        }

        // tp 0/1: the market's goods (config/market.cxml <goods>) at their price; tp 9: the score shop (<score>) for the character's score
        void buy_item(ServerState.Role r, Dictionary<string, object> d)
        {
            XmlDocument market = Config("market");
            uint tp = U(d, "tp");
            if (market == null || (tp > 1 && tp != 9))
            {
                return;
            }
            foreach (XmlElement e in market.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                // the score shop's rows, or the market's goods and what it sells for gold
                if (Attr(e, "tpid") != U(d, "tpid") || (tp == 9) != (e.Name == "score"))
                {
                    continue;
                }
                uint cnt = U(d, "cnt");
                bool ok = tp != 9 || (cnt > 0 && r.lotexpt >= Attr(e, "lotexpt") * cnt);
                if (ok && Buy(r, U(d, "tpid"), cnt, Attr(e, "gold"), Attr(e, "yb")))
                {
                    r.lotexpt -= tp == 9 ? Attr(e, "lotexpt") * cnt : 0u;
                }
                else
                {
                    m_State.SendTo(r.cid, new s2c_chat_msg { tp = 6, msg = "not enough money" });
                }
                return;
            }
        }

        // ---- compose ----

        // merge by a recipe: the cost items leave the bag when it holds them all and what the recipe makes comes in; the client gets the result and the changes of the bag
        void itm_merge(ServerState.Role r, Dictionary<string, object> d)
        {
            object v;
            IList<object> costs = d != null && d.TryGetValue("cost_itms", out v) ? v as IList<object> : null;
            bool ok = costs != null && costs.Count > 0;
            if (ok)
            {
                foreach (object o in costs)
                {
                    Dictionary<string, object> c = new Dictionary<string, object>((IDictionary<string, object>)o);
                    EquipInfo held = r.bag.Find(i => i.id == U(c, "id"));
                    ok &= held != null && held.cnt >= U(c, "cnt");
                }
            }
            ItemChange change = new ItemChange { modcnts = new List<modcnts>(), rmvids = new List<uint>() };
            if (ok)
            {
                foreach (object o in costs)
                {
                    Dictionary<string, object> c = new Dictionary<string, object>((IDictionary<string, object>)o);
                    EquipInfo held = r.bag.Find(i => i.id == U(c, "id"));
                    held.cnt -= U(c, "cnt");
                    if (held.cnt == 0)
                    {
                        r.bag.Remove(held);
                        change.rmvids.Add(held.id);
                    }
                    else
                    {
                        change.modcnts.Add(new modcnts { id = held.id, cnt = held.cnt });
                    }
                }
            }
            m_State.SendTo(r.cid, new s2c_itm_merge_res { res = ok ? 1 : 0, recipe = U(d, "recipe") });
            if (ok)
            {
                SendChange(r, change);
                // what the recipe makes (config/general.cxml <recipe>)
                XmlDocument general = Config("general");
                if (general != null)
                {
                    foreach (XmlElement e in general.DocumentElement.GetElementsByTagName("recipe"))
                    {
                        if (Attr(e, "id") == U(d, "recipe"))
                        {
                            AddItem(r, Attr(e, "tpid"), Attr(e, "cnt"));
                        }
                    }
                }
            }
        }

        // ---- sign-in ----

        // s2c_award_res written the way the client reads it: tp 1 (sign-in of the month) and tp 16 (signed / fetched)
        class award_res : s2c_award_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tp, 5);
                if (tp == 1)
                {
                    bita.write_bool(false);
                    bita.write_bool(true);
                    bita.write_uint(day_awd.day, 6);
                    bita.write_uint(0, 6);
                    bita.write_uint(0, 6);
                    bita.write_bool(false);
                    bita.write_bool(false);
                    bita.write_bool(false);
                    bita.write_bool(true);
                    bita.write_uint((uint)signin_awd.signday.Count, 5);
                    foreach (uint e in signin_awd.signday)
                        bita.write_uint(e, 5);
                    bita.write_uint((uint)signin_awd.fetched.Count, 5);
                    foreach (uint e in signin_awd.fetched)
                        bita.write_uint(e, 5);
                    bita.write_bool(false);
                }
                else
                {
                    bita.write_bool(signday > 0);
                    if (signday > 0)
                        bita.write_uint(signday, 5);
                    bita.write_bool(fetch_scnt > 0);
                    if (fetch_scnt > 0)
                        bita.write_uint(fetch_scnt, 5);
                }
                byte[] body = new byte[bita.get_byte_size() + 1];
                body[0] = 100;
                Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
                ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
                ms.WriteBytes(body);
                return ms.OutByte();
            }
        }

        // tp 1: the month's sign-in; tp 16: sign a day (today free, an earlier day for yuanbao) or fetch the box of a sign count
        void get_award(ServerState.Role r, Dictionary<string, object> d)
        {
            uint today = (uint)DateTime.Now.Day;
            if (U(d, "tp") == 1)
            {
                award_res info = new award_res { tp = 1, day_awd = new msg_day_awd { day = today }, signin_awd = new msg_signin_awd() };
                info.signin_awd.signday = new List<uint>(r.signdays);
                info.signin_awd.fetched = new List<uint>(r.signFetched);
                m_State.SendTo(r.cid, info);
                return;
            }
            if (U(d, "tp") != 16)
            {
                return;
            }
            uint day = U(d, "signday");
            uint scnt = U(d, "fetch_scnt");
            XmlDocument general = Config("general");
            if (day > 0 && day <= today && !r.signdays.Contains(day))
            {
                XmlElement game = general != null ? (XmlElement)general.DocumentElement.GetElementsByTagName("game")[0] : null;
                uint cost = day < today && game != null ? Attr(game, "anew_sign_in_yb") : 0u;
                if (r.yb < cost)
                {
                    return;
                }
                r.yb -= (int)cost;
                r.signdays.Add(day);
                SendChange(r, new ItemChange());
                m_State.SendTo(r.cid, new award_res { tp = 16, signday = day });
            }
            else if (scnt > 0 && r.signdays.Count >= scnt && !r.signFetched.Contains(scnt) && general != null)
            {
                foreach (XmlElement e in general.DocumentElement.GetElementsByTagName("signin"))
                {
                    if (Attr(e, "scnt") == scnt)
                    {
                        r.signFetched.Add(scnt);
                        AddItem(r, Attr(e, "tpid"), Attr(e, "cnt"));
                        m_State.SendTo(r.cid, new award_res { tp = 16, fetch_scnt = scnt });
                    }
                }
            }
        }

        // ---- offline exp ----

        // minutes offline (a started minute counts), each worth the configured exp
        void get_ol_tm(ServerState.Role r)
        {
            XmlDocument general = Config("general");
            XmlElement ofl = general != null ? (XmlElement)general.DocumentElement.GetElementsByTagName("ofl_exp")[0] : null;
            uint min = (r.oflTm + 59) / 60;
            s2c_get_ol_tm_res res = new s2c_get_ol_tm_res { ofla_tm = r.oflTm, yb_cost = min, awd = new List<msg_itm>() };
            res.ol_add_exp = ofl != null ? min * Attr(ofl, "exp") : 0u;
            res.dan_add_exp = res.ol_add_exp * 2;
            res.bb_add_exp = res.ol_add_exp * 3;
            m_State.SendTo(r.cid, res);
        }

        // tp 1 free, 3 for yuanbao (one a minute): the offline time is used up
        void get_olawd(ServerState.Role r, Dictionary<string, object> d)
        {
            uint min = (r.oflTm + 59) / 60;
            if (r.oflTm == 0 || (U(d, "tp") == 3 && r.yb < min))
            {
                return;
            }
            if (U(d, "tp") == 3)
            {
                r.yb -= (int)min;
                SendChange(r, new ItemChange());
            }
            r.oflTm = 0;
            get_ol_tm(r);
        }

        // ---- daily missions ----

        void get_dmis(ServerState.Role r, uint prize)
        {
            s2c_dmis_res res = new s2c_dmis_res { id = prize, acp_ids = new List<uint>(), prog = new List<prog>(), fin_ids = new List<uint>(r.dmisFin), got_awd = new List<uint>(r.dmisGot) };
            XmlDocument mis = Config("mis");
            if (mis != null)
            {
                foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("dmis"))
                {
                    if (!r.dmisFin.Contains(Attr(e, "id")))
                    {
                        res.acp_ids.Add(Attr(e, "id"));
                        // the repeat missions handed in today towards it
                        res.prog.Add(new prog { id = Attr(e, "id"), cnt = r.rmisFin });
                    }
                }
            }
            m_State.SendTo(r.cid, res);
        }

        // an activity box opens when the finished daily missions give its points
        void get_dmis_prize(ServerState.Role r, Dictionary<string, object> d)
        {
            XmlDocument mis = Config("mis");
            uint id = U(d, "id");
            if (mis == null || r.dmisGot.Contains(id))
            {
                return;
            }
            uint pt = 0;
            foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("dmis"))
            {
                pt += r.dmisFin.Contains(Attr(e, "id")) ? Attr(e, "pt") : 0u;
            }
            foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("dmis_awd"))
            {
                if (Attr(e, "id") == id && pt >= Attr(e, "minpt"))
                {
                    r.dmisGot.Add(id);
                    foreach (XmlElement itm in e.GetElementsByTagName("itm"))
                    {
                        AddItem(r, Attr(itm, "id"), Attr(itm, "cnt"));
                    }
                    get_dmis(r, id);
                }
            }
        }

        // ---- questionnaire ----

        // the questionnaire of config/general.cxml <feed_back>: its questions and award
        curr_feed_back FeedBack(ServerState.Role r)
        {
            curr_feed_back curr = new curr_feed_back { isgot = r.fbGot, ques = new List<msg_ques>(), ques_itm = new List<msg_itm>() };
            XmlDocument general = Config("general");
            XmlNodeList fb = general != null ? general.DocumentElement.GetElementsByTagName("feed_back") : null;
            if (fb == null || fb.Count == 0)
            {
                return null;
            }
            foreach (XmlElement e in ((XmlElement)fb[0]).GetElementsByTagName("ques"))
            {
                curr.ques.Add(new msg_ques { id = Attr(e, "id") });
            }
            foreach (XmlElement e in ((XmlElement)fb[0]).GetElementsByTagName("itm"))
            {
                curr.ques_itm.Add(new msg_itm { id = Attr(e, "id"), cnt = Attr(e, "cnt") });
            }
            return curr;
        }

        // every question answered: the award goes into the bag once
        void feed_back(ServerState.Role r, Dictionary<string, object> d)
        {
            object v;
            IList<object> ques = d != null && d.TryGetValue("ques", out v) ? v as IList<object> : null;
            curr_feed_back curr = FeedBack(r);
            if (curr == null || r.fbGot || ques == null || ques.Count < curr.ques.Count)
            {
                return;
            }
            List<uint> answers = new List<uint>();
            foreach (object o in ques)
            {
                if (U(new Dictionary<string, object>((IDictionary<string, object>)o), "choice") == 0)
                {
                    return;
                }
                answers.Add(1);
            }
            r.fbGot = true;
            foreach (msg_itm i in curr.ques_itm)
            {
                AddItem(r, i.id, i.cnt);
            }
            curr.isgot = true;
            m_State.SendTo(r.cid, new s2c_feed_back_res { curr = curr, answers = answers, award_flag = 1 });
        }

        // ---- vip and recharge ----

        void SendVip(ServerState.Role r)
        {
            bool on = r.vip > 0 && r.vipExpire > ServerState.Now;
            m_State.SendTo(r.cid, new s2c_get_vip_res { info = new vip_info { vip = on ? r.vip : 0u, expire = on ? r.vipExpire : 0u, fbvip_awd = new List<fbvip_awd>() } });
        }

        // tp 0: the first-recharge gift, only for a character that has paid in
        void fetch_card_awd(ServerState.Role r, Dictionary<string, object> d)
        {
            uint tp = U(d, "tp");
            bool ok = tp == 0 && r.tcyb > 0 && !r.fstChargeGot;
            if (ok)
            {
                r.fstChargeGot = true;
            }
            m_State.SendTo(r.cid, new s2c_fetch_card_awd_res { res = ok ? 1 : 0, tp = tp, ids = new List<uint>() });
        }

        // ---- running activities (config/general.cxml <ract>) ----

        // an award of an activity can be taken once the character has been in the game tid days
        awdacts Ract(ServerState.Role r, XmlElement act)
        {
            uint days = (ServerState.Now - r.info.crtm) / 86400 + 1;
            awdacts a = new awdacts { actid = Attr(act, "id"), awds = new List<first_mode>() };
            List<uint> got;
            r.ractGot.TryGetValue(a.actid, out got);
            foreach (XmlElement e in act.GetElementsByTagName("awd"))
            {
                first_mode m = new first_mode { tid = Attr(e, "tid"), awdid = Attr(e, "id") };
                m.selfgot = got != null && got.Contains(m.awdid);
                m.canGet = !m.selfgot && days >= m.tid;
                a.awds.Add(m);
            }
            return a;
        }

        // the character's place (from 1) among the characters of the ranking (of one camp when the activity has one), by level or by yuanbao spent
        uint[] Rank(ServerState.Role r, XmlElement act, bool byYb)
        {
            List<ServerState.Role> all = m_State.Roles().FindAll(o => Attr(act, "camp") == 0 || o.info.camp == Attr(act, "camp"));
            all.Sort((a, b) => byYb ? b.ybUsed.CompareTo(a.ybUsed) : b.info.lvl.CompareTo(a.info.lvl));
            return new uint[] { (uint)all.IndexOf(r) + 1, byYb ? r.ybUsed : r.info.lvl, (uint)all.Count };
        }

        // tp 0: all running activities; tp 1: one activity; with the character's places in the rankings (config/general.cxml <act type="rankact|ybract">)
        void get_ract(ServerState.Role r, Dictionary<string, object> d)
        {
            s2c_get_ract_res res = new s2c_get_ract_res { firstracttm = r.info.crtm, awdacts = new List<awdacts>(), shopbuy = new List<msg_ract_shop>(), rankacts = new List<third_mode>(), ybracts = new List<ybract>() };
            XmlDocument general = Config("general");
            if (general != null)
            {
                foreach (XmlElement act in general.DocumentElement.GetElementsByTagName("ract"))
                {
                    if (U(d, "tp") == 0 || Attr(act, "id") == U(d, "actid"))
                    {
                        res.awdacts.Add(Ract(r, act));
                    }
                }
                foreach (XmlElement act in general.DocumentElement.GetElementsByTagName("act"))
                {
                    if (act.GetAttribute("type") == "rankact" && (Attr(act, "camp") == 0 || Attr(act, "camp") == r.info.camp))
                    {
                        uint[] place = Rank(r, act, false);
                        res.rankacts.Add(new third_mode { ractid = Attr(act, "id"), self_idx = place[0], rnkv = place[1], total_cnt = place[2] });
                    }
                    else if (act.GetAttribute("type") == "ybract")
                    {
                        uint[] place = Rank(r, act, true);
                        res.ybracts.Add(new ybract { ractid = Attr(act, "id"), self_idx = place[0], rnkv = place[1] });
                    }
                }
            }
            m_State.SendTo(r.cid, res);
        }

        // tp 1: take an award of an activity (by the activity and award id, or by the award id alone as optm); the activity's state follows
        void get_ract_awd(ServerState.Role r, Dictionary<string, object> d)
        {
            XmlDocument general = Config("general");
            if (general == null || U(d, "tp") != 1)
            {
                return;
            }
            foreach (XmlElement act in general.DocumentElement.GetElementsByTagName("ract"))
            {
                awdacts a = Ract(r, act);
                foreach (XmlElement e in act.GetElementsByTagName("awd"))
                {
                    first_mode m = a.awds.Find(x => x.awdid == Attr(e, "id"));
                    bool asked = (a.actid == U(d, "actid") && (U(d, "awdid") == 0 || U(d, "awdid") == m.awdid)) || m.awdid == U(d, "optm");
                    if (asked && m.canGet)
                    {
                        if (!r.ractGot.ContainsKey(a.actid))
                        {
                            r.ractGot[a.actid] = new List<uint>();
                        }
                        r.ractGot[a.actid].Add(m.awdid);
                        foreach (XmlElement itm in e.GetElementsByTagName("itm"))
                        {
                            AddItem(r, Attr(itm, "id"), Attr(itm, "cnt"));
                        }
                        m_State.SendTo(r.cid, new s2c_get_ract_res { firstracttm = r.info.crtm, awdacts = new List<awdacts> { Ract(r, act) }, shopbuy = new List<msg_ract_shop>() });
                        return;
                    }
                }
            }
        }
    }
}
