// Stand-in for the game's TCP game server: the in-game requests (team, buddies, mail, bag, missions, levels, chat, ...), each answered from the server's state with the reply the request implies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using NetSocket;
using NetSocket.Request;

namespace GameServer
{
    public partial class GameRequests
    {
        readonly ServerSettings m_Settings;
        readonly ServerState m_State;
        // mission line -> mission ids in order (config/mis.cxml)
        readonly SortedDictionary<uint, List<uint>> m_MisLines = new SortedDictionary<uint, List<uint>>();
        // the config files, each read once: file name -> its document
        readonly Dictionary<string, XmlDocument> m_Configs = new Dictionary<string, XmlDocument>();

        public GameRequests(ServerSettings settings, ServerState state)
        {
            m_Settings = settings;
            m_State = state;
            XmlDocument mis = Config("mis");
            if (mis != null)
            {
                foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("mis"))
                {
                    uint line = Attr(e, "misline");
                    if (!m_MisLines.ContainsKey(line))
                    {
                        m_MisLines[line] = new List<uint>();
                    }
                    m_MisLines[line].Add(Attr(e, "id"));
                    m_Mis[Attr(e, "id")] = e;
                }
                foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("rmis"))
                {
                    m_Rmis[Attr(e, "id")] = e;
                }
                foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("appawd"))
                {
                    m_Appawd[Attr(e, "id")] = e;
                }
                foreach (XmlElement e in mis.DocumentElement.GetElementsByTagName("dmis"))
                {
                    m_Dmis.Add(e);
                }
            }
            XmlDocument lvl = Config("level");
            if (lvl != null)
            {
                foreach (XmlElement e in lvl.DocumentElement.GetElementsByTagName("level"))
                {
                    m_Levels[Attr(e, "tpid")] = e;
                }
                foreach (XmlElement e in lvl.DocumentElement.GetElementsByTagName("levelmis"))
                {
                    m_Floors.Add(e);
                }
            }
            // the clans a new server has
            foreach (XmlElement e in General("newclan"))
            {
                if (!m_State.Clans.ContainsKey(Attr(e, "id")))
                {
                    m_State.Clans[Attr(e, "id")] = new ServerState.Clan { id = Attr(e, "id"), name = e.GetAttribute("name"), camp = Attr(e, "camp") };
                }
            }
        }

        XmlDocument Config(string name)
        {
            XmlDocument doc;
            if (m_Configs.TryGetValue(name, out doc))
            {
                return doc;
            }
            string file = Path.Combine(m_Settings.ConfigDir ?? ".", name + ".cxml");
            if (File.Exists(file))
            {
                doc = new XmlDocument();
                doc.Load(file);
            }
            m_Configs[name] = doc;
            return doc;
        }

        // the map of a level (the first <map> in its level.cxml row), 0 when it has none
        uint LevelMap(uint ltpid)
        {
            XmlElement lvl;
            XmlNodeList map = m_Levels.TryGetValue(ltpid, out lvl) ? lvl.GetElementsByTagName("map") : null;
            return map != null && map.Count > 0 ? Attr((XmlElement)map[0], "id") : 0u;
        }

        static uint Attr(XmlElement e, string name)
        {
            uint v;
            return uint.TryParse(e.GetAttribute(name), out v) ? v : 0u;
        }

        static uint U(Dictionary<string, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) && v != null ? Convert.ToUInt32(v) : 0u;
        }

        static bool B(Dictionary<string, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) && v != null && Convert.ToBoolean(v);
        }

        static string S(Dictionary<string, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) && v != null ? v.ToString() : string.Empty;
        }

        // Answers one request of the character in the game; false when the request is not one of these.
        public bool Handle(ServerState.Role r, uint id, Dictionary<string, object> d)
        {
            lock (m_State.Lock)
            {
                switch (id)
                {
                    case c2s_create_team.t_msg_type: create_team(r, d); return true;
                    case c2s_invite_join_team.t_msg_type: invite_join_team(r, d); return true;
                    case c2s_cofirm_invite_join_team.t_msg_type: cofirm_invite_join_team(r, d); return true;
                    case c2s_join_team_req.t_msg_type: join_team_req(r, d); return true;
                    case c2s_cofirm_join_team_req.t_msg_type: cofirm_join_team_req(r, d); return true;
                    case c2s_leave_team.t_msg_type: leave_team(r, r.cid, false); return true;
                    case c2s_kick_team_member.t_msg_type: kick_team_member(r, d); return true;
                    case c2s_dismiss_team.t_msg_type: dismiss_team(r); return true;
                    case c2s_publish_team.t_msg_type: publish_team(r, d); return true;
                    case c2s_get_pubed_team.t_msg_type: get_pubed_team(r, d); return true;
                    case c2s_add_buddy.t_msg_type: add_buddy(r, d); return true;
                    case c2s_rmv_buddy.t_msg_type: rmv_buddy(r, d); return true;
                    case c2s_get_buddy.t_msg_type: get_buddy(r, d); return true;
                    case c2s_get_buddy_ol.t_msg_type: get_buddy_ol(r, d); return true;
                    case c2s_get_mail_list.t_msg_type: get_mail_list(r, d); return true;
                    case c2s_get_mail.t_msg_type: get_mail(r, d); return true;
                    case c2s_del_mail.t_msg_type: del_mail(r, d); return true;
                    case c2s_get_mail_item.t_msg_type: get_mail_item(r, d); return true;
                    case c2s_get_items.t_msg_type: get_items(r); return true;
                    case c2s_itm_merge.t_msg_type: itm_merge(r, d); return true;
                    case c2s_accept_mis.t_msg_type: accept_mis(r, d); return true;
                    case c2s_comit_mis.t_msg_type: comit_mis(r, d); return true;
                    case c2s_abord_mis.t_msg_type: abord_mis(r, d); return true;
                    case c2s_get_mis_line_state.t_msg_type: get_mis_line_state(r, d); return true;
                    case c2s_get_fined_mis_state.t_msg_type: get_fined_mis_state(r); return true;
                    case c2s_create_lvl.t_msg_type: create_lvl(r, d); return true;
                    case c2s_enter_lvl.t_msg_type: enter_lvl(r, d); return true;
                    case c2s_leave_lvl.t_msg_type: leave_lvl(r); return true;
                    case c2s_get_lvl_info.t_msg_type: get_lvl_info(r); return true;
                    case c2s_chat_msg.t_msg_type: chat_msg(r, d); return true;
                    case c2s_get_clanter_info.t_msg_type: m_State.SendTo(r.cid, new ClanterRes { clteid = U(d, "clteid") }); return true;
                }
                // the requests of each part of the game, in that part's file
                bool handled = false;
                HandleWorld(r, id, d, ref handled);
                HandleFight(r, id, d, ref handled);
                HandleBag(r, id, d, ref handled);
                HandleSocial(r, id, d, ref handled);
                HandleClanMarry(r, id, d, ref handled);
                HandleWelfare(r, id, d, ref handled);
                HandleDungeon(r, id, d, ref handled);
                return handled;
            }
        }

        // The character has entered the world: each part sends what the character holds in it.
        public void Enter(ServerState.Role r)
        {
            lock (m_State.Lock)
            {
                EnterWorld(r);
                EnterFight(r);
                EnterBag(r);
                EnterSocial(r);
                EnterClanMarry(r);
                EnterWelfare(r);
                EnterDungeon(r);
                SendPlyInfo(r);
                ComeIntoSight(r, true);
            }
        }

        partial void HandleWorld(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void HandleFight(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void HandleBag(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void HandleSocial(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void HandleClanMarry(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void HandleWelfare(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void HandleDungeon(ServerState.Role r, uint id, Dictionary<string, object> d, ref bool handled);
        partial void EnterWorld(ServerState.Role r);
        partial void EnterFight(ServerState.Role r);
        partial void EnterBag(ServerState.Role r);
        partial void EnterSocial(ServerState.Role r);
        partial void EnterClanMarry(ServerState.Role r);
        partial void EnterWelfare(ServerState.Role r);
        partial void EnterDungeon(ServerState.Role r);

        // ---- team ----

        ServerState.Team TeamOf(ServerState.Role r)
        {
            ServerState.Team t;
            return r.team != 0 && m_State.Teams.TryGetValue(r.team, out t) ? t : null;
        }

        static s2c_player_join_team JoinInfo(ServerState.Role m)
        {
            return new PlayerJoinTeam { cid = m.cid, name = m.info.name, carr = m.info.carr, sex = m.info.sex, camp = m.info.camp, level = m.info.lvl };
        }

        void SendTeam(ServerState.Team t, Protocol_base msg)
        {
            foreach (uint cid in t.members)
            {
                m_State.SendTo(cid, msg);
            }
        }

        // The character, its team and those who see it learn its team (0: none).
        void TellTeam(ServerState.Role r)
        {
            TeamChange change = new TeamChange { cid = r.cid, teamid = r.team };
            List<uint> told = new List<uint> { r.cid };
            ServerState.Team t = TeamOf(r);
            if (t != null)
            {
                told.AddRange(t.members);
            }
            foreach (ServerState.Role o in InSightOf(r))
            {
                told.Add(o.cid);
            }
            foreach (uint cid in new HashSet<uint>(told))
            {
                m_State.SendTo(cid, change);
            }
        }

        // The members learn the team's settings: whether asking joins at once, what the team is for.
        void SendSetting(ServerState.Team t)
        {
            ServerState.Role leader = m_State.RoleOf(t.leader);
            SendTeam(t, new TeamSetting { dir_join = leader != null && leader.dirJoin, ltpid = t.ltpid });
        }

        // The team can go into its level: enough members (minply, unless count is false), all online and in no level.
        bool TeamReady(ServerState.Team t, bool count = true)
        {
            LoadDungeon();
            XmlElement lvl;
            if (!m_Levels.TryGetValue(t.ltpid, out lvl) || (count && t.members.Count < Attr(lvl, "minply")))
            {
                return false;
            }
            foreach (uint cid in t.members)
            {
                ServerState.Role m = m_State.RoleOf(cid);
                if (m == null || m.level != 0 || !m_State.IsOnline(cid))
                {
                    return false;
                }
            }
            return true;
        }

        // tp 1: a new team led by the requester; tp 2: the leader changes what the team is for (a team with a level is listed);
        // tp 3: the leader asks whether the team can enter; tp 5: the leader asks the members (tp 6 shows them the question,
        // tp 5 tells each answer); tp 4: a member's answer, and when all agreed or one refused, the outcome to all.
        void create_team(ServerState.Role r, Dictionary<string, object> d)
        {
            uint tp = U(d, "tp");
            s2c_create_team_res res = new CreateTeamRes { tp = tp, cid = U(d, "cid"), sid = U(d, "sid") };
            ServerState.Team mine = TeamOf(r);
            bool leads = mine != null && mine.leader == r.cid;
            if (tp == 4)
            {
                AnswerLevel(mine, r, B(d, "back"));
                return;
            }
            if (tp == 5 && leads)
            {
                AskLevel(mine, r);
                return;
            }
            if (tp == 3 && leads)
            {
                res.res = mine.ltpid == U(d, "ltpid") && TeamReady(mine);
                res.tid = mine.tid;
            }
            if (tp == 2 && leads)
            {
                mine.ltpid = U(d, "ltpid");
                mine.ldiff = U(d, "ldiff");
                mine.published = mine.ltpid != 0;
                res.res = true;
                res.tid = mine.tid;
            }
            if (tp == 1 && mine == null)
            {
                ServerState.Team t = new ServerState.Team { tid = m_State.NewId(), leader = r.cid, ltpid = U(d, "ltpid"), ldiff = U(d, "ldiff") };
                t.published = t.ltpid != 0;
                t.members.Add(r.cid);
                m_State.Teams[t.tid] = t;
                r.team = t.tid;
                res.res = true;
                res.tid = t.tid;
            }
            m_State.SendTo(r.cid, res);
            if (res.res && (tp == 1 || tp == 2))
            {
                if (tp == 1)
                {
                    TellTeam(r);
                }
                SendSetting(TeamOf(r));
            }
        }

        // The leader asks the members to enter the team's level; the leader has agreed.
        void AskLevel(ServerState.Team t, ServerState.Role leader)
        {
            if (!TeamReady(t))
            {
                // a team that is only too small is told by the leader's own count (TeamScript.enterLevel)
                m_State.SendTo(leader.cid, new CreateTeamRes { tp = 4, res = TeamReady(t, false), tid = t.tid, cid = leader.cid });
                return;
            }
            t.asked = new Dictionary<uint, bool>();
            foreach (uint cid in t.members)
            {
                if (cid != leader.cid)
                {
                    t.asked[cid] = false;
                }
            }
            SendTeam(t, new CreateTeamRes { tp = 6, res = true, tid = t.tid, cid = leader.cid });
            SendTeam(t, new CreateTeamRes { tp = 5, res = true, tid = t.tid, cid = leader.cid });
        }

        // A member answers; everyone learns the answer, and once one refused or all agreed, the outcome (the leader then enters).
        void AnswerLevel(ServerState.Team t, ServerState.Role r, bool back)
        {
            if (t == null || t.asked == null || !t.asked.ContainsKey(r.cid))
            {
                return;
            }
            t.asked[r.cid] = back;
            SendTeam(t, new CreateTeamRes { tp = 5, res = back, tid = t.tid, cid = r.cid });
            if (!back || !t.asked.ContainsValue(false))
            {
                t.asked = null;
                SendTeam(t, new CreateTeamRes { tp = 4, res = back, tid = t.tid, cid = r.cid });
            }
        }

        void invite_join_team(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Role target = m_State.RoleOf(U(d, "cid"));
            if (TeamOf(r) == null || target == null || target.team != 0 || !m_State.IsOnline(target.cid))
            {
                return;
            }
            if (!target.invitedBy.Contains(r.cid))
            {
                target.invitedBy.Add(r.cid);
            }
            m_State.SendTo(target.cid, new InviteJoinTeam { cid = r.cid, name = r.info.name });
        }

        void cofirm_invite_join_team(ServerState.Role r, Dictionary<string, object> d)
        {
            uint inviter = U(d, "cid");
            if (!r.invitedBy.Remove(inviter))
            {
                return;
            }
            if (!B(d, "cofirmed"))
            {
                m_State.SendTo(inviter, new RefuseInviteJoinTeam { cid = r.cid, name = r.info.name });
                return;
            }
            ServerState.Role leader = m_State.RoleOf(inviter);
            ServerState.Team t = leader != null ? TeamOf(leader) : null;
            if (t != null && r.team == 0)
            {
                Join(t, r);
            }
        }

        // The new member learns the team and its members; the others learn the new member.
        void Join(ServerState.Team t, ServerState.Role r)
        {
            SendTeam(t, JoinInfo(r));
            t.members.Add(r.cid);
            r.team = t.tid;
            TellTeam(r);
            m_State.SendTo(r.cid, TeamInfo(t));
            SendSetting(t);
        }

        void join_team_req(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Team t;
            if (r.team != 0 || !m_State.Teams.TryGetValue(U(d, "team_id"), out t))
            {
                return;
            }
            ServerState.Role leader = m_State.RoleOf(t.leader);
            if (leader != null && leader.dirJoin)
            {
                Join(t, r);
                return;
            }
            if (!t.reqs.Contains(r.cid))
            {
                t.reqs.Add(r.cid);
            }
            m_State.SendTo(t.leader, new JoinTeamReq { cid = r.cid, name = r.info.name, carr = r.info.carr, sex = r.info.sex, camp = r.info.camp, level = r.info.lvl });
        }

        void cofirm_join_team_req(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Team t = TeamOf(r);
            uint cid = U(d, "cid");
            if (t == null || t.leader != r.cid || !t.reqs.Remove(cid))
            {
                return;
            }
            if (!B(d, "approved"))
            {
                m_State.SendTo(r.cid, new CancelJoinTeamReq { cid = cid });
                m_State.SendTo(cid, new RefuseJoinTeamReq { team_id = t.tid, name = r.info.name });
                return;
            }
            ServerState.Role m = m_State.RoleOf(cid);
            if (m != null && m.team == 0)
            {
                Join(t, m);
            }
        }

        // Everyone in the team (the leaver too) learns who left; the team passes to the next member or ends.
        void leave_team(ServerState.Role r, uint cid, bool kick)
        {
            ServerState.Team t = TeamOf(r);
            ServerState.Role m = m_State.RoleOf(cid);
            if (t == null || m == null || !t.members.Contains(cid))
            {
                return;
            }
            SendTeam(t, new LeaveTeam { cid = cid, kick = kick });
            t.members.Remove(cid);
            m.team = 0;
            t.asked = null;
            TellTeam(m);
            if (t.members.Count == 0)
            {
                m_State.Teams.Remove(t.tid);
            }
            else if (t.leader == cid)
            {
                t.leader = t.members[0];
                SendTeam(t, new ChangeTeamLeader { cid = t.leader });
            }
        }

        void kick_team_member(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Team t = TeamOf(r);
            uint cid = U(d, "cid");
            if (t != null && t.leader == r.cid && cid != r.cid)
            {
                leave_team(r, cid, true);
            }
        }

        void dismiss_team(ServerState.Role r)
        {
            ServerState.Team t = TeamOf(r);
            if (t == null || t.leader != r.cid)
            {
                return;
            }
            foreach (uint cid in t.members.ToArray())
            {
                if (cid != r.cid)
                {
                    leave_team(r, cid, false);
                }
            }
            leave_team(r, r.cid, false);
        }

        void publish_team(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Team t = TeamOf(r);
            s2c_publish_team_res res = new PublishTeamRes();
            // pub 3 takes the team off the list (the team screen's ExitNo, after clearing the team's level)
            if (t != null && t.leader == r.cid && U(d, "pub") == 3)
            {
                t.published = false;
                res.res = 1;
            }
            else if (t != null && t.leader == r.cid)
            {
                t.published = U(d, "pub") != 0;
                t.ltpid = U(d, "ltpid");
                t.ldiff = U(d, "ldiff");
                t.info = S(d, "teaminfo");
                res.res = 1;
            }
            m_State.SendTo(r.cid, res);
        }

        // The published teams from idx_begim to idx_end.
        void get_pubed_team(ServerState.Role r, Dictionary<string, object> d)
        {
            List<ServerState.Team> pubed = new List<ServerState.Team>();
            foreach (ServerState.Team t in m_State.Teams.Values)
            {
                if (t.published)
                {
                    pubed.Add(t);
                }
            }
            uint begin = U(d, "idx_begim");
            uint end = Math.Min(U(d, "idx_end"), (uint)pubed.Count);
            s2c_get_pubed_team_res res = new GetPubedTeamRes { total_cnt = (uint)pubed.Count, idx_begin = begin, teaminfo = new List<team_info>() };
            for (uint i = begin; i < end; i++)
            {
                ServerState.Team t = pubed[(int)i];
                ServerState.Role l = m_State.RoleOf(t.leader);
                if (l != null)
                {
                    res.teaminfo.Add(new team_info { tid = t.tid, ltpid = t.ltpid, ldiff = t.ldiff, curcnt = (uint)t.members.Count, camp = l.info.camp, lname = l.info.name, lcarr = l.info.carr, lsex = l.info.sex, llevel = l.info.lvl });
                }
            }
            m_State.SendTo(r.cid, res);
        }

        // ---- buddies ----

        List<uint> Buddies(ServerState.Role r, uint type)
        {
            List<uint> l;
            if (!r.buddies.TryGetValue(type, out l))
            {
                l = new List<uint>();
                r.buddies[type] = l;
            }
            return l;
        }

        msg_buddy BuddyInfo(ServerState.Role b, uint type)
        {
            return new msg_buddy { fcid = b.cid, name = b.info.name, carr = b.info.carr, sex = b.info.sex, camp = b.info.camp, lvl = b.info.lvl, carrlvl = b.info.clvl, online = m_State.IsOnline(b.cid) ? 1 : 0, type = type };
        }

        // type 1-3 adds to that list (a new friend is told); type 4 asks for players to befriend
        void add_buddy(ServerState.Role r, Dictionary<string, object> d)
        {
            uint type = U(d, "type");
            s2c_add_buddy_res res = new AddBuddyRes { type = type, plys = new List<msg_buddy>() };
            if (type == AddFriendType.PLAYER_WITH_BEEN_COMMEND_FRIEND)
            {
                foreach (uint cid in m_State.Online())
                {
                    ServerState.Role p = m_State.RoleOf(cid);
                    if (p != null && cid != r.cid && !Buddies(r, AddFriendType.PLAYER_TYPE_FRIEND).Contains(cid))
                    {
                        res.plys.Add(BuddyInfo(p, type));
                    }
                }
                m_State.SendTo(r.cid, res);
                return;
            }
            ServerState.Role b = m_State.RoleOf(U(d, "cid"));
            if (b == null || b == r || type < 1 || type > 3 || Buddies(r, type).Contains(b.cid))
            {
                return;
            }
            Buddies(r, type).Add(b.cid);
            res.buddy = BuddyInfo(b, type);
            m_State.SendTo(r.cid, res);
            if (type == AddFriendType.PLAYER_TYPE_FRIEND)
            {
                m_State.SendTo(b.cid, new BecomeBuddy { cid = r.cid });
            }
        }

        // Both sides of a friendship lose it; each is told.
        void rmv_buddy(ServerState.Role r, Dictionary<string, object> d)
        {
            uint type = U(d, "type");
            uint cid = U(d, "cid");
            if (!Buddies(r, type).Remove(cid))
            {
                return;
            }
            m_State.SendTo(r.cid, new RmvBuddyRes { cid = cid, type = type });
            ServerState.Role b = m_State.RoleOf(cid);
            if (type == AddFriendType.PLAYER_TYPE_FRIEND && b != null && Buddies(b, type).Remove(r.cid))
            {
                m_State.SendTo(b.cid, new RmvBuddyRes { cid = r.cid, type = type });
            }
        }

        void get_buddy(ServerState.Role r, Dictionary<string, object> d)
        {
            uint type = U(d, "type");
            s2c_get_buddy_res res = new GetBuddyRes { type = type, buddy = new List<msg_buddy>() };
            foreach (uint cid in Buddies(r, type))
            {
                ServerState.Role b = m_State.RoleOf(cid);
                if (b != null)
                {
                    res.buddy.Add(BuddyInfo(b, type));
                }
            }
            m_State.SendTo(r.cid, res);
        }

        void get_buddy_ol(ServerState.Role r, Dictionary<string, object> d)
        {
            uint type = U(d, "type");
            s2c_get_buddy_ol_res res = new GetBuddyOlRes { type = type, buddy = new List<buddy_ol>() };
            foreach (uint cid in Buddies(r, type))
            {
                res.buddy.Add(new buddy_ol { fcid = cid, online = m_State.IsOnline(cid) });
            }
            m_State.SendTo(r.cid, res);
        }

        // ---- mail ----

        mails Mail(ServerState.Role r, uint id)
        {
            return r.mails.Find(m => m.id == id);
        }

        // The personal mails from sidx to eidx (there are no mails to the whole server).
        void get_mail_list(ServerState.Role r, Dictionary<string, object> d)
        {
            uint glbmail = U(d, "glbmail");
            s2c_get_mail_list res = new GetMailList { glbmail = glbmail, mails = new List<mails>() };
            if (glbmail == 0)
            {
                uint end = Math.Min(U(d, "eidx"), (uint)r.mails.Count);
                for (uint i = U(d, "sidx"); i < end; i++)
                {
                    res.mails.Add(r.mails[(int)i]);
                }
            }
            m_State.SendTo(r.cid, res);
        }

        // The mail's content; it is read from now on.
        void get_mail(ServerState.Role r, Dictionary<string, object> d)
        {
            mails m = Mail(r, U(d, "id"));
            if (m == null)
            {
                return;
            }
            m.flag |= 1;
            ServerState.Role from = m_State.RoleOf(m.frmcid);
            s2c_get_mail res = new GetMail { id = m.id, glbmail = m.glbmail, title = m.title, msg = m.msg, frmcid = m.frmcid, frmnm = from != null ? from.info.name : string.Empty, flag = m.flag, tm = m.tm };
            if (m.itm != null)
            {
                res.itm = new s2c_get_mail.itmC { bndyb = m.itm.bndyb, gld = m.itm.gld, itm = new List<s2c_get_mail.itmCC>(), eqp = new List<s2c_get_mail.eqpC>() };
                if (m.itm.itm != null)
                {
                    foreach (msg_itm i in m.itm.itm)
                    {
                        res.itm.itm.Add(new s2c_get_mail.itmCC { id = i.id, cnt = i.cnt });
                    }
                }
            }
            m_State.SendTo(r.cid, res);
        }

        void del_mail(ServerState.Role r, Dictionary<string, object> d)
        {
            mails m = Mail(r, U(d, "id"));
            if (m != null)
            {
                r.mails.Remove(m);
                m_State.SendTo(r.cid, new DelMailRes { id = m.id });
            }
        }

        // The attached items go into the bag (the client is told of each).
        void get_mail_item(ServerState.Role r, Dictionary<string, object> d)
        {
            mails m = Mail(r, U(d, "id"));
            if (m == null || m.itm == null)
            {
                return;
            }
            if (m.itm.itm != null)
            {
                foreach (msg_itm i in m.itm.itm)
                {
                    AddItem(r, i.id, i.cnt);
                }
            }
            m.itm = null;
            m.itms_cnt = 0;
            m_State.SendTo(r.cid, new GetMailItemRes { id = m.id });
        }

        // ---- bag ----

        void get_items(ServerState.Role r)
        {
            m_State.SendTo(r.cid, new GetItemsRes { itm = new List<EquipInfo>(r.bag), eqp = new List<EquipInfo>(r.eqp), maxi = (uint)m_Settings.BagSize });
        }

        // ---- missions ----

        void accept_mis(ServerState.Role r, Dictionary<string, object> d)
        {
            AcceptMis(r, U(d, "misid"));
        }

        void AcceptMis(ServerState.Role r, uint misid)
        {
            bool known = false;
            foreach (List<uint> line in m_MisLines.Values)
            {
                known |= line.Contains(misid);
            }
            bool ok = known && !r.accepted.Contains(misid) && !r.fined.Contains(misid) && RmisCanAccept(r, misid);
            if (ok)
            {
                r.accepted.Add(misid);
            }
            m_State.SendTo(r.cid, new AcceptMisRes { res = ok ? 1 : 0, misid = misid });
        }

        // A mission is handed in when the goal counts the server keeps reach the config's; its <awards> are paid.
        void comit_mis(ServerState.Role r, Dictionary<string, object> d)
        {
            uint misid = U(d, "misid");
            XmlElement conf = MisConf(misid);
            bool ok = conf != null && r.accepted.Contains(misid) && GoalDone(misid, conf, "kilmon", r.km) && GoalDone(misid, conf, "colmon", r.colm);
            if (ok)
            {
                r.accepted.Remove(misid);
                r.km.Remove(misid);
                r.colm.Remove(misid);
                r.fined.Add(misid);
            }
            m_State.SendTo(r.cid, new ComitMisRes { res = ok ? 1 : 0, misid = misid });
            if (ok)
            {
                // a repeat mission's awards grow by its quality's percent
                foreach (XmlElement a in conf.GetElementsByTagName("awards"))
                {
                    GiveExp(r, Attr(a, "exp") + Attr(a, "exp") * RmisPer(r, conf) / 100);
                }
                RmisDone(r, conf);
                // the next missions of the lines
                get_mis_line_state(r, null);
            }
        }

        // each goal of that kind (kilmon, colmon) counted up to its cnt
        static bool GoalDone(uint misid, XmlElement conf, string kind, Dictionary<uint, uint[]> counts)
        {
            XmlNodeList goals = conf.GetElementsByTagName(kind);
            uint[] cnts;
            counts.TryGetValue(misid, out cnts);
            for (int i = 0; i < goals.Count; i++)
            {
                if (cnts == null || i >= cnts.Length || cnts[i] < Attr((XmlElement)goals[i], "cnt"))
                {
                    return false;
                }
            }
            return true;
        }

        void abord_mis(ServerState.Role r, Dictionary<string, object> d)
        {
            uint misid = U(d, "misid");
            if (r.accepted.Remove(misid))
            {
                m_State.SendTo(r.cid, new AbordMisRes { misid = misid });
            }
        }

        // The next mission not yet finished on the line (line 0: on every line).
        void get_mis_line_state(ServerState.Role r, Dictionary<string, object> d)
        {
            uint want = U(d, "line");
            SendRmis(r);
            s2c_get_mis_line_state_res res = new GetMisLineStateRes { misids = new List<uint>() };
            foreach (KeyValuePair<uint, List<uint>> line in m_MisLines)
            {
                if (want != 0 && line.Key != want)
                {
                    continue;
                }
                uint next = line.Value.Find(id => !r.fined.Contains(id));
                if (next != 0)
                {
                    res.misids.Add(next);
                }
            }
            m_State.SendTo(r.cid, res);
        }

        void get_fined_mis_state(ServerState.Role r)
        {
            m_State.SendTo(r.cid, new GetFinedMisStateRes { fined = new List<uint>(r.fined), fintars = new List<uint>() });
        }

        // ---- levels ----

        void create_lvl(ServerState.Role r, Dictionary<string, object> d)
        {
            uint ltpid = U(d, "ltpid");
            XmlElement conf;
            if (r.level != 0 || !m_Levels.TryGetValue(ltpid, out conf) || !CanEnter(r, ltpid, U(d, "diff_lvl"), U(d, "cost_tp")))
            {
                return;
            }
            ServerState.Level l = new ServerState.Level { llid = m_State.NewId(), ltpid = ltpid, diff = U(d, "diff_lvl"), end_tm = ServerState.Now + Attr(conf, "tm") * 60 };
            m_State.Levels[l.llid] = l;
            EnterLevel(r, l);
            TeamIn(r, l);
        }

        void enter_lvl(ServerState.Role r, Dictionary<string, object> d)
        {
            ServerState.Level l;
            if (r.level == 0 && m_State.Levels.TryGetValue(U(d, "llid"), out l))
            {
                EnterLevel(r, l);
            }
        }

        // The character is in the level and goes to its map.
        void EnterLevel(ServerState.Role r, ServerState.Level l)
        {
            r.level = l.llid;
            uint n;
            r.lvlCnts.TryGetValue(l.ltpid, out n);
            r.lvlCnts[l.ltpid] = n + 1;
            r.lvlDiffs[l.ltpid] = l.diff;
            // the map first: changing maps closes the open screens, the level's guide opens after it
            uint map = LevelMap(l.ltpid);
            if (map != 0)
            {
                m_State.SendTo(r.cid, new RetMapChange { mapid = map, iid = r.cid, x = m_Settings.StartX, y = m_Settings.StartY, gpid = r.line, dpitms = new List<s2c_item_droped>() });
            }
            m_State.SendTo(r.cid, new EnterLvlRes { llid = l.llid, ltpid = l.ltpid, diff_lvl = l.diff, end_tm = l.end_tm, sidept = new List<msg_level_sidept>() });
            LevelIn(r, l);
        }

        // Out of the level, back to where the character was.
        void leave_lvl(ServerState.Role r)
        {
            Console.WriteLine("GameServer: " + r.info.name + " asks to leave " + (r.level == 0 ? "while in no level" : "level " + r.level));
            if (r.level == 0)
            {
                return;
            }
            r.level = 0;
            m_State.SendTo(r.cid, new LeaveLvl());
            ServerState.Account a = m_State.OwnerOf(r.info.cid);
            uint[] place;
            if (a != null && a.places.TryGetValue(r.info.cid, out place))
            {
                m_State.SendTo(r.cid, new RetMapChange { mapid = place[0], iid = r.cid, x = place[1], y = place[2], gpid = r.line, dpitms = new List<s2c_item_droped>() });
                SpawnMonsters(r, place[0]);
            }
        }

        void get_lvl_info(ServerState.Role r)
        {
            s2c_get_lvl_info_res res = new GetLvlInfoRes { lvls = new List<msg_lvl_cnt>() };
            foreach (KeyValuePair<uint, uint> c in r.lvlCnts)
            {
                uint diff, score;
                r.lvlDiffs.TryGetValue(c.Key, out diff);
                r.lvlScores.TryGetValue(c.Key, out score);
                res.lvls.Add(new msg_lvl_cnt { ltpid = c.Key, diff_lvl = diff, cnt = c.Value, score = score });
            }
            m_State.SendTo(r.cid, res);
        }

        // ---- chat ----

        // A private message (cid set) goes to that character and back to the sender; any other to everyone in the game.
        void chat_msg(ServerState.Role r, Dictionary<string, object> d)
        {
            s2c_chat_msg msg = new ChatMsg { tp = U(d, "tp"), cid = r.cid, name = r.info.name, msg = S(d, "msg") };
            uint to = U(d, "cid");
            if (to != 0)
            {
                m_State.SendTo(to, msg);
                if (to != r.cid)
                {
                    m_State.SendTo(r.cid, msg);
                }
                return;
            }
            foreach (uint cid in m_State.Online())
            {
                m_State.SendTo(cid, msg);
            }
        }

        // ---- replies of this part, written the way the game's classes read them ----

        class LeaveLvl : s2c_leave_lvl
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                return Rpc(this, 250, bita);
            }
        }

        class AbordMisRes : s2c_abord_mis_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(misid, 32);
                return Rpc(this, 115, bita);
            }
        }

        class AcceptMisRes : s2c_accept_mis_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_int(res, 16);
                bita.write_uint(misid, 32);
                return Rpc(this, 110, bita);
            }
        }

        class AddBuddyRes : s2c_add_buddy_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(type, 8);
                bita.write_bool(buddy != null);
                if (buddy != null)
                    Write(bita, buddy);
                bita.write_uint(plys == null ? 0u : (uint)plys.Count, 8);
                if (plys != null)
                    foreach (msg_buddy e in plys)
                        Write(bita, e);
                return Rpc(this, 170, bita);
            }
        }

        class BecomeBuddy : s2c_become_buddy
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                return Rpc(this, 173, bita);
            }
        }

        class CancelJoinTeamReq : s2c_cancel_join_team_req
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                return Rpc(this, 122, bita);
            }
        }

        class ChatMsg : s2c_chat_msg
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tp, 8);
                bita.write_uint(cid, 32);
                bita.write_str(name);
                bita.write_str(msg);
                return Rpc(this, 160, bita);
            }
        }

        class ClanterRes : s2c_clanter_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(clteid, 16);
                bita.write_uint(clanid, 32);
                bita.write_uint(defside, 8);
                return Rpc(this, 232, bita);
            }
        }

        class ComitMisRes : s2c_comit_mis_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_int(res, 16);
                bita.write_uint(misid, 32);
                return Rpc(this, 111, bita);
            }
        }

        class CreateTeamRes : s2c_create_team_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(tp, 8);
                bita.write_bool(res);
                bita.write_uint(tid, 32);
                bita.write_uint(cid, 32);
                bita.write_uint(sid, 32);
                return Rpc(this, 120, bita);
            }
        }

        class DelMailRes : s2c_del_mail_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(id, 32);
                return Rpc(this, 158, bita);
            }
        }

        class EnterLvlRes : s2c_enter_lvl_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(llid, 32);
                bita.write_uint(ltpid, 16);
                bita.write_uint(diff_lvl, 8);
                bita.write_uint(end_tm, 32);
                bita.write_uint(sidept == null ? 0u : (uint)sidept.Count, 8);
                if (sidept != null)
                    foreach (msg_level_sidept e in sidept)
                        Write(bita, e);
                return Rpc(this, 242, bita);
            }
        }

        class GetBuddyOlRes : s2c_get_buddy_ol_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(type, 8);
                bita.write_uint(buddy == null ? 0u : (uint)buddy.Count, 8);
                if (buddy != null)
                    foreach (buddy_ol e in buddy)
                        Write(bita, e);
                return Rpc(this, 174, bita);
            }
        }

        class GetBuddyRes : s2c_get_buddy_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(type, 8);
                bita.write_uint(buddy == null ? 0u : (uint)buddy.Count, 8);
                if (buddy != null)
                    foreach (msg_buddy e in buddy)
                        Write(bita, e);
                return Rpc(this, 172, bita);
            }
        }

        class GetFinedMisStateRes : s2c_get_fined_mis_state_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(fined == null ? 0u : (uint)fined.Count, 12);
                if (fined != null)
                    foreach (uint e in fined)
                        bita.write_uint(e, 32);
                bita.write_uint(fintars == null ? 0u : (uint)fintars.Count, 10);
                if (fintars != null)
                    foreach (uint e in fintars)
                        bita.write_uint(e, 32);
                return Rpc(this, 112, bita);
            }
        }

        class GetItemsRes : s2c_get_items_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(itm == null ? 0u : (uint)itm.Count, 10);
                if (itm != null)
                    foreach (EquipInfo e in itm)
                        Write(bita, e);
                bita.write_uint(eqp == null ? 0u : (uint)eqp.Count, 5);
                if (eqp != null)
                    foreach (EquipInfo e in eqp)
                        Write(bita, e);
                bita.write_uint(maxi, 8);
                return Rpc(this, 65, bita);
            }
        }

        class GetLvlInfoRes : s2c_get_lvl_info_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(lvls == null ? 0u : (uint)lvls.Count, 8);
                if (lvls != null)
                    foreach (msg_lvl_cnt e in lvls)
                        Write(bita, e);
                return Rpc(this, 244, bita);
            }
        }

        class GetMail : s2c_get_mail
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(id, 32);
                bita.write_uint(glbmail, 8);
                bita.write_str(title);
                bita.write_str(msg);
                bita.write_uint(frmcid, 32);
                bita.write_str(frmnm);
                bita.write_uint(flag, 8);
                bita.write_uint(tm, 32);
                bita.write_bool(itm != null);
                if (itm != null)
                {
                    bita.write_uint(itm.bndyb, 32);
                    bita.write_uint(itm.gld, 32);
                    bita.write_uint(itm.itm == null ? 0u : (uint)itm.itm.Count, 8);
                    if (itm.itm != null)
                    {
                        foreach (s2c_get_mail.itmCC e in itm.itm)
                        {
                            bita.write_uint(e.id, 16);
                            bita.write_uint(e.cnt, 16);
                        }
                    }
                    bita.write_uint(itm.eqp == null ? 0u : (uint)itm.eqp.Count, 8);
                    if (itm.eqp != null)
                    {
                        foreach (s2c_get_mail.eqpC e in itm.eqp)
                        {
                            bita.write_uint(e.id, 16);
                            bita.write_uint(e.flvl, 8);
                        }
                    }
                }
                return Rpc(this, 153, bita);
            }
        }

        class GetMailItemRes : s2c_get_mail_item_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(id, 32);
                return Rpc(this, 157, bita);
            }
        }

        class GetMailList : s2c_get_mail_list
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(glbmail, 8);
                bita.write_uint(mails == null ? 0u : (uint)mails.Count, 16);
                if (mails != null)
                    foreach (NetSocket.Request.mails e in mails)
                        Write(bita, e);
                return Rpc(this, 152, bita);
            }
        }

        class GetMisLineStateRes : s2c_get_mis_line_state_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(misids == null ? 0u : (uint)misids.Count, 6);
                if (misids != null)
                    foreach (uint e in misids)
                        bita.write_uint(e, 32);
                return Rpc(this, 114, bita);
            }
        }

        class GetPubedTeamRes : s2c_get_pubed_team_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(ltpid, 16);
                bita.write_uint(total_cnt, 16);
                bita.write_uint(idx_begin, 16);
                bita.write_uint(teaminfo == null ? 0u : (uint)teaminfo.Count, 8);
                if (teaminfo != null)
                    foreach (team_info e in teaminfo)
                        Write(bita, e);
                return Rpc(this, 131, bita);
            }
        }

        class InviteJoinTeam : s2c_invite_join_team
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_str(name);
                return Rpc(this, 125, bita);
            }
        }

        class JoinTeamReq : s2c_join_team_req
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_str(name);
                bita.write_uint(carr, 8);
                bita.write_uint(sex, 8);
                bita.write_uint(camp, 8);
                bita.write_uint(level, 16);
                bita.write_uint(vip, 8);
                return Rpc(this, 121, bita);
            }
        }

        class LeaveTeam : s2c_leave_team
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_bool(kick);
                return Rpc(this, 124, bita);
            }
        }

        class PlayerJoinTeam : s2c_player_join_team
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_str(name);
                bita.write_uint(carr, 8);
                bita.write_uint(sex, 8);
                bita.write_uint(camp, 8);
                bita.write_uint(level, 16);
                bita.write_uint(vip, 8);
                bita.write_uint(combpt, 32);
                return Rpc(this, 134, bita);
            }
        }

        class PublishTeamRes : s2c_publish_team_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_int(res, 16);
                return Rpc(this, 128, bita);
            }
        }

        class RefuseInviteJoinTeam : s2c_refuse_invite_join_team
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_str(name);
                return Rpc(this, 127, bita);
            }
        }

        class RefuseJoinTeamReq : s2c_refuse_join_team_req
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(team_id, 32);
                bita.write_str(name);
                return Rpc(this, 123, bita);
            }
        }

        class RmvBuddyRes : s2c_rmv_buddy_res
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_uint(type, 8);
                return Rpc(this, 171, bita);
            }
        }

        class TeamChange : s2c_team_change
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_uint(cid, 32);
                bita.write_uint(teamid, 32);
                return Rpc(this, 136, bita);
            }
        }

        class TeamSetting : s2c_team_setting
        {
            public override byte[] writebyte()
            {
                base.writebyte();
                BitsArray bita = new BitsArray();
                bita.write_bool(dir_join);
                bita.write_uint(ltpid, 32);
                return Rpc(this, 119, bita);
            }
        }

        // ---- the data classes of these replies, written the way the game's classes read them ----

        static void Write(BitsArray bita, EquipInfo e)
        {
            bita.write_uint(e.id, 32);
            bita.write_uint(e.tpid, 16);
            bita.write_bool(e.bnd);
            bita.write_uint(e.cnt, 10);
            bita.write_uint(e.flvl, 5);
        }

        static void Write(BitsArray bita, msg_buddy e)
        {
            bita.write_uint(e.fcid, 32);
            bita.write_str(e.name);
            bita.write_uint(e.carr, 8);
            bita.write_int(e.sex, 8);
            bita.write_uint(e.camp, 8);
            bita.write_int(e.lvl, 16);
            bita.write_uint(e.carrlvl, 8);
            bita.write_uint(e.combpt, 32);
            bita.write_int(e.online, 8);
        }

        static void Write(BitsArray bita, buddy_ol e)
        {
            bita.write_uint(e.fcid, 32);
            bita.write_bool(e.online);
        }

        static void Write(BitsArray bita, msg_lvl_cnt e)
        {
            bita.write_uint(e.ltpid, 16);
            bita.write_uint(e.diff_lvl, 8);
            bita.write_uint(e.cnt, 16);
            bita.write_uint(e.bcnt, 16);
            bita.write_uint(e.score, 8);
        }

        static void Write(BitsArray bita, team_info e)
        {
            bita.write_uint(e.tid, 32);
            bita.write_uint(e.ltpid, 16);
            bita.write_uint(e.ldiff, 8);
            bita.write_uint(e.curcnt, 8);
            bita.write_uint(e.camp, 8);
            bita.write_str(e.lname);
            bita.write_uint(e.lcarr, 8);
            bita.write_uint(e.lsex, 8);
            bita.write_uint(e.llevel, 16);
        }

        // a mail of the list, also the new mail of ServerState
        internal static void Write(BitsArray bita, NetSocket.Request.mails e)
        {
            bita.write_uint(e.id, 32);
            bita.write_uint(e.tp, 8);
            bita.write_uint(e.glbmail, 8);
            bita.write_str(e.title);
            bita.write_str(e.msg);
            bita.write_uint(e.frmcid, 32);
            bita.write_uint(e.flag, 8);
            bita.write_uint(e.tm, 32);
            bita.write_uint(e.itms_cnt, 8);
            bita.write_bool(e.itm != null);
            if (e.itm != null)
            {
                bita.write_uint(e.itm.bndyb, 32);
                bita.write_uint(e.itm.gld, 32);
                bita.write_uint(e.itm.itm == null ? 0u : (uint)e.itm.itm.Count, 8);
                if (e.itm.itm != null)
                    foreach (msg_itm i in e.itm.itm)
                        Write(bita, i);
                bita.write_uint(e.itm.eqp == null ? 0u : (uint)e.itm.eqp.Count, 8);
                if (e.itm.eqp != null)
                    foreach (msg_eqp q in e.itm.eqp)
                    {
                        bita.write_uint(q.id, 16);
                        bita.write_uint(q.flvl, 8);
                    }
            }
        }
    }
}
