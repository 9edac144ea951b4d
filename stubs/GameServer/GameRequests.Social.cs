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
                case c2s_team_setting.t_msg_type: r.dirJoin = B(d, "dir_join"); r.membInv = B(d, "memb_inv"); handled = true; break;
                case c2s_cancel_invite_join_team.t_msg_type: cancel_invite_join_team(r, d); handled = true; break;
                case c2s_cancel_join_team_req.t_msg_type: cancel_join_team_req(r, d); handled = true; break;
                case c2s_query_ply_info.t_msg_type: query_ply_info(r, d); handled = true; break;
                case c2s_get_cid_by_name.t_msg_type: get_cid_by_name(r, d); handled = true; break;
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

        // The team as its members see it: id, leader, everyone in it.
        s2c_team_info TeamInfo(ServerState.Team t)
        {
            s2c_team_info info = new s2c_team_info { tid = t.tid, leader = t.leader, plys = new List<team_teammate>() };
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
            SendTeam(t, TeamInfo(t));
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
            if (m_State.Teams.TryGetValue(U(d, "team_id"), out t))
            {
                t.reqs.Remove(r.cid);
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
            return new s2c_query_ply_info_res { cid = p.cid, name = p.info.name, carr = p.info.carr, sex = p.info.sex, camp = p.info.camp, level = p.info.lvl, carrlvl = p.info.clvl, equip = new List<EquipInfo>() };
        }

        // The character of that name (with needdb also one not in the game); cid 0 when there is none.
        void get_cid_by_name(ServerState.Role r, Dictionary<string, object> d)
        {
            string name = S(d, "name");
            ServerState.Role p = m_State.RoleByName(name);
            if (p == null || (!B(d, "needdb") && !m_State.IsOnline(p.cid)))
            {
                m_State.SendTo(r.cid, new s2c_query_ply_info_res { name = name, equip = new List<EquipInfo>() });
                return;
            }
            m_State.SendTo(r.cid, PlyInfo(p));
        }
    }
}
