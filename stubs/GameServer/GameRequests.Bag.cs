// Stand-in for the game's TCP game server: the bag, worn equipment, money, warehouse and achievement requests, answered from the character's state.
using System;
using System.Collections.Generic;
using System.Xml;
using Cross;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        // item template id -> its <conf> (config/items.cxml)
        Dictionary<uint, XmlElement> m_ItemConf;

        // s2c_item_change written the way the client reads it: the item lists, the money, where the items are (tp 1: warehouse)
        class ItemChange : s2c_item_change
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                Idx(b, pkgitmidx);
                Idx(b, repoitmidx);
                b.write_bool(false);
                b.write_bool(true);
                b.write_int(gold, 32);
                b.write_bool(true);
                b.write_int(yb, 32);
                b.write_bool(false);
                b.write_bool(false);
                b.write_bool(true);
                b.write_int(bndyb, 32);
                b.write_bool(false);
                b.write_bool(false);
                b.write_bool(false);
                b.write_bool(tp != 0);
                if (tp != 0)
                {
                    b.write_uint(tp, 2);
                }
                b.write_bool(false);
                b.write_bool(false);
                b.write_bool(add != null);
                if (add != null)
                {
                    b.write_uint((uint)add.Count, 10);
                    foreach (EquipInfo e in add)
                    {
                        b.write_uint(e.id, 32);
                        b.write_uint(e.tpid, 16);
                        b.write_bool(e.bnd);
                        b.write_bool(true);
                        b.write_uint(e.cnt, 10);
                        for (int i = 0; i < 8; i++)
                        {
                            b.write_bool(false);
                        }
                    }
                }
                b.write_bool(modcnts != null);
                if (modcnts != null)
                {
                    b.write_uint((uint)modcnts.Count, 10);
                    foreach (modcnts m in modcnts)
                    {
                        b.write_uint(m.id, 32);
                        b.write_uint(m.cnt, 16);
                    }
                }
                b.write_bool(false);
                b.write_bool(rmvids != null);
                if (rmvids != null)
                {
                    b.write_uint((uint)rmvids.Count, 10);
                    foreach (uint id in rmvids)
                    {
                        b.write_uint(id, 32);
                    }
                }
                b.write_bool(false);
                return Rpc(this, (byte)(t_msg_type % 1000), b);
            }

            static void Idx(BitsArray b, List<itmidx> idx)
            {
                b.write_bool(idx != null);
                if (idx == null)
                {
                    return;
                }
                b.write_uint((uint)idx.Count, 10);
                foreach (itmidx i in idx)
                {
                    b.write_int(i.itemid, 32);
                    b.write_int(i.itemidx, 10);
                }
            }
        }

        // s2c_change_eqp_res as the client reads it
        class ChangeEqpRes : s2c_change_eqp_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_int(res, 16);
                b.write_uint(id, 32);
                return Rpc(this, 69, b);
            }
        }

        // s2c_equip_change as the client reads it: the ids put on, the ids taken off
        class EquipChange : s2c_equip_change
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint((uint)eqpids.Count, 5);
                foreach (uint id in eqpids)
                {
                    b.write_uint(id, 32);
                }
                b.write_uint((uint)rmvids.Count, 5);
                foreach (uint id in rmvids)
                {
                    b.write_uint(id, 32);
                }
                return Rpc(this, 16, b);
            }
        }

        // s2c_get_ply_auc_list_res written the way the client reads it: each sale's id, item, count and price
        class GetPlyAucListRes : s2c_get_ply_auc_list_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint((uint)itms.Count, 10);
                foreach (auc_itm a in itms)
                {
                    b.write_uint(a.id, 32);
                    b.write_uint(a.tpid, 16);
                    b.write_uint(a.cnt, 10);
                    b.write_uint(a.yb, 32);
                }
                return Rpc(this, (byte)(t_msg_type % 1000), b);
            }
        }

        // s2c_buy_auc_itm_res written the way the client reads it
        class BuyAucItmRes : s2c_buy_auc_itm_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_int(res, 16);
                b.write_uint(id, 32);
                return Rpc(this, (byte)(t_msg_type % 1000), b);
            }
        }

        // s2c_buy_item_res written the way the client reads it
        class BuyItemRes : s2c_buy_item_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_int(res, 16);
                return Rpc(this, (byte)(t_msg_type % 1000), b);
            }
        }

        partial void HandleBag(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            switch (id)
            {
                case c2s_sell_item.t_msg_type: SellItem(r, U(d, "id")); handled = true; break;
                case c2s_sort_pkg.t_msg_type: SortPkg(r, U(d, "tp")); handled = true; break;
                case c2s_use_item.t_msg_type: UseItem(r, U(d, "id"), U(d, "cnt")); handled = true; break;
                case c2s_repo_get_items.t_msg_type: m_State.SendTo(r.cid, new RepoGetItemsRes { itm = new List<EquipInfo>(r.repo), maxi = r.repoMax }); handled = true; break;
                case c2s_trans_repo_itm.t_msg_type: TransRepo(r, U(d, "id"), U(d, "tp")); handled = true; break;
                case c2s_set_cur_archive.t_msg_type: SetCurArchive(r, U(d, "id"), B(d, "on")); handled = true; break;
                case c2s_change_eqp.t_msg_type: ChangeEqp(r, U(d, "id")); handled = true; break;
                case c2s_get_ply_auc_list.t_msg_type: m_State.SendTo(r.cid, new GetPlyAucListRes { itms = new List<auc_itm>(Aucs()) }); handled = true; break;
                case c2s_buy_auc_itm.t_msg_type: BuyAucItm(r, U(d, "id")); handled = true; break;
            }
        }

        // A new character gets the items, money and achievements of config/general.cxml <newrole>; then it learns its money and achievements.
        partial void EnterBag(ServerState.Role r)
        {
            if (!r.started)
            {
                r.started = true;
                foreach (XmlElement e in General("newrole"))
                {
                    r.gold += (int)Attr(e, "gold");
                    r.yb += (int)Attr(e, "yb");
                    r.bndyb += (int)Attr(e, "bndyb");
                    foreach (XmlElement i in e.GetElementsByTagName("itm"))
                    {
                        r.bag.Add(new EquipInfo { id = m_State.NewId(), tpid = Attr(i, "id"), cnt = Attr(i, "cnt") });
                    }
                }
                foreach (XmlElement e in General("achive"))
                {
                    if (e["auto_get"] != null)
                    {
                        r.achives.Add(new msg_achives { id = Attr(e, "id") });
                    }
                }
            }
            SendChange(r, new ItemChange());
            m_State.SendTo(r.cid, new GetArchivesRes { achives = new List<msg_achives>(r.achives), acts = new List<uint>(r.acts) });
        }

        // The <conf> of an item template, null when there is none.
        XmlElement ItemConf(uint tpid)
        {
            if (m_ItemConf == null)
            {
                m_ItemConf = new Dictionary<uint, XmlElement>();
                XmlDocument items = Config("items");
                if (items != null)
                {
                    foreach (XmlElement e in items.DocumentElement.GetElementsByTagName("item"))
                    {
                        m_ItemConf[Attr(e, "id")] = e["conf"];
                    }
                }
            }
            XmlElement conf;
            return m_ItemConf.TryGetValue(tpid, out conf) ? conf : null;
        }

        // The change goes to the character with its money as it is now.
        void SendChange(ServerState.Role r, ItemChange c)
        {
            c.gold = r.gold;
            c.yb = r.yb;
            c.bndyb = r.bndyb;
            m_State.SendTo(r.cid, c);
        }

        // Items into the bag: a stack grows when the bag holds one of a template that is not worn (no pos); a worn kind comes a piece an entry; the client is told.
        public void AddItem(ServerState.Role r, uint tpid, uint cnt)
        {
            XmlElement conf = ItemConf(tpid);
            bool worn = conf != null && conf.HasAttribute("pos");
            EquipInfo held = !worn ? r.bag.Find(i => i.tpid == tpid) : null;
            ItemChange c = new ItemChange();
            if (held != null)
            {
                held.cnt += cnt;
                c.modcnts = new List<modcnts> { new modcnts { id = held.id, cnt = held.cnt } };
            }
            else
            {
                c.add = new List<EquipInfo>();
                for (uint n = 0; n < (worn ? cnt : 1); n++)
                {
                    EquipInfo e = new EquipInfo { id = m_State.NewId(), tpid = tpid, cnt = worn ? 1 : cnt };
                    r.bag.Add(e);
                    c.add.Add(e);
                }
            }
            SendChange(r, c);
        }

        // The item leaves the bag for its sell price (conf sellprice) per piece.
        void SellItem(ServerState.Role r, uint id)
        {
            EquipInfo held = r.bag.Find(i => i.id == id);
            if (held == null)
            {
                return;
            }
            XmlElement conf = ItemConf(held.tpid);
            r.gold += (int)(conf != null ? Attr(conf, "sellprice") : 0u) * (int)Math.Max(held.cnt, 1u);
            r.bag.Remove(held);
            SendChange(r, new ItemChange { rmvids = new List<uint> { id } });
        }

        // tp 0 the bag, 2 the warehouse: ordered by template, then by id; the client gets the new places.
        void SortPkg(ServerState.Role r, uint tp)
        {
            List<EquipInfo> pkg = tp == 2 ? r.repo : r.bag;
            pkg.Sort((a, b) => a.tpid != b.tpid ? a.tpid.CompareTo(b.tpid) : a.id.CompareTo(b.id));
            List<itmidx> idx = new List<itmidx>();
            for (int i = 0; i < pkg.Count; i++)
            {
                idx.Add(new itmidx { itemid = (int)pkg[i].id, itemidx = i });
            }
            ItemChange c = new ItemChange();
            if (tp == 2)
            {
                c.repoitmidx = idx;
            }
            else
            {
                c.pkgitmidx = idx;
            }
            SendChange(r, c);
        }

        // Uses cnt of a held item that is not worn (no pos): its <modatt> gold/yb/bndyb go to the money, vip makes the character vip for vip_tm, the count goes down.
        void UseItem(ServerState.Role r, uint id, uint cnt)
        {
            EquipInfo held = r.bag.Find(i => i.id == id);
            XmlElement conf = held != null ? ItemConf(held.tpid) : null;
            cnt = Math.Max(cnt, 1u);
            if (conf == null || conf.HasAttribute("pos") || held.cnt < cnt)
            {
                return;
            }
            XmlElement mod = conf["modatt"];
            if (mod != null)
            {
                r.gold += (int)(Attr(mod, "gold") * cnt);
                r.yb += (int)(Attr(mod, "yb") * cnt);
                r.bndyb += (int)(Attr(mod, "bndyb") * cnt);
                if (Attr(mod, "prepo") != 0)
                {
                    // the remote warehouse opens from the bag from now on
                    r.prepo = true;
                    SendPlyInfo(r);
                }
                if (Attr(mod, "vip") != 0)
                {
                    // vip of that level for the item's time (vip_tm seconds each), from now or from the end of the vip held
                    r.vip = Math.Max(r.vip, Attr(mod, "vip"));
                    r.vipExpire = Math.Max(r.vipExpire, ServerState.Now) + Attr(mod, "vip_tm") * cnt;
                    SendVip(r);
                }
            }
            held.cnt -= cnt;
            ItemChange c = new ItemChange();
            if (held.cnt == 0)
            {
                r.bag.Remove(held);
                c.rmvids = new List<uint> { id };
            }
            else
            {
                c.modcnts = new List<modcnts> { new modcnts { id = id, cnt = held.cnt } };
            }
            SendChange(r, c);
        }

        // tp 1: from the bag into the warehouse, 0: back into the bag; res 1, or the error code (SystemErrorCodeAsset) when the item is not there or there is no room.
        void TransRepo(ServerState.Role r, uint id, uint tp)
        {
            List<EquipInfo> from = tp == 1 ? r.bag : r.repo;
            List<EquipInfo> to = tp == 1 ? r.repo : r.bag;
            int room = tp == 1 ? (int)r.repoMax : m_Settings.BagSize;
            EquipInfo held = from.Find(i => i.id == id);
            int res = held == null ? -1 : to.Count >= room ? (tp == 1 ? -1101 : -1102) : 1;
            if (res == 1)
            {
                from.Remove(held);
                to.Add(held);
            }
            m_State.SendTo(r.cid, new TransRepoItmRes { res = res, id = id, tp = tp });
        }

        // Wears a bag item that has a body place (conf pos); what was worn on that place goes back into the bag. res 1, or -1 when the bag holds no such item.
        void ChangeEqp(ServerState.Role r, uint id)
        {
            EquipInfo held = r.bag.Find(i => i.id == id);
            XmlElement conf = held != null ? ItemConf(held.tpid) : null;
            if (conf == null || !conf.HasAttribute("pos"))
            {
                m_State.SendTo(r.cid, new ChangeEqpRes { res = -1, id = id });
                return;
            }
            EquipChange c = new EquipChange { eqpids = new List<uint> { id }, rmvids = new List<uint>() };
            EquipInfo worn = r.eqp.Find(e => ItemConf(e.tpid).GetAttribute("pos") == conf.GetAttribute("pos"));
            if (worn != null)
            {
                r.eqp.Remove(worn);
                r.bag.Add(worn);
                c.rmvids.Add(worn.id);
            }
            r.bag.Remove(held);
            r.eqp.Add(held);
            m_State.SendTo(r.cid, new ChangeEqpRes { res = 1, id = id });
            m_State.SendTo(r.cid, c);
        }

        // What the player shop sells: the rows of config/general.cxml <auc>, read once; a sold one leaves the list.
        List<auc_itm> Aucs()
        {
            if (m_State.Aucs == null)
            {
                m_State.Aucs = new List<auc_itm>();
                foreach (XmlElement e in General("auc"))
                {
                    m_State.Aucs.Add(new auc_itm { id = Attr(e, "id"), tpid = Attr(e, "tpid"), cnt = Attr(e, "cnt"), yb = Attr(e, "yb") });
                }
            }
            return m_State.Aucs;
        }

        // Buys a sale of the player shop for its price in yuanbao: res 1, or the error code (SystemErrorCodeAsset) when it is sold or the character can't pay.
        void BuyAucItm(ServerState.Role r, uint id)
        {
            auc_itm auc = Aucs().Find(a => a.id == id);
            int res = auc == null ? -1105 : r.yb < auc.yb ? -1104 : 1;
            if (res == 1)
            {
                Aucs().Remove(auc);
                PayYb(r, auc.yb);
                AddItem(r, auc.tpid, auc.cnt);
            }
            m_State.SendTo(r.cid, new BuyAucItmRes { res = res, id = id });
        }

        // Wears (on) an achievement's title the character has reached, or takes it off.
        void SetCurArchive(ServerState.Role r, uint id, bool on)
        {
            if (on && (!r.achives.Exists(a => a.id == id) || r.acts.Contains(id)) || !on && !r.acts.Remove(id))
            {
                return;
            }
            if (on)
            {
                r.acts.Add(id);
            }
            m_State.SendTo(r.cid, new CurArchiveChange { cid = r.cid, id = id, on = on });
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class GetArchivesRes : s2c_get_archives_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(achives == null ? 0u : (uint)achives.Count, 8);
                if (achives != null)
                    foreach (Cross.msg_achives e in achives)
                        Write(bita, e);
                bita.write_uint(acts == null ? 0u : (uint)acts.Count, 8);
                if (acts != null)
                    foreach (uint e in acts)
                        bita.write_uint(e, 16);
                return Rpc(this, 35, bita);
            }
        }

        class CurArchiveChange : s2c_cur_archive_change
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_uint(id, 16);
                bita.write_bool(on);
                return Rpc(this, 34, bita);
            }
        }

        class TransRepoItmRes : s2c_trans_repo_itm_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_int(res, 16);
                bita.write_uint(id, 32);
                bita.write_uint(tp, 2);
                return Rpc(this, 33, bita);
            }
        }

        class RepoGetItemsRes : s2c_repo_get_items_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(itm == null ? 0u : (uint)itm.Count, 10);
                if (itm != null)
                    foreach (EquipInfo e in itm)
                        Write(bita, e);
                bita.write_uint(maxi, 8);
                return Rpc(this, 149, bita);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, msg_achives e)
        {
            bita.write_uint(e.id, 16);
            bita.write_uint(e.tm, 32);
        }
    }
}
