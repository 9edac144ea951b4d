using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("engine")]
public class SocialTests
{
    // Another player on the same server: what it is sent is kept; its requests go to the server's handler.
    class Other
    {
        public ServerState.Role role;
        public List<Protocol_base> got = new List<Protocol_base>();
        public T Last<T>() where T : Protocol_base { return (T)got.FindLast(m => m is T); }
    }

    static Other Join(ServerState state, string name, bool online = true)
    {
        CharInfo c = state.CreateChar(state.Register(name, name), name, 1, 0, 0, 1, 50, 50);
        Other o = new Other { role = state.RoleOf((uint)c.cid) };
        if (online)
        {
            state.SetOnline(o.role.cid, o.got.Add);
        }
        return o;
    }

    static Dictionary<string, object> Args(params object[] kv)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i < kv.Length; i += 2)
        {
            d[(string)kv[i]] = kv[i + 1];
        }
        return d;
    }

    static bool StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 1500 && !done(); i++)
        {
            Engine.Step();
            System.Threading.Thread.Sleep((int)(Engine.FrameTime * 1000f));
        }
        return done();
    }

    static int FreePort()
    {
        System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static void Click(string path)
    {
        GameObject.Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.Step();
    }

    [Fact]
    public void FriendTeamPrivateChatAndWelcomeMailWithASecondPlayer()
    {
        ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        s.HttpPort = FreePort();
        s.TcpPort = FreePort();
        StandInServer server = new StandInServer(s);
        server.Start();
        Engine.Reset();
        Scenes.Server = s;
        Scenes.Register();
        try
        {
            // a fresh start: no server list from an earlier login, so the login page shows
            SystemManager.serverList.Clear();
            SceneManager.LoadScene("LoginStep");
            Engine.Step();
            Assert.True(StepUntil(() => LoginPanel.Instance != null && GameManager.AssetbundleNewInitialized));
            LoginPanel.Instance._username.value = s.Account;
            LoginPanel.Instance._password.value = s.Password;
            Click("LoginPanel/login/btn_Login");
            Assert.True(StepUntil(() => LoginPanel.Instance.notice.activeSelf || LoginPanel.Instance.waitPanel.activeSelf));
            LoginPanel.Instance.OnClickCloseNotice();
            StepUntil(() => Time.realtimeSinceStartup > 1.1f);
            Click("LoginPanel/waitPanel/btn_quick");
            Assert.True(StepUntil(() => CharacterBuilder.instance != null));
            CharacterBuilder.instance.playerName.value = "hero";
            Click("CharacterBuilder/mCharBuilderPanel/btn_creat");
            Assert.True(StepUntil(() => MapManager.Instance != null && !SystemManager.IsChangingMap && GUIManager.MainGUIPanel.gameObject.activeSelf));
            uint hero = PlayerManager.characterInfo.cid;
            Other bob = Join(server.State, "bob");
            GameRequests bobReq = new GameRequests(s, server.State);

            // friends: add by name (bob is not in view), bob befriends back, the list shows him online
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/Toggle_4");
            Click("GUIManager/FriendPanel/btn_add");
            GUIManager.FriendPanel.friendName.value = "bob";
            Click("GUIManager/FriendPanel/addfriendPanel/btn_sure");
            Assert.True(StepUntil(() => bob.Last<s2c_become_buddy>() != null && GameDataManager.buddyData.getBuddyCnt(1) == 1));
            bobReq.Handle(bob.role, c2s_add_buddy.t_msg_type, Args("cid", hero, "type", 1u));
            Click("GUIManager/FriendPanel/Toggle_1");
            Assert.True(StepUntil(() => GameDataManager.buddyData.getOLBuddyCnt(1) == 1));

            // team: create, invite the friend, he accepts, hero hands over the lead, bob kicks hero
            Click("GUIManager/MainGUIPanel/teamBtn");
            Click("GUIManager/TeamScript/CreatTeamBtn");
            Assert.True(StepUntil(() => GameDataManager.teamData.team_id != 0));
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            Click("GUIManager/FriendPanel/FriendOptPanel/btn_invite");
            Assert.True(StepUntil(() => bob.Last<s2c_invite_join_team>() != null));
            bobReq.Handle(bob.role, c2s_cofirm_invite_join_team.t_msg_type, Args("cid", hero, "cofirmed", true));
            Assert.True(StepUntil(() => GUIManager.MainGUIPanel.teamLabel.text.Contains("bob")));
            Assert.Equal(2, bob.Last<s2c_join_team_res>().plys.Count);
            Click("GUIManager/MainGUIPanel/teamContainer");
            Click("GUIManager/TeamScript/teamMember1");
            Click("GUIManager/UIToolTipManager/ToolCheckInfoTip/promoteToCap");
            Assert.True(StepUntil(() => GameDataManager.teamData.team_leader == bob.role.cid));
            bobReq.Handle(bob.role, c2s_kick_team_member.t_msg_type, Args("cid", hero));
            Assert.True(StepUntil(() => GameDataManager.teamData.team_id == 0 && GUIManager.MainGUIPanel.teamLabel.text == string.Empty));

            // private chat reaches bob only through his cid; removing him reaches both lists
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            Click("GUIManager/FriendPanel/FriendOptPanel/btn_private");
            GUIManager.chattingroomPanel.input.value = "hello bob";
            Assert.True(StepUntil(() => GUIManager.chattingroomPanel.privateChatCid == bob.role.cid));
            Click("GUIManager/chattingroomPanel/btn_send");
            Assert.True(StepUntil(() => bob.Last<s2c_chat_msg>() != null && GUIManager.chattingroomPanel.msgLabel.text == "hello bob"));
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            Click("GUIManager/FriendPanel/FriendOptPanel/btn_del");
            Assert.True(StepUntil(() => GameDataManager.buddyData.getBuddyCnt(1) == 0 && bob.Last<s2c_rmv_buddy_res>() != null));
            Assert.Empty(bob.role.buddies[1]);

            // mail: the welcome mail opens, its item goes into the bag, then it is deleted
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_mail");
            Click("GUIManager/mailPanel/mailParant/template_mail0(Clone)");
            Assert.True(StepUntil(() => GUIManager.MailPanel.mailTitle.text == server.State.WelcomeTitle));
            Click("GUIManager/mailPanel/btn_get");
            Assert.True(StepUntil(() => GameDataManager.mailData._mail_list[0].itms_cnt == 0));
            Assert.True(server.State.RoleOf(hero).bag.Exists(i => i.tpid == server.State.WelcomeItem));
            Click("GUIManager/mailPanel/btn_del");
            Click("GUIManager/UIToolTipManager/ToolSystemTip/btnSure");
            Assert.True(StepUntil(() => GameDataManager.mailData._mail_list.Count == 0));
        }
        finally
        {
            SystemManager.serverList.Clear();
            NetworkManager.ClientHandle.Disconnect();
            server.Stop();
            Engine.Reset();
        }
    }

    [Fact]
    public void InvitesReachOnlyOnlinePlayersAndOnlyTheLeaderHandsOver()
    {
        ServerState state = new ServerState();
        GameRequests req = new GameRequests(new ServerSettings(), state);
        Other a = Join(state, "a");
        Other b = Join(state, "b");
        Other off = Join(state, "off", false);
        req.Handle(a.role, c2s_create_team.t_msg_type, Args("tp", 1u));
        req.Handle(a.role, c2s_invite_join_team.t_msg_type, Args("cid", off.role.cid));
        Assert.Empty(off.role.invitedBy);
        req.Handle(a.role, c2s_invite_join_team.t_msg_type, Args("cid", b.role.cid));
        req.Handle(b.role, c2s_cofirm_invite_join_team.t_msg_type, Args("cid", a.role.cid, "cofirmed", true));
        req.Handle(b.role, c2s_change_team_leader.t_msg_type, Args("cid", b.role.cid));
        Assert.Null(b.Last<s2c_change_team_leader>());
        req.Handle(a.role, c2s_change_team_leader.t_msg_type, Args("cid", b.role.cid));
        Assert.Equal(b.role.cid, a.Last<s2c_change_team_leader>().cid);
    }

    [Fact]
    public void PlayersOnOneMapSeeEachOtherComeAndGoAndNotThoseElsewhere()
    {
        ServerState state = new ServerState();
        GameRequests req = new GameRequests(new ServerSettings(), state);
        Other a = Join(state, "a");
        Other far = Join(state, "far");
        far.role.mapid = 2;
        req.Enter(a.role);
        Other b = Join(state, "b");
        req.Enter(b.role);
        Assert.Equal("b", a.Last<s2c_player_enter_zone>().plys[0].name);
        Assert.Equal("a", b.Last<s2c_player_enter_zone>().plys[0].name);
        Assert.Single(b.Last<s2c_player_enter_zone>().plys);
        Assert.Null(far.Last<s2c_player_enter_zone>());
        req.LeaveSight(b.role);
        Assert.Equal(b.role.cid, a.Last<s2c_sprite_leave_zone>().iidary[0]);
    }

    [Fact]
    public void NameLookupFindsCharactersOutOfTheGameOnlyWithNeeddb()
    {
        ServerState state = new ServerState();
        GameRequests req = new GameRequests(new ServerSettings(), state);
        Other a = Join(state, "a");
        Other off = Join(state, "off", false);
        req.Handle(a.role, c2s_get_cid_by_name.t_msg_type, Args("name", "off", "needdb", false));
        Assert.Equal(0u, a.Last<s2c_get_user_cid_res>().cid);
        req.Handle(a.role, c2s_get_cid_by_name.t_msg_type, Args("name", "off", "needdb", true));
        Assert.Equal(off.role.cid, a.Last<s2c_get_user_cid_res>().cid);
    }

    [Fact]
    public void TheWelcomeMailComesOnce()
    {
        ServerState state = new ServerState();
        GameRequests req = new GameRequests(new ServerSettings(), state);
        Other a = Join(state, "a");
        req.Enter(a.role);
        req.Enter(a.role);
        Assert.Single(a.role.mails);
        Assert.Equal(state.WelcomeItem, a.role.mails[0].itm.itm[0].id);
    }

    [Fact]
    public void RoomsKeepTheirPasswordAndPassTheOwnerOn()
    {
        ServerState state = new ServerState();
        GameRequests req = new GameRequests(new ServerSettings(), state);
        Other a = Join(state, "a");
        Other b = Join(state, "b");
        req.Handle(a.role, c2s_room_operate.t_msg_type, Args("tp", 3u, "room", 2u));
        uint rid = a.Last<s2c_room_operate_res>().rid;
        req.Handle(a.role, c2s_room_operate.t_msg_type, Args("tp", 4u, "passwdkey", "k"));
        req.Handle(b.role, c2s_room_operate.t_msg_type, Args("tp", 5u, "rid", rid, "passwdkey", "x"));
        Assert.Null(b.Last<s2c_room_operate_res>());
        req.Handle(b.role, c2s_room_operate.t_msg_type, Args("tp", 5u, "rid", rid, "passwdkey", "k"));
        req.Handle(a.role, c2s_room_operate.t_msg_type, Args("tp", 6u));
        Assert.Equal(b.role.cid, b.Last<s2c_room_operate_res>().owner);
        req.Handle(b.role, c2s_room_operate.t_msg_type, Args("tp", 1u, "room", 2u));
        Assert.Single(b.Last<s2c_room_operate_res>().rooms);
    }
}
