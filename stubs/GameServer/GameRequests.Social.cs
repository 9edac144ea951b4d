// Stand-in for the game's TCP game server: the social part (team leader and settings, player info, the welcome mail, buddy lists on entering).
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        partial void HandleSocial(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled)
        {
            switch (id)
            {
                case c2s_change_team_leader.t_msg_type: change_team_leader(r, d); handled = true; break;
                case c2s_team_setting.t_msg_type: r.dirJoin = B(d, "dir_join"); handled = true; break;
                case c2s_cancel_invite_join_team.t_msg_type: cancel_invite_join_team(r, d); handled = true; break;
                case c2s_cancel_join_team_req.t_msg_type: cancel_join_team_req(r, d); handled = true; break;
                case c2s_query_ply_info.t_msg_type: query_ply_info(r, d); handled = true; break;
                case c2s_get_cid_by_name.t_msg_type: get_cid_by_name(r, d); handled = true; break;
                case c2s_room_operate.t_msg_type: room_operate(r, d); handled = true; break;
            }
        }

        // On entering: the buddy lists, and a new character's welcome mail.
        partial void EnterSocial(ServerState.Role r)
        {
            for (uint type = AddFriendType.PLAYER_TYPE_FRIEND; type <= AddFriendType.PLAYER_TYPE_BADFRIEND; type++)
            {
                get_buddy(r, new Dictionary<string, object> { { "type", type } });
            }
            m_State.Welcome(r);
        }

        // the team, as s2c_join_team_res reads it
        class JoinTeamRes : s2c_join_team_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(tid, 32);
                b.write_uint(leader, 32);
                b.write_uint(plys == null ? 0u : (uint)plys.Count, 8);
                if (plys != null)
                {
                    foreach (team_teammate e in plys)
                    {
                        Write(b, e);
                    }
                }
                return Rpc(this, 133, b);
            }
        }

        class ChangeTeamLeader : s2c_change_team_leader
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(cid, 32);
                return Rpc(this, 130, b);
            }
        }

        class GetUserCidRes : s2c_get_user_cid_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray b = new BitsArray();
                b.write_uint(cid, 32);
                b.write_str(name);
                return Rpc(this, 251, b);
            }
        }

        // The team as a new member sees it: id, leader, everyone in it.
        JoinTeamRes TeamInfo(ServerState.Team t)
        {
            JoinTeamRes info = new JoinTeamRes { tid = t.tid, leader = t.leader, plys = new List<team_teammate>() };
            foreach (uint cid in t.members)
            {
                ServerState.Role m = m_State.RoleOf(cid);
                if (m != null)
                {
                    info.plys.Add(new team_teammate { cid = m.cid, name = m.info.name, carr = m.info.carr, sex = m.info.sex, camp = m.info.camp, level = m.info.lvl, online = m_State.IsOnline(m.cid) });
                }
            }
            return info;
        }

        // The leader hands the team to another member; everyone learns the new leader.
        void change_team_leader(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Team t = TeamOf(r);
            uint cid = U(d, "cid");
            if (t == null || t.leader != r.cid || cid == r.cid || !t.members.Contains(cid))
            {
                return;
            }
            t.leader = cid;
            SendTeam(t, new ChangeTeamLeader { cid = cid });
        }

        void cancel_invite_join_team(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Role target = m_State.RoleOf(U(d, "cid"));
            if (target != null)
            {
                target.invitedBy.Remove(r.cid);
            }
        }

        void cancel_join_team_req(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Team t;
            if (m_State.Teams.TryGetValue(U(d, "team_id"), out t) && t.reqs.Remove(r.cid))
            {
                m_State.SendTo(t.leader, new CancelJoinTeamReq { cid = r.cid });
            }
        }

        // A character's details; without needdb only of characters in the game.
        void query_ply_info(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Role p = m_State.RoleOf(U(d, "cid"));
            if (p == null || (!B(d, "needdb") && !m_State.IsOnline(p.cid)))
            {
                return;
            }
            m_State.SendTo(r.cid, PlyInfo(p));
        }

        s2c_query_ply_info_res PlyInfo(ServerState.Role p)
        {
            return new QueryPlyInfoRes { cid = p.cid, name = p.info.name, carr = p.info.carr, sex = p.info.sex, camp = p.info.camp, level = p.info.lvl, carrlvl = p.info.clvl, equip = new List<EquipInfo>() };
        }

        // The character of that name (with needdb also one not in the game); cid 0 when there is none.
        void get_cid_by_name(ServerState.Role r, Dictionary<string, object> d)
        {
            string name = S(d, "name");
            ServerState.Role p = m_State.RoleByName(name);
            bool found = p != null && (B(d, "needdb") || m_State.IsOnline(p.cid));
            m_State.SendTo(r.cid, new GetUserCidRes { name = name, cid = found ? p.cid : 0u });
        }

        // ---- rooms ----

        ServerState.Room RoomOf(uint cid)
        {
            foreach (ServerState.Room rm in m_State.Rooms.Values)
            {
                if (rm.plys.Contains(cid))
                {
                    return rm;
                }
            }
            return null;
        }

        s2c_room_operate_res RoomRes(uint tp, ServerState.Room rm)
        {
            return new RoomOperateRes { tp = tp, room = rm.room, rid = rm.rid, owner = rm.owner, cnt = (uint)rm.plys.Count, ready = rm.ready.Contains(rm.owner), passwd = !string.IsNullOrEmpty(rm.passwd), bpt = rm.bpt, rooms = new List<team_rooms>(), plys = new List<uint>(rm.plys) };
        }

        void SendRoom(ServerState.Room rm, Protocol_base msg)
        {
            foreach (uint cid in rm.plys)
            {
                m_State.SendTo(cid, msg);
            }
        }

        // tp 1 the rooms of a kind, 2 one room (by id or by a player in it), 3 create, 4 limits, 5 join, 6 leave, 7 ready
        void room_operate(ServerState.Role r, Dictionary<string, object> d)
        {
            uint tp = U(d, "tp");
            ServerState.Room mine = RoomOf(r.cid);
            ServerState.Room rm;
            switch (tp)
            {
                case 1:
                    s2c_room_operate_res list = new RoomOperateRes { tp = 1, room = U(d, "room"), rooms = new List<team_rooms>(), plys = new List<uint>() };
                    foreach (ServerState.Room x in m_State.Rooms.Values)
                    {
                        if (x.room == list.room)
                        {
                            list.rooms.Add(new team_rooms { room = x.room, rid = x.rid, owner = x.owner, cnt = (uint)x.plys.Count, ready = x.ready.Contains(x.owner), passwd = !string.IsNullOrEmpty(x.passwd), bpt = x.bpt });
                        }
                    }
                    m_State.SendTo(r.cid, list);
                    break;
                case 2:
                    rm = U(d, "rid") != 0 && m_State.Rooms.ContainsKey(U(d, "rid")) ? m_State.Rooms[U(d, "rid")] : RoomOf(U(d, "cid"));
                    if (rm != null)
                    {
                        m_State.SendTo(r.cid, RoomRes(2, rm));
                    }
                    break;
                case 3:
                    if (mine == null)
                    {
                        rm = new ServerState.Room { room = U(d, "room"), rid = m_State.NewId(), owner = r.cid };
                        rm.plys.Add(r.cid);
                        m_State.Rooms[rm.rid] = rm;
                        m_State.SendTo(r.cid, RoomRes(3, rm));
                    }
                    break;
                case 4:
                    if (mine != null && mine.owner == r.cid)
                    {
                        mine.bpt = U(d, "bpt");
                        mine.passwd = S(d, "passwdkey");
                        SendRoom(mine, RoomRes(4, mine));
                    }
                    break;
                case 5:
                    if (mine == null && m_State.Rooms.TryGetValue(U(d, "rid"), out rm) && (string.IsNullOrEmpty(rm.passwd) || rm.passwd == S(d, "passwdkey")))
                    {
                        rm.plys.Add(r.cid);
                        s2c_room_operate_res join = RoomRes(5, rm);
                        join.cid = r.cid;
                        SendRoom(rm, join);
                    }
                    break;
                case 6:
                    if (mine != null)
                    {
                        s2c_room_operate_res leave = RoomRes(6, mine);
                        leave.cid = r.cid;
                        mine.plys.Remove(r.cid);
                        mine.ready.Remove(r.cid);
                        leave.owner = 0;
                        if (mine.owner == r.cid && mine.plys.Count > 0)
                        {
                            mine.owner = mine.plys[0];
                            leave.owner = mine.owner;
                        }
                        m_State.SendTo(r.cid, leave);
                        SendRoom(mine, leave);
                        if (mine.plys.Count == 0)
                        {
                            m_State.Rooms.Remove(mine.rid);
                        }
                    }
                    break;
                case 7:
                    if (mine != null)
                    {
                        mine.ready.Remove(r.cid);
                        if (B(d, "ready"))
                        {
                            mine.ready.Add(r.cid);
                        }
                        s2c_room_operate_res ready = RoomRes(7, mine);
                        ready.cid = r.cid;
                        ready.ready = B(d, "ready");
                        SendRoom(mine, ready);
                    }
                    break;
            }
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class RoomOperateRes : s2c_room_operate_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tp, 8);
                bita.write_uint(room, 16);
                bita.write_uint(rid, 32);
                bita.write_uint(owner, 32);
                bita.write_uint(cid, 32);
                bita.write_uint(cnt, 8);
                bita.write_bool(ready);
                bita.write_bool(passwd);
                bita.write_uint(bpt, 32);
                bita.write_uint(rooms == null ? 0u : (uint)rooms.Count, 8);
                if (rooms != null)
                    foreach (team_rooms e in rooms)
                        Write(bita, e);
                bita.write_uint(plys == null ? 0u : (uint)plys.Count, 8);
                if (plys != null)
                    foreach (uint e in plys)
                        bita.write_uint(e, 32);
                return Rpc(this, 135, bita);
            }
        }

        class QueryPlyInfoRes : s2c_query_ply_info_res
        {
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
                Edu(bita, edu_equip);
                Edu(bita, edu_weapon);
                return Rpc(this, 253, bita);
            }

            static void Edu(BitsArray bita, education e)
            {
                bita.write_bool(e != null);
                if (e == null)
                    return;
                bita.write_uint(e.id, 16);
                bita.write_uint(e.line, 8);
                bita.write_bool(e.is_active);
            }
        }

        // ---- the data classes of this part's replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, team_teammate e)
        {
            bita.write_uint(e.cid, 32);
            bita.write_str(e.name);
            bita.write_uint(e.carr, 8);
            bita.write_uint(e.sex, 8);
            bita.write_uint(e.camp, 8);
            bita.write_uint(e.level, 16);
            bita.write_uint(e.vip, 8);
            bita.write_uint(e.combat, 32);
            bita.write_bool(e.online);
        }

        static void Write(BitsArray bita, team_rooms e)
        {
            bita.write_uint(e.room, 16);
            bita.write_uint(e.rid, 32);
            bita.write_uint(e.owner, 32);
            bita.write_uint(e.cnt, 8);
            bita.write_bool(e.ready);
            bita.write_bool(e.passwd);
            bita.write_uint(e.bpt, 32);
        }
    }
}
