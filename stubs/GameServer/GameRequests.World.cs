// Stand-in for the game's TCP game server: the world requests: where the character stops (map links begin a map change, cross points make it jump or fly), the end of a map change, the line change; the missions' counts and the repeat missions.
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
        // mission id -> its element (config/mis.cxml)
        readonly Dictionary<uint, XmlElement> m_Mis = new Dictionary<uint, XmlElement>();
        // repeat mission id -> its element (config/mis.cxml <rmis>), award qualities by id (<appawd>), the daily activities (<dmis>)
        readonly Dictionary<uint, XmlElement> m_Rmis = new Dictionary<uint, XmlElement>();
        readonly Dictionary<uint, XmlElement> m_Appawd = new Dictionary<uint, XmlElement>();
        readonly List<XmlElement> m_Dmis = new List<XmlElement>();
        // map id -> its element (config/maps.cxml)
        Dictionary<uint, XmlElement> m_MapConfs;
        // the cross points (config/general.cxml crossCollision)
        List<XmlElement> m_Crosses;

        partial void HandleWorld(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            switch (id)
            {
                case c2s_stop.t_msg_type: stop(r, d); handled = true; break;
                case c2s_end_change_map.t_msg_type: end_change_map(r); handled = true; break;
                case c2s_change_line.t_msg_type: change_line(r, d); handled = true; break;
                case c2s_collect_area_itm.t_msg_type: collect_area_itm(r, d); handled = true; break;
                case c2s_rmis.t_msg_type: rmis(r, d); handled = true; break;
            }
        }

        // The character is in the world on the map and at the place its account holds.
        partial void EnterWorld(ServerState.Role r)
        {
            ServerState.Account a = m_State.OwnerOf(r.info.cid);
            uint[] place;
            if (a != null && a.places.TryGetValue(r.info.cid, out place))
            {
                r.mapid = place[0];
                r.x = place[1];
                r.y = place[2];
                r.line = 1;
            }
        }

        XmlElement MapConf(uint mapid)
        {
            if (m_MapConfs == null)
            {
                m_MapConfs = new Dictionary<uint, XmlElement>();
                m_Crosses = new List<XmlElement>();
                XmlDocument maps = Config("maps");
                if (maps != null)
                {
                    foreach (XmlElement e in maps.DocumentElement.GetElementsByTagName("map"))
                    {
                        m_MapConfs[Attr(e, "id")] = e;
                    }
                }
                m_Crosses.AddRange(General("crossCollision"));
            }
            XmlElement map;
            return m_MapConfs.TryGetValue(mapid, out map) ? map : null;
        }

        // Where the character stops: on a map link the change to the link's map begins; on a cross point it jumps (or flies) to the point's end.
        // A stop the client still sends from the old map after a change of map (within two grids of where the character left it) is not a place on the new map.
        void stop(ServerState.Role r, Dictionary<string, object> d)
        {
            c2s_stop msg = new Stop();
            msg.readbyte((BitsArray)d["bits"]);
            XmlElement map = MapConf(r.mapid);
            uint tile = map != null ? Attr(map, "tile_size") : 0u;
            if (r.left != null && tile != 0 && Math.Abs((int)(msg.x / tile) - (int)(r.left[0] / tile)) < 2 && Math.Abs((int)(msg.y / tile) - (int)(r.left[1] / tile)) < 2)
            {
                return;
            }
            r.left = null;
            r.x = msg.x;
            r.y = msg.y;
            ComeIntoSight(r, false);
            if (tile == 0 || r.changeTo != null)
            {
                return;
            }
            int gx = (int)(r.x / tile);
            int gy = (int)(r.y / tile);
            foreach (XmlElement link in map.GetElementsByTagName("link"))
            {
                if (Math.Abs((int)Attr(link, "x") - gx) < 2 && Math.Abs((int)Attr(link, "y") - gy) < 2)
                {
                    uint to = Attr(link, "goto_pos");
                    uint[] at = Arrival(to, r.mapid);
                    r.changeTo = new uint[] { to, at[0], at[1], 1 };
                    m_State.SendTo(r.cid, new BeginChangeMapRes());
                    return;
                }
            }
            foreach (XmlElement c in m_Crosses)
            {
                if (Attr(c, "map") == r.mapid && Math.Abs((int)Attr(c, "st_x") - gx) < 2 && Math.Abs((int)Attr(c, "st_y") - gy) < 2)
                {
                    cross to = new cross { cross_id = Attr(c, "id"), tm = Attr(c, "tm"), to_x = (int)Attr(c, "to_x"), to_y = (int)Attr(c, "to_y") };
                    r.x = (uint)to.to_x * tile;
                    r.y = (uint)to.to_y * tile;
                    m_State.SendTo(r.cid, new TrigEff { tp = 1, iid = r.cid, cross = to });
                    return;
                }
            }
        }

        // On the target map: three grids from its link back to the map the character comes from (else the map's middle), in centimetres.
        uint[] Arrival(uint mapid, uint from)
        {
            XmlElement map = MapConf(mapid);
            if (map == null)
            {
                return new uint[] { m_Settings.StartX, m_Settings.StartY };
            }
            uint tile = Attr(map, "tile_size");
            uint w = Attr(map, "width");
            foreach (XmlElement link in map.GetElementsByTagName("link"))
            {
                if (Attr(link, "goto_pos") == from)
                {
                    uint x = Attr(link, "x");
                    x = x < w / 2 ? x + 3 : x - 3;
                    return new uint[] { x * tile, Attr(link, "y") * tile };
                }
            }
            return new uint[] { w / 2 * tile, Attr(map, "height") / 2 * tile };
        }

        // The client has let go of the old map: the character is on the new map (or line).
        void end_change_map(ServerState.Role r)
        {
            uint[] to = r.changeTo;
            if (to == null)
            {
                return;
            }
            r.changeTo = null;
            r.left = to[0] != r.mapid ? new uint[] { r.x, r.y } : null;
            LeaveSight(r);
            if (to[0] == r.mapid && to[3] != r.line)
            {
                m_State.SendTo(r.cid, new LineChange { gpid = to[3] });
            }
            r.mapid = to[0];
            r.x = to[1];
            r.y = to[2];
            r.line = to[3];
            ServerState.Account a = m_State.OwnerOf(r.info.cid);
            if (a != null)
            {
                a.places[r.info.cid] = new uint[] { r.mapid, r.x, r.y };
            }
            m_State.SendTo(r.cid, new RetMapChange { mapid = r.mapid, iid = r.cid, x = r.x, y = r.y, gpid = r.line, dpitms = new List<s2c_item_droped>() });
            SpawnMonsters(r, r.mapid);
            ComeIntoSight(r, true);
        }

        // Line idx (from 0) of the map the character is on: the change to it begins, the character keeps its place.
        void change_line(ServerState.Role r, Dictionary<string, object> d)
        {
            uint idx = U(d, "idx");
            XmlElement map = MapConf(r.mapid);
            if (map == null || idx >= Attr(map, "lines") || idx + 1 == r.line || r.changeTo != null)
            {
                return;
            }
            r.changeTo = new uint[] { r.mapid, r.x, r.y, idx + 1 };
            m_State.SendTo(r.cid, new BeginChangeMapRes());
        }
    
        // One item from a collect area of the map the character is on: each accepted mission collecting there counts it.
        void collect_area_itm(ServerState.Role r, Dictionary<string, object> d)
        {
            uint area = U(d, "area_id");
            foreach (uint misid in r.accepted)
            {
                XmlElement conf = MisConf(misid);
                if (conf == null)
                {
                    continue;
                }
                XmlNodeList goals = conf.GetElementsByTagName("colmon");
                uint[] cnts;
                if (!r.colm.TryGetValue(misid, out cnts))
                {
                    cnts = new uint[goals.Count];
                    r.colm[misid] = cnts;
                }
                bool counted = false;
                for (int i = 0; i < goals.Count; i++)
                {
                    foreach (XmlElement c in ((XmlElement)goals[i]).GetElementsByTagName("collect"))
                    {
                        if (!counted && Attr(c, "mpid") == r.mapid && Attr(c, "areaid") == area && cnts[i] < Attr((XmlElement)goals[i], "cnt"))
                        {
                            cnts[i]++;
                            counted = true;
                        }
                    }
                }
                if (counted)
                {
                    s2c_mis_data_modify res = new MisDataModify { misid = misid, km = new List<msg_mis_prog>(), colm = new List<msg_mis_prog>() };
                    for (int i = 0; i < cnts.Length; i++)
                    {
                        res.colm.Add(new msg_mis_prog { id = (uint)i, cnt = cnts[i] });
                    }
                    m_State.SendTo(r.cid, res);
                }
            }
        }
    
        XmlElement MisConf(uint misid)
        {
            XmlElement conf;
            return m_Mis.TryGetValue(misid, out conf) ? conf : null;
        }

        // A monster the character killed: each accepted mission killing that kind counts it, up to its count.
        void KillMis(ServerState.Role r, uint monid)
        {
            foreach (uint misid in r.accepted)
            {
                XmlElement conf = MisConf(misid);
                XmlNodeList goals = conf != null ? conf.GetElementsByTagName("kilmon") : null;
                if (goals == null || goals.Count == 0)
                {
                    continue;
                }
                uint[] cnts;
                if (!r.km.TryGetValue(misid, out cnts))
                {
                    cnts = new uint[goals.Count];
                    r.km[misid] = cnts;
                }
                bool counted = false;
                s2c_mis_data_modify res = new MisDataModify { misid = misid, km = new List<msg_mis_prog>(), colm = new List<msg_mis_prog>() };
                for (int i = 0; i < goals.Count; i++)
                {
                    XmlElement g = (XmlElement)goals[i];
                    if (Attr(g, "monid") == monid && cnts[i] < Attr(g, "cnt"))
                    {
                        cnts[i]++;
                        counted = true;
                    }
                    res.km.Add(new msg_mis_prog { id = Attr(g, "monid"), cnt = cnts[i] });
                }
                if (counted)
                {
                    m_State.SendTo(r.cid, res);
                }
            }
        }

        // ---- repeat missions (config/mis.cxml <rmis>: tp, dalycnt rounds a day, appawd qualities, freecnt free refreshes) ----

        // The character's state of a repeat mission; a new one starts at quality 1 with its first mission (<mis rmis="id">).
        msg_rmis RmisOf(ServerState.Role r, uint id)
        {
            msg_rmis st;
            XmlElement conf;
            if (r.rmis.TryGetValue(id, out st) || !m_Rmis.TryGetValue(id, out conf))
            {
                return st;
            }
            st = new msg_rmis { id = id, qual = 1, freecnt = Attr(conf, "freecnt") };
            foreach (XmlElement m in m_Mis.Values)
            {
                if (st.misid == 0 && Attr(m, "rmis") == id)
                {
                    st.misid = Attr(m, "id");
                }
            }
            r.rmis[id] = st;
            return st;
        }

        void SendRmis(ServerState.Role r)
        {
            s2c_rmis_res res = new RmisRes { rmis = new List<msg_rmis>() };
            foreach (uint id in m_Rmis.Keys)
            {
                res.rmis.Add(RmisOf(r, id));
            }
            m_State.SendTo(r.cid, res);
        }

        // A repeat mission's mission can be accepted while it is the repeat mission's current one and today's rounds are not done.
        bool RmisCanAccept(ServerState.Role r, uint misid)
        {
            XmlElement conf = MisConf(misid);
            if (conf == null || !conf.HasAttribute("rmis"))
            {
                return true;
            }
            msg_rmis st = RmisOf(r, Attr(conf, "rmis"));
            return st != null && st.misid == misid && st.fincnt < Attr(m_Rmis[st.id], "dalycnt");
        }

        // The percent a repeat mission's quality adds to its awards (<appawd><qual_grp per> at the quality); 0 for other missions.
        uint RmisPer(ServerState.Role r, XmlElement conf)
        {
            msg_rmis st = conf.HasAttribute("rmis") ? RmisOf(r, Attr(conf, "rmis")) : null;
            XmlElement grp = st != null ? RmisQual(st, st.qual) : null;
            return grp != null ? Attr(grp, "per") : 0;
        }

        // the <qual_grp> of the repeat mission's <appawd> at that quality (by its place, as the client reads it); null past the last
        XmlElement RmisQual(msg_rmis st, uint qual)
        {
            XmlElement awd = AppawdOf(st);
            XmlNodeList grps = awd != null ? awd.GetElementsByTagName("qual_grp") : null;
            return grps != null && qual < grps.Count ? (XmlElement)grps[(int)qual] : null;
        }

        XmlElement AppawdOf(msg_rmis st)
        {
            XmlElement e;
            return m_Appawd.TryGetValue(Attr(m_Rmis[st.id], "appawd"), out e) ? e : null;
        }

        // A repeat mission handed in: a round done; the daily activities (<dmis><goal><rmis cnt>) that today's hand-ins reach are finished.
        void RmisDone(ServerState.Role r, XmlElement conf)
        {
            if (!conf.HasAttribute("rmis"))
            {
                return;
            }
            RmisOf(r, Attr(conf, "rmis")).fincnt++;
            r.rmisFin++;
            foreach (XmlElement e in m_Dmis)
            {
                foreach (XmlElement g in e.GetElementsByTagName("rmis"))
                {
                    if (r.rmisFin >= Attr(g, "cnt") && !r.dmisFin.Contains(Attr(e, "id")))
                    {
                        r.dmisFin.Add(Attr(e, "id"));
                    }
                }
            }
            SendRmis(r);
            get_dmis(r, 0);
        }

        // tp 1: accept the repeat mission's current mission; tp 2: raise its quality by one (up to qual), free while free refreshes are left,
        // else for the <appawd>'s rgld gold (tp 3 repeat missions) or rbndyb bound yb / ryb yb; not once its mission is accepted.
        void rmis(ServerState.Role r, Dictionary<string, object> d)
        {
            msg_rmis st = RmisOf(r, U(d, "rmis"));
            if (st == null)
            {
                return;
            }
            if (U(d, "tp") == RMissionData.TP_ACCEPT)
            {
                AcceptMis(r, st.misid);
                SendRmis(r);
                return;
            }
            XmlElement awd = AppawdOf(st);
            if (awd != null && !r.accepted.Contains(st.misid) && st.qual < U(d, "qual") && RmisQual(st, st.qual + 1) != null)
            {
                bool paid = true;
                if (st.freecnt > 0)
                {
                    st.freecnt--;
                }
                else if (Attr(m_Rmis[st.id], "tp") == 3)
                {
                    paid = r.gold >= Attr(awd, "rgld");
                    r.gold -= paid ? (int)Attr(awd, "rgld") : 0;
                }
                else if (r.bndyb >= Attr(awd, "rbndyb"))
                {
                    r.bndyb -= (int)Attr(awd, "rbndyb");
                }
                else
                {
                    paid = PayYb(r, Attr(awd, "ryb"));
                }
                if (paid)
                {
                    st.qual++;
                    SendChange(r, new ItemChange());
                }
            }
            SendRmis(r);
        }

        // c2s_stop read the way the client writes it
        class Stop : c2s_stop
        {
            public override Iclient_requst readbyte(BitsArray buff)
            {
                x = buff.read_uint(32u);
                y = buff.read_uint(32u);
                face = buff.read_uint(3u);
                tm = buff.read_uint(32u);
                return this;
            }
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class BeginChangeMapRes : s2c_begin_change_map_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                return Rpc(this, 57, bita);
            }
        }

        internal class RetMapChange : s2c_ret_map_change
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(mapid, 16);
                bita.write_uint(iid, 16);
                bita.write_uint(x, 16);
                bita.write_uint(y, 16);
                bita.write_uint(gpid, 16);
                bita.write_uint(dpitms == null ? 0u : (uint)dpitms.Count, 8);
                if (dpitms != null)
                {
                    foreach (s2c_item_droped d in dpitms)
                    {
                        bita.write_uint(d.dpid, 10);
                        bita.write_uint(d.left_tm, 32);
                        bita.write_uint(d.x, 8);
                        bita.write_uint(d.y, 8);
                        bita.write_bool(d.eqp != null);
                        if (d.eqp != null)
                        {
                            bita.write_uint(d.eqp.id, 16);
                            bita.write_bool(true);
                            bita.write_uint(d.eqp.flvl, 5);
                            bita.write_bool(true);
                            bita.write_uint(d.eqp.flag, 24);
                            bita.write_bool(true);
                            bita.write_uint(d.eqp.veriex_cnt, 3);
                            bita.write_bool(d.eqp.exatt_show);
                            bita.write_bool(d.eqp.add_att);
                        }
                        bita.write_bool(d.itm != null);
                        if (d.itm != null)
                        {
                            bita.write_uint(d.itm.id, 16);
                            bita.write_bool(true);
                            bita.write_uint(d.itm.cnt, 4);
                        }
                        bita.write_bool(true);
                        bita.write_uint(d.gold, 16);
                    }
                }
                return Rpc(this, 58, bita);
            }
        }

        class LineChange : s2c_line_change
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(gpid, 32);
                return Rpc(this, 4, bita);
            }
        }

        class MisDataModify : s2c_mis_data_modify
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(misid, 32);
                bita.write_uint(km == null ? 0u : (uint)km.Count, 4);
                if (km != null)
                    foreach (msg_mis_prog e in km)
                        Write(bita, e);
                bita.write_uint(colm == null ? 0u : (uint)colm.Count, 4);
                if (colm != null)
                    foreach (msg_mis_prog e in colm)
                        Write(bita, e);
                return Rpc(this, 113, bita);
            }
        }

        class TrigEff : s2c_trig_eff
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tp, 8);
                bita.write_uint(iid, 32);
                bita.write_uint(cross.cross_id, 32);
                bita.write_uint(cross.tm, 32);
                bita.write_uint((uint)cross.to_x, 32);
                bita.write_uint((uint)cross.to_y, 32);
                return Rpc(this, 7, bita);
            }
        }

        class RmisRes : s2c_rmis_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(rmis == null ? 0u : (uint)rmis.Count, 5);
                if (rmis != null)
                    foreach (msg_rmis e in rmis)
                        Write(bita, e);
                return Rpc(this, 108, bita);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, msg_mis_prog e)
        {
            bita.write_uint(e.id, 32);
            bita.write_uint(e.cnt, 16);
        }

        static void Write(BitsArray bita, msg_rmis e)
        {
            bita.write_uint(e.id, 16);
            bita.write_uint(e.misid, 32);
            bita.write_uint(e.qual, 4);
            bita.write_uint(e.fincnt, 8);
            bita.write_uint(e.freecnt, 8);
        }
    }
}
