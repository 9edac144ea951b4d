using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The world, run by the host's typed commands: NPCs, the mission track and dialogue, a jump, map links, lines;
// and the stand-in server's world rules.
[Collection("engine")]
public class WorldAreaTests
{
    static StandInServer EnterWorld()
    {
        StandInServer server = TestWorld.LoginStep(900);
        Program.Command("type LoginPanel/login/_username test");
        Program.Command("type LoginPanel/login/_password " + server.Settings.Password);
        Program.Command("click LoginPanel/login/btn_Login");
        Assert.True(Until(() => LoginPanel.Instance.notice.activeSelf || LoginPanel.Instance.waitPanel.activeSelf));
        Program.Command("click LoginPanel/notice/btn_close");
        Until(() => Time.realtimeSinceStartup > 1.1f);
        Program.Command("click LoginPanel/waitPanel/btn_quick");
        Assert.True(Until(() => GameObject.Find("CharacterBuilder/mCharBuilderPanel/btn_creat") != null));
        Program.Command("type CharacterBuilder/mCharBuilderPanel/playerName hero");
        Program.Command("click CharacterBuilder/mCharBuilderPanel/btn_creat");
        Assert.True(Until(() => Track().Contains("first_talk")));
        Assert.True(Until(() => GameObject.Find("ManagerControl/npcParent/NPC_101") != null && GameObject.Find("ManagerControl/npcParent/NPC_101").transform.position == new Vector3(35, 0, 35)));
        Program.Run(30);
        return server;
    }

    static bool Until(Func<bool> done, int frames = 900)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Program.Run(1);
        }
        return done();
    }

    static void Stop(StandInServer server)
    {
        NetworkManager.ClientHandle.Disconnect();
        server.Stop();
        Engine.Reset();
        SystemManager.serverList.Clear();
    }

    static string Track()
    {
        GameObject go = GameObject.Find("GUIManager/MainGUIPanel/taskTrackLabel");
        return go != null ? go.GetComponent<UILabel>().text : string.Empty;
    }

    static Vector3 Player()
    {
        return PlayController.Instance.CacheTrans.position;
    }

    [Fact]
    public void NpcsNearTheStartAJumpAndTheTalkMissionFromTheTrack()
    {
        StandInServer server = EnterWorld();
        try
        {
            // the near NPC stands, the far one waits until the player comes close
            Assert.Null(GameObject.Find("ManagerControl/npcParent/NPC_102"));
            Assert.Equal(Player(), GameObject.Find("FreeLookCam").transform.position);

            // walking over the cross point two grids behind, the server makes the player jump ahead
            PlayController.Instance.components.aiMgr.MoveToPt(32, 28, 0);
            Assert.True(Until(() => Player().z == 24f));

            // the track walks the player to the mission's NPC; accepted, then handed in at the smith
            Program.Command("click GUIManager/MainGUIPanel/taskTrackLabel");
            Assert.True(Until(() => GUIManager.NpcPanel.IsShow() && GUIManager.NpcPanel.curNpc == 101));
            Program.Command("click GUIManager/NpcPanel/btnMission");
            Assert.True(Until(() => GUIManager.NpcPanel.IsShow() && GUIManager.NpcPanel.curNpc == 102));
            Assert.NotNull(GameObject.Find("ManagerControl/npcParent/NPC_102"));
            Assert.Equal("完成任务", GUIManager.NpcPanel.btnMissionLabel.text);
            Program.Command("click GUIManager/NpcPanel/btnMission");
            Assert.True(Until(() => Track().Contains("gather_herbs")));
            Assert.Contains(10001u, server.State.RoleOf(PlayerManager.characterInfo.cid).fined);
        }
        finally
        {
            Stop(server);
        }
    }

    [Fact]
    public void MapLinksBothWaysAndTheChosenLine()
    {
        StandInServer server = EnterWorld();
        try
        {
            // the link at the east edge leads to the outskirts, the one at their west edge back
            PlayController.Instance.components.aiMgr.MoveToPt(60, 32, 0);
            Assert.True(Until(() => MapManager.Instance.currentId == 2 && GameObject.Find("ManagerControl/npcParent/NPC_201") != null, 3000));
            Assert.Equal("郊外", GUIManager.PadSceneName.sceneName.text);
            Assert.Equal(new Vector3(6, 0, 32), Player());
            Program.Run(30);
            PlayController.Instance.components.aiMgr.MoveToPt(3, 32, 0);
            Assert.True(Until(() => MapManager.Instance.currentId == 1 && Player() == new Vector3(57, 0, 32)));

            // the map screen lists the map's three lines; the second chosen, the screen shows it
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_map");
            Assert.Equal("新手村 1线", GUIManager.MapPanel.mapName.text);
            Assert.Equal("3线", GameObject.Find("GUIManager/MapPanel/lineGrid/line2/lineword").GetComponent<UILabel>().text);
            Program.Command("click GUIManager/MapPanel/lineGrid/line1");
            Program.Command("click GUIManager/MapPanel/btn_changeline");
            Assert.True(Until(() => MapManager.Instance.currentGpid == 2));
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_map");
            Assert.Equal("新手村 2线", GUIManager.MapPanel.mapName.text);
        }
        finally
        {
            Stop(server);
        }
    }

    // The server alone: a character on map 1 at the start, what it is sent
    sealed class Alone
    {
        public GameRequests server;
        public ServerState state = new ServerState();
        public ServerState.Role role;
        public List<Protocol_base> sent = new List<Protocol_base>();

        public Alone()
        {
            ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
            role = state.RoleOf((uint)state.CreateChar(state.Register("w", "w"), "hero", 1, 1, 0, 1, 3200, 3200).cid);
            state.SetOnline(role.cid, msg => sent.Add(msg));
            server = new GameRequests(s, state);
            server.Enter(role);
            sent.Clear();
        }

        // an rpc request, as the client's frame carries it
        public void Rpc(Protocol_base msg)
        {
            byte[] data = msg.writebyte();
            PkgReader.Frame f = new PkgReader(PkgReader.C2S_TYPE_BASE, PkgReader.C2S_RPC_BASE).Push(data, 0, data.Length)[0];
            server.Handle(role, f.id, new Dictionary<string, object> { { "bits", new BitsArray(f.body) } });
        }

        public void Stop(uint x, uint y)
        {
            Rpc(new c2s_stop { x = x, y = y });
        }

        public void Send(ushort id, params object[] kv)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                d[(string)kv[i]] = kv[i + 1];
            }
            server.Handle(role, id, d);
        }
    }

    [Fact]
    public void StopOnALinkBeginsTheChangeWhichEndsOnTheLinksMap()
    {
        Alone a = new Alone();
        a.Stop(5700, 3200);
        Assert.Empty(a.sent);
        a.Send(c2s_end_change_map.t_msg_type);
        Assert.Empty(a.sent);
        a.Stop(5950, 3310);
        Assert.IsAssignableFrom<s2c_begin_change_map_res>(Assert.Single(a.sent));
        a.Send(c2s_change_line.t_msg_type, "idx", 1u);
        a.Send(c2s_end_change_map.t_msg_type);
        s2c_ret_map_change to = Assert.IsAssignableFrom<s2c_ret_map_change>(a.sent[1]);
        Assert.Equal(new uint[] { 2, 600, 3200, 1 }, new uint[] { to.mapid, to.x, to.y, to.gpid });
        // the new map's monsters come with it
        Assert.IsAssignableFrom<s2c_monster_enter_zone>(a.sent[2]);
        Assert.Equal(3, a.sent.Count);
    }

    [Fact]
    public void OnlyTheMapsLinesOtherThanTheCurrentOneAreChosen()
    {
        Alone a = new Alone();
        a.Send(c2s_change_line.t_msg_type, "idx", 3u);
        a.Send(c2s_change_line.t_msg_type, "idx", 0u);
        Assert.Empty(a.sent);
        a.Send(c2s_change_line.t_msg_type, "idx", 2u);
        a.Send(c2s_end_change_map.t_msg_type);
        Assert.Equal(3u, Assert.IsAssignableFrom<s2c_line_change>(a.sent[1]).gpid);
        s2c_ret_map_change to = Assert.IsAssignableFrom<s2c_ret_map_change>(a.sent[2]);
        Assert.Equal(new uint[] { 1, 3200, 3200, 3 }, new uint[] { to.mapid, to.x, to.y, to.gpid });
    }

    [Fact]
    public void CrossPointsSendTheJumpAndTheLanding()
    {
        Alone a = new Alone();
        a.Stop(3250, 3050);
        s2c_trig_eff jump = Assert.IsAssignableFrom<s2c_trig_eff>(Assert.Single(a.sent));
        Assert.Equal(new int[] { 1, 32, 24 }, new int[] { (int)jump.cross.cross_id, jump.cross.to_x, jump.cross.to_y });
        Assert.Equal(2400u, a.role.y);
    }

    [Fact]
    public void CollectingCountsOnlyInTheAcceptedMissionsAreaUpToItsCount()
    {
        Alone a = new Alone();
        a.Send(c2s_collect_area_itm.t_msg_type, "area_id", 0u);
        Assert.Empty(a.sent);
        a.role.accepted.Add(10003);
        a.Send(c2s_collect_area_itm.t_msg_type, "area_id", 1u);
        Assert.Empty(a.sent);
        a.Send(c2s_collect_area_itm.t_msg_type, "area_id", 0u);
        a.Send(c2s_collect_area_itm.t_msg_type, "area_id", 0u);
        s2c_mis_data_modify mod = Assert.IsAssignableFrom<s2c_mis_data_modify>(Assert.Single(a.sent));
        Assert.Equal(10003u, mod.misid);
        Assert.Equal(1u, Assert.Single(mod.colm).cnt);
    }

    [Fact]
    public void KillsOfTheMissionsMonsterCountUpToItsCount()
    {
        Alone a = new Alone();
        a.role.accepted.Add(10002);
        ServerState.Monster wolf = null;
        foreach (ServerState.Monster m in a.state.Monsters.Values)
        {
            wolf = m.mid == 2002 && m.mapid == 1 ? m : wolf;
        }
        for (int i = 0; i < 50 && wolf.hp > 0; i++)
        {
            a.Rpc(new c2s_attack { to_iid = wolf.iid });
        }
        s2c_mis_data_modify mod = (s2c_mis_data_modify)a.sent.Find(m => m is s2c_mis_data_modify);
        Assert.Equal(2002u, Assert.Single(mod.km).id);
        Assert.Equal(1u, mod.km[0].cnt);
    }
}
