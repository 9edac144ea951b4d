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
                case c2s_get_undo_exp.t_msg_type: get_undo_exp(r, d); break;
                case c2s_get_dmis.t_msg_type: get_dmis(r, 0); break;
                case c2s_get_dmis_prize.t_msg_type: get_dmis_prize(r, d); break;
                case c2s_feed_back.t_msg_type: feed_back(r, d); break;
                case c2s_get_vip.t_msg_type: SendVip(r); break;
                case c2s_fetch_card_awd.t_msg_type: fetch_card_awd(r, d); break;
                case c2s_get_cards.t_msg_type: get_cards(r); break;
                case c2s_fetch_itm_card.t_msg_type: fetch_itm_card(r, d); break;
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
            r.olStart = ServerState.Now;
            if (!r.inDays.Contains(ServerState.Now / 86400))
            {
                r.inDays.Add(ServerState.Now / 86400);
            }
            m_State.SendTo(r.cid, new FeedBackRes { curr = FeedBack(r) });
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
            PayYb(r, yb * cnt);
            AddItem(r, tpid, cnt);
            return true;
        }

        // Pays yuanbao: false when the character holds too little. What is spent counts for the spending cards and
        // the yuanbao ranking, and the client is told the money left and the ranking.
        bool PayYb(ServerState.Role r, uint yb)
        {
            if (r.yb < yb)
            {
                return false;
            }
            if (yb > 0)
            {
                r.yb -= (int)yb;
                r.ybUsed += yb;
                SendChange(r, new ItemChange());
                get_ract(r, null);
            }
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
                    if (tp == 9)
                    {
                        Console.WriteLine("GameServer: " + r.info.name + " exchanged " + Attr(e, "lotexpt") * cnt + " score for " + cnt + " of item " + U(d, "tpid") + ", score now " + r.lotexpt);
                        SendLotpt(r);
                    }
                    m_State.SendTo(r.cid, new BuyItemRes { res = 1 });
                }
                else
                {
                    Console.WriteLine("GameServer: " + r.info.name + " refused: buying " + cnt + " of item " + U(d, "tpid") + " (tp " + tp + ", score " + r.lotexpt + ")");
                    // the error code (SystemErrorCodeAsset): not enough gold, not enough yuanbao, or no score or count
                    m_State.SendTo(r.cid, new BuyItemRes { res = !ok || cnt == 0 ? -1 : r.gold < Attr(e, "gold") * cnt ? -1103 : -1104 });
                }
                return;
            }
        }

        // ---- compose ----

        // merge by a recipe: the cost items leave the bag when it holds them all and what the recipe makes comes in; the client gets the result (res 1, or -1106 of SystemErrorCodeAsset when the cost is not held) and the changes of the bag
        void itm_merge(ServerState.Role r, Dictionary<string, object> d)
        {
            object v;
            IList<object> costs = d != null && d.TryGetValue("cost_itms", out v) ? v as IList<object> : null;
            XmlElement recipe = GeneralRow("recipe", "id", U(d, "recipe"));
            bool ok = costs != null && costs.Count > 0 && recipe != null;
            // what the listed items come to, by kind
            Dictionary<uint, uint> listed = new Dictionary<uint, uint>();
            if (ok)
            {
                foreach (object o in costs)
                {
                    Dictionary<string, object> c = new Dictionary<string, object>((IDictionary<string, object>)o);
                    EquipInfo held = r.bag.Find(i => i.id == U(c, "id"));
                    ok &= held != null && held.cnt >= U(c, "cnt");
                    if (held != null)
                    {
                        uint n;
                        listed.TryGetValue(held.tpid, out n);
                        listed[held.tpid] = n + U(c, "cnt");
                    }
                }
            }
            // the recipe's cost (config/general.cxml <recipe><cost_itm itmid cnt/>) is met
            if (ok)
            {
                foreach (XmlElement cost in recipe.GetElementsByTagName("cost_itm"))
                {
                    uint n;
                    listed.TryGetValue(Attr(cost, "itmid"), out n);
                    ok &= n >= Attr(cost, "cnt");
                }
            }
            Console.WriteLine("GameServer: " + r.info.name + " merge by recipe " + U(d, "recipe") + (ok ? " done" : " refused"));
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
            m_State.SendTo(r.cid, new ItmMergeRes { res = ok ? 1 : -1106, recipe = U(d, "recipe") });
            if (ok)
            {
                SendChange(r, change);
                // what the recipe makes (config/general.cxml <recipe>)
                AddItem(r, Attr(recipe, "tpid"), Attr(recipe, "cnt"));
            }
        }

        // ---- sign-in ----

        // s2c_award_res written the way the client reads it: tp 1 (sign-in of the month) and tp 16 (signed / fetched)
        class AwardRes : s2c_award_res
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
                return Rpc(this, 100, bita);
            }
        }

        // tp 1: the month's sign-in; tp 16: sign a day (today free, an earlier day for yuanbao) or fetch the box of a sign count
        void get_award(ServerState.Role r, Dictionary<string, object> d)
        {
            uint today = (uint)DateTime.Now.Day;
            if (U(d, "tp") == 1)
            {
                AwardRes info = new AwardRes { tp = 1, day_awd = new msg_day_awd { day = today }, signin_awd = new msg_signin_awd() };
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
            if (day > 0 && day <= today && !r.signdays.Contains(day))
            {
                XmlElement game = General("game").FirstOrDefault();
                uint cost = day < today && game != null ? Attr(game, "anew_sign_in_yb") : 0u;
                if (!PayYb(r, cost))
                {
                    return;
                }
                r.signdays.Add(day);
                m_State.SendTo(r.cid, new AwardRes { tp = 16, signday = day });
            }
            else if (scnt > 0 && r.signdays.Count >= scnt && !r.signFetched.Contains(scnt))
            {
                XmlElement e = GeneralRow("signin", "scnt", scnt);
                if (e != null)
                {
                    r.signFetched.Add(scnt);
                    AddItem(r, Attr(e, "tpid"), Attr(e, "cnt"));
                    m_State.SendTo(r.cid, new AwardRes { tp = 16, fetch_scnt = scnt });
                }
            }
        }

        // ---- offline exp ----

        // the <ofl_exp> row of a way to take the offline exp (tp 2 with items, 3 for yuanbao); tp 0: the row of the exp a minute
        XmlElement OflExp(uint tp)
        {
            return General("ofl_exp").Find(e => Attr(e, "tp") == tp);
        }

        // minutes offline (a started minute counts), each worth the configured exp; what the ways to take it cost
        void get_ol_tm(ServerState.Role r)
        {
            XmlElement ofl = OflExp(0);
            XmlElement items = OflExp(2);
            XmlElement yb = OflExp(3);
            uint min = (r.oflTm + 59) / 60;
            s2c_get_ol_tm_res res = new GetOlTmRes { ofla_tm = r.oflTm, awd = new List<msg_itm>() };
            res.ol_add_exp = ofl != null ? min * Attr(ofl, "exp") : 0u;
            res.item_cnt_cost = items != null ? (int)Attr(items, "cnt") : 0;
            res.item_cnt_other_cost = yb != null ? (int)Attr(yb, "cnt") : 0;
            res.yb_cost = yb != null ? min * Attr(yb, "pt_yb") : 0u;
            m_State.SendTo(r.cid, res);
        }

        // tp 1 free, 2 for the items of its row, 3 for yuanbao (pt_yb a minute): the exp the page showed, times the row's mul, and the offline time is used up
        void get_olawd(ServerState.Role r, Dictionary<string, object> d)
        {
            uint tp = U(d, "tp");
            XmlElement ofl = OflExp(0);
            XmlElement way = tp == 1 ? null : OflExp(tp);
            uint min = (r.oflTm + 59) / 60;
            if (r.oflTm == 0 || ofl == null || (tp != 1 && way == null))
            {
                return;
            }
            uint cost = tp == 3 ? min * Attr(way, "pt_yb") : 0u;
            uint need = way != null ? Attr(way, "cnt") : 0u;
            if (r.yb < cost || (need > 0 && ItemCount(r, Attr(way, "pt_tpid")) < need))
            {
                return;
            }
            if (need > 0)
            {
                PayItem(r, Attr(way, "pt_tpid"), need, false);
            }
            PayYb(r, cost);
            r.oflTm = 0;
            GiveExp(r, (long)min * Attr(ofl, "exp") * (way != null ? Attr(way, "mul") : 1u));
            get_ol_tm(r);
        }

        // ---- give-back of the daily activities' exp (config/general.cxml <undo_exp>) ----

        // the days of the give-back (the <undo_exp> days before today) on which the character was not in the game
        uint MissedDays(ServerState.Role r, XmlElement undo)
        {
            uint today = ServerState.Now / 86400;
            uint missed = 0;
            for (uint day = today - Attr(undo, "days"); day < today; day++)
            {
                missed += r.inDays.Contains(day) ? 0u : 1u;
            }
            return missed;
        }

        // tp 0: the rows that can be taken back (each <exp_tp> by its place, times the missed days), not yet taken today;
        // tp 1: take one (cost_tp 1 free, 2 for yuanbao; exp_tp the row) or all (cost_tp 3 free, 4 for yuanbao): free gives free_per percent, yuanbao yb_per percent for yb_cost a day
        void get_undo_exp(ServerState.Role r, Dictionary<string, object> d)
        {
            XmlElement undo = General("undo_exp").FirstOrDefault();
            uint today = ServerState.Now / 86400;
            if (r.undoDay != today)
            {
                r.undoDay = today;
                r.undoGot.Clear();
            }
            msg_data_lst lst = new msg_data_lst { can_get_lst = new List<msg_can_get_lst>() };
            uint missed = undo != null ? MissedDays(r, undo) : 0u;
            List<XmlElement> rows = undo != null ? undo.GetElementsByTagName("exp_tp").OfType<XmlElement>().ToList() : new List<XmlElement>();
            if (U(d, "tp") == 1 && missed > 0)
            {
                uint cost_tp = U(d, "cost_tp");
                bool yb = cost_tp == 2 || cost_tp == 4;
                List<int> take = new List<int>();
                for (int i = 0; i < rows.Count; i++)
                {
                    if (!r.undoGot.Contains((uint)i) && (cost_tp > 2 || i == U(d, "exp_tp")))
                    {
                        take.Add(i);
                    }
                }
                uint cost = yb ? (uint)take.Sum(i => Attr(rows[i], "yb_cost")) * missed : 0u;
                if (take.Count > 0 && PayYb(r, cost))
                {
                    uint per = Attr(undo, yb ? "yb_per" : "free_per");
                    long exp = 0;
                    uint gold = 0;
                    foreach (int i in take)
                    {
                        r.undoGot.Add((uint)i);
                        foreach (XmlElement lvl in rows[i].GetElementsByTagName("level"))
                        {
                            if (Attr(lvl, "min") <= r.info.lvl && r.info.lvl <= Attr(lvl, "max"))
                            {
                                exp += (long)Attr(lvl, "exp") * missed * per / 100;
                                gold += Attr(lvl, "gld") * missed * per / 100;
                            }
                        }
                    }
                    r.gold += (int)gold;
                    SendChange(r, new ItemChange());
                    GiveExp(r, exp);
                }
            }
            for (int i = 0; i < rows.Count && missed > 0; i++)
            {
                if (!r.undoGot.Contains((uint)i))
                {
                    lst.can_get_lst.Add(new msg_can_get_lst { tp = (uint)i, cnt = missed });
                }
            }
            m_State.SendTo(r.cid, new GetUndoExpRes { data_lst = lst });
        }

        // ---- daily missions ----

        void get_dmis(ServerState.Role r, uint prize)
        {
            s2c_dmis_res res = new DmisRes { id = prize, acp_ids = new List<uint>(), prog = new List<prog>(), fin_ids = new List<uint>(r.dmisFin), got_awd = new List<uint>(r.dmisGot) };
            foreach (XmlElement e in m_Dmis)
            {
                if (!r.dmisFin.Contains(Attr(e, "id")))
                {
                    res.acp_ids.Add(Attr(e, "id"));
                    // the repeat missions handed in today towards it
                    res.prog.Add(new prog { id = Attr(e, "id"), cnt = r.rmisFin });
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
            foreach (XmlElement e in m_Dmis)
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
            XmlElement fb = General("feed_back").FirstOrDefault();
            if (fb == null)
            {
                return null;
            }
            foreach (XmlElement e in fb.GetElementsByTagName("ques"))
            {
                curr.ques.Add(new msg_ques { id = Attr(e, "id") });
            }
            foreach (XmlElement e in fb.GetElementsByTagName("itm"))
            {
                curr.ques_itm.Add(new msg_itm { id = Attr(e, "id"), cnt = Attr(e, "cnt") });
            }
            return curr;
        }

        // every question answered: the award goes into the bag once; the answers say which were right
        void feed_back(ServerState.Role r, Dictionary<string, object> d)
        {
            object v;
            IList<object> ques = d != null && d.TryGetValue("ques", out v) ? v as IList<object> : null;
            curr_feed_back curr = FeedBack(r);
            if (curr == null || r.fbGot || ques == null || ques.Count < curr.ques.Count)
            {
                return;
            }
            // each answer: 1 when the choice sent is the question's right one (<ques right>), else 0
            XmlElement fb = General("feed_back")[0];
            List<uint> answers = new List<uint>();
            foreach (object o in ques)
            {
                Dictionary<string, object> q = new Dictionary<string, object>((IDictionary<string, object>)o);
                if (U(q, "choice") == 0)
                {
                    return;
                }
                XmlElement conf = fb.GetElementsByTagName("ques").OfType<XmlElement>().FirstOrDefault(e => Attr(e, "id") == U(q, "id"));
                answers.Add(conf != null && Attr(conf, "right") == U(q, "choice") ? 1u : 0u);
            }
            r.fbGot = true;
            foreach (msg_itm i in curr.ques_itm)
            {
                AddItem(r, i.id, i.cnt);
            }
            curr.isgot = true;
            m_State.SendTo(r.cid, new FeedBackRes { curr = curr, answers = answers, award_flag = 1 });
        }

        // ---- vip and recharge ----

        void SendVip(ServerState.Role r)
        {
            bool on = r.vip > 0 && r.vipExpire > ServerState.Now;
            m_State.SendTo(r.cid, new GetVipRes { info = new vip_info { vip = on ? r.vip : 0u, expire = on ? r.vipExpire : 0u, fbvip_awd = new List<fbvip_awd>() } });
        }

        // ---- cards (config/general.cxml <card>: its award, the yuanbao to spend for a card of the spending radio, the activation codes of it) ----

        List<XmlElement> Cards()
        {
            return General("card");
        }

        // the cards of config, the ones the character has taken, the codes it has used of each, what it paid in (nothing in the stand-in) and spent
        void get_cards(ServerState.Role r)
        {
            GetCardsRes res = new GetCardsRes { tpawds = new List<msg_tpawds>(), fetched = new List<uint>(r.cardsGot), cards = new List<msg_card_ids>(), tcyb = r.tcyb, tcyb_xf = r.ybUsed, fstcharge = r.fstChargeGot };
            foreach (XmlElement e in Cards())
            {
                msg_tpawds a = new msg_tpawds { tp = Attr(e, "tp"), functp = Attr(e, "functp"), lvl = Attr(e, "lvl"), itm = new List<msg_itm>() };
                foreach (XmlElement itm in e.GetElementsByTagName("itm"))
                {
                    a.itm.Add(new msg_itm { id = Attr(itm, "id"), cnt = Attr(itm, "cnt") });
                }
                res.tpawds.Add(a);
                List<uint> ids = e.GetElementsByTagName("code").OfType<XmlElement>().Where(c => r.codesUsed.Contains(c.GetAttribute("code"))).Select(c => Attr(c, "id")).ToList();
                if (ids.Count > 0)
                {
                    res.cards.Add(new msg_card_ids { tp = a.tp, ids = ids });
                }
            }
            m_State.SendTo(r.cid, res);
        }

        // tp 0: the first-recharge gift, only for a character that has paid in;
        // another tp: the card's award once, when the character has the card's level and has spent its yuanbao (funcpar); a card with codes comes only by a code
        void fetch_card_awd(ServerState.Role r, Dictionary<string, object> d)
        {
            uint tp = U(d, "tp");
            bool ok = tp == 0 && r.tcyb > 0 && !r.fstChargeGot;
            if (ok)
            {
                r.fstChargeGot = true;
            }
            XmlElement card = tp != 0 ? Cards().Find(e => Attr(e, "tp") == tp) : null;
            if (card != null && card.GetElementsByTagName("code").Count == 0 && !r.cardsGot.Contains(tp) && r.info.lvl >= Attr(card, "lvl") && r.ybUsed >= Attr(card, "funcpar"))
            {
                ok = true;
                r.cardsGot.Add(tp);
                foreach (XmlElement itm in card.GetElementsByTagName("itm"))
                {
                    AddItem(r, Attr(itm, "id"), Attr(itm, "cnt"));
                }
            }
            m_State.SendTo(r.cid, new FetchCardAwdRes { res = ok ? 1 : 0, tp = tp, ids = new List<uint>() });
        }

        // an activation code of a card gives the card's award, once: a used code is refused with -1201, an unknown one with -1202 (SystemErrorCodeAsset)
        void fetch_itm_card(ServerState.Role r, Dictionary<string, object> d)
        {
            string code = S(d, "code");
            XmlElement card = Cards().Find(e => e.GetElementsByTagName("code").OfType<XmlElement>().Any(c => c.GetAttribute("code") == code));
            int res = card == null ? -1202 : m_State.UsedCodes.Contains(code) ? -1201 : 1;
            uint tp = card != null ? Attr(card, "tp") : 0u;
            if (res == 1)
            {
                m_State.UsedCodes.Add(code);
                r.codesUsed.Add(code);
                foreach (XmlElement itm in card.GetElementsByTagName("itm"))
                {
                    AddItem(r, Attr(itm, "id"), Attr(itm, "cnt"));
                }
            }
            List<uint> ids = card != null ? card.GetElementsByTagName("code").OfType<XmlElement>().Where(c => r.codesUsed.Contains(c.GetAttribute("code"))).Select(c => Attr(c, "id")).ToList() : new List<uint>();
            m_State.SendTo(r.cid, new ItemCardRes { res = res, tp = tp, ids = ids });
        }

        // ---- running activities (config/general.cxml <ract>) ----

        // an award of an activity can be taken once the character has been in the game tid days (an award with oltm: once it has been online oltm seconds since it came in)
        awdacts Ract(ServerState.Role r, XmlElement act)
        {
            uint days = (ServerState.Now - r.info.crtm) / 86400 + 1;
            uint online = ServerState.Now - r.olStart;
            awdacts a = new awdacts { actid = Attr(act, "id"), awds = new List<first_mode>() };
            List<uint> got;
            r.ractGot.TryGetValue(a.actid, out got);
            foreach (XmlElement e in act.GetElementsByTagName("awd"))
            {
                first_mode m = new first_mode { tid = Attr(e, "tid"), awdid = Attr(e, "id") };
                m.selfgot = got != null && got.Contains(m.awdid);
                m.canGet = !m.selfgot && (e.HasAttribute("oltm") ? online >= Attr(e, "oltm") : days >= m.tid);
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
            s2c_get_ract_res res = new GetRactRes { firstracttm = r.info.crtm, awdacts = new List<awdacts>(), shopbuy = new List<msg_ract_shop>(), rankacts = new List<third_mode>(), ybracts = new List<ybract>() };
            foreach (XmlElement act in General("ract"))
            {
                if (U(d, "tp") == 0 || Attr(act, "id") == U(d, "actid"))
                {
                    res.awdacts.Add(Ract(r, act));
                }
            }
            foreach (XmlElement act in General("act"))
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
            m_State.SendTo(r.cid, res);
        }

        // tp 1: take an award of an activity (by the activity and award id, or by the award id alone as optm); the activity's state follows
        void get_ract_awd(ServerState.Role r, Dictionary<string, object> d)
        {
            if (U(d, "tp") != 1)
            {
                return;
            }
            foreach (XmlElement act in General("ract"))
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
                        m_State.SendTo(r.cid, new GetRactRes { firstracttm = r.info.crtm, awdacts = new List<awdacts> { Ract(r, act) }, shopbuy = new List<msg_ract_shop>() });
                        return;
                    }
                }
            }
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class GetOlTmRes : s2c_get_ol_tm_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(ofla_tm, 32);
                bita.write_uint(ol_add_exp, 32);
                bita.write_uint(bb_add_exp, 32);
                bita.write_uint(dan_add_exp, 32);
                bita.write_int(item_cnt_cost, 16);
                bita.write_int(item_cnt_other_cost, 16);
                bita.write_uint(yb_cost, 32);
                bita.write_uint(awd == null ? 0u : (uint)awd.Count, 8);
                if (awd != null)
                    foreach (msg_itm e in awd)
                        Write(bita, e);
                return Rpc(this, 44, bita);
            }
        }

        class DmisRes : s2c_dmis_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(id, 16);
                bita.write_uint(cnt, 16);
                bita.write_uint(acp_ids == null ? 0u : (uint)acp_ids.Count, 8);
                if (acp_ids != null)
                    foreach (uint e in acp_ids)
                        bita.write_uint(e, 16);
                bita.write_uint(prog == null ? 0u : (uint)prog.Count, 8);
                if (prog != null)
                    foreach (LuaInterface.prog e in prog)
                        Write(bita, e);
                bita.write_uint(fin_ids == null ? 0u : (uint)fin_ids.Count, 8);
                if (fin_ids != null)
                    foreach (uint e in fin_ids)
                        bita.write_uint(e, 16);
                bita.write_uint(got_awd == null ? 0u : (uint)got_awd.Count, 8);
                if (got_awd != null)
                    foreach (uint e in got_awd)
                        bita.write_uint(e, 16);
                return Rpc(this, 109, bita);
            }
        }

        class GetVipRes : s2c_get_vip_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(info != null);
                if (info != null)
                    Write(bita, info);
                return Rpc(this, 46, bita);
            }
        }

        class GetRactRes : s2c_get_ract_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(firstracttm, 32);
                bita.write_uint(awdacts == null ? 0u : (uint)awdacts.Count, 6);
                if (awdacts != null)
                    foreach (awdacts e in awdacts)
                        Write(bita, e);
                bita.write_uint(shopbuy == null ? 0u : (uint)shopbuy.Count, 6);
                if (shopbuy != null)
                    foreach (msg_ract_shop e in shopbuy)
                        Write(bita, e);
                bita.write_uint(rankacts == null ? 0u : (uint)rankacts.Count, 6);
                if (rankacts != null)
                    foreach (third_mode e in rankacts)
                    {
                        bita.write_uint(e.ractid, 32);
                        bita.write_uint(e.self_idx, 16);
                        bita.write_uint(e.rnkv, 32);
                        bita.write_uint(e.total_cnt, 16);
                    }
                bita.write_uint(ybracts == null ? 0u : (uint)ybracts.Count, 6);
                if (ybracts != null)
                    foreach (ybract e in ybracts)
                    {
                        bita.write_uint(e.ractid, 32);
                        bita.write_uint(e.self_idx, 16);
                        bita.write_uint(e.rnkv, 32);
                    }
                return Rpc(this, 45, bita);
            }
        }

        class ItmMergeRes : s2c_itm_merge_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_int(res, 16);
                if (res == 1)
                {
                    bita.write_uint(recipe, 32);
                }
                return Rpc(this, 103, bita);
            }
        }

        class FeedBackRes : s2c_feed_back_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(curr != null);
                if (curr != null)
                    Write(bita, curr);
                bita.write_uint(answers == null ? 0u : (uint)answers.Count, 6);
                if (answers != null)
                    foreach (uint e in answers)
                        bita.write_uint(e, 1);
                bita.write_uint(awards == null ? 0u : (uint)awards.Count, 6);
                if (awards != null)
                    foreach (uint e in awards)
                        bita.write_uint(e, 16);
                bita.write_uint(award_flag, 1);
                bita.write_uint(endtm, 32);
                return Rpc(this, 165, bita);
            }
        }

        class FetchCardAwdRes : s2c_fetch_card_awd_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                return Rpc(this, 98, CardBits(this));
            }
        }

        // an activation code's answer, written as the card award's
        class ItemCardRes : s2c_item_card_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                return Rpc(this, 23, CardBits(this));
            }
        }

        static BitsArray CardBits(s2c_fetch_card_awd_res m)
        {
            BitsArray bita = new BitsArray();
            bita.write_int(m.res, 16);
            bita.write_uint(m.tp, 16);
            bita.write_uint(m.ids == null ? 0u : (uint)m.ids.Count, 8);
            if (m.ids != null)
                foreach (uint e in m.ids)
                    bita.write_uint(e, 16);
            return bita;
        }

        class GetUndoExpRes : s2c_get_undo_exp_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(data_lst != null);
                if (data_lst != null)
                    Write(bita, data_lst);
                return Rpc(this, 47, bita);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, msg_itm e)
        {
            bita.write_uint(e.id, 16);
            bita.write_uint(e.cnt, 16);
        }

        static void Write(BitsArray bita, prog e)
        {
            bita.write_uint(e.id, 16);
            bita.write_uint(e.cnt, 16);
        }

        static void Write(BitsArray bita, vip_info e)
        {
            bita.write_uint(e.vip, 8);
            bita.write_uint(e.expire, 32);
            bita.write_uint(e.fbvip_awd == null ? 0u : (uint)e.fbvip_awd.Count, 8);
            if (e.fbvip_awd != null)
                foreach (fbvip_awd a in e.fbvip_awd)
                {
                    bita.write_uint(a.lvl, 8);
                    bita.write_uint(a.get_state, 8);
                }
        }

        static void Write(BitsArray bita, awdacts e)
        {
            bita.write_uint(e.actid, 32);
            bita.write_uint(e.awds == null ? 0u : (uint)e.awds.Count, 5);
            if (e.awds != null)
                foreach (first_mode a in e.awds)
                {
                    bita.write_uint(a.tid, 8);
                    bita.write_uint(a.awdid, 32);
                    bita.write_bool(a.selfgot);
                    bita.write_bool(a.canGet);
                    bita.write_uint(a.left_cnt, 16);
                    bita.write_uint(a.mon_cnt, 16);
                }
        }

        static void Write(BitsArray bita, msg_ract_shop e)
        {
            bita.write_uint(e.actid, 32);
            bita.write_uint(e.idx == null ? 0u : (uint)e.idx.Count, 4);
            if (e.idx != null)
                foreach (uint i in e.idx)
                    bita.write_uint(i, 4);
        }

        static void Write(BitsArray bita, curr_feed_back e)
        {
            bita.write_bool(e.isgot);
            bita.write_uint(e.ques == null ? 0u : (uint)e.ques.Count, 8);
            if (e.ques != null)
                foreach (msg_ques q in e.ques)
                {
                    bita.write_uint(q.id, 16);
                    bita.write_uint(q.choice, 8);
                }
            bita.write_uint(e.ques_itm == null ? 0u : (uint)e.ques_itm.Count, 8);
            if (e.ques_itm != null)
                foreach (msg_itm i in e.ques_itm)
                    Write(bita, i);
        }

        static void Write(BitsArray bita, msg_data_lst e)
        {
            bita.write_uint(e.can_get_lst == null ? 0u : (uint)e.can_get_lst.Count, 8);
            if (e.can_get_lst != null)
                foreach (msg_can_get_lst c in e.can_get_lst)
                {
                    bita.write_uint(c.tp, 8);
                    bita.write_uint(c.cnt, 16);
                }
        }
    }
}
