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
    static string Track()
    {
        GameObject go = GameObject.Find("GUIManager/MainGUIPanel/taskTrackLabel");
        // Empty when the label isn't there yet, so Contains checks inside Until keep waiting
        // instead of throwing.
        return go != null ? go.GetComponent<UILabel>().text : string.Empty;
    }

    static Vector3 Player()
    {
        return PlayController.Instance.CacheTrans.position;
    }

    [Fact]
    public void TheKeysWalkThePlayerACrossPointJumpsItAndAWallAndTheMapsEdgeStopIt()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // The camera rig starts on the player.
            Assert.Equal(Player(), GameObject.Find("FreeLookCam").transform.position);
            // S walks south; the cross point two grids behind the start makes the player jump ahead
            for (int i = 0; i < 8; i++)
            {
                Program.Command("key S");
            }
            // Unity's Vector3 == allows only a tiny tolerance, so the jump must land exactly on
            // (32, 0, 24).
            Assert.True(TestWorld.Until(() => Player() == new Vector3(32, 0, 24)));
            // W: the wall the jump went over stops the player
            for (int i = 0; i < 20; i++)
            {
                Program.Command("key W");
            }
            Program.Run(10);
            // Past the landing point, but short of the wall at z 28.
            Assert.True(Player().z > 24f && Player().z < 28f, "at " + Player());
            // S walks south as far as the map goes, not off it
            for (int i = 0; i < 200; i++)
            {
                Program.Command("key S");
            }
            Program.Run(10);
            // 200 presses are far more than the map's depth; z stays at or above 0.
            Assert.True(Player().z >= 0f && Player().z < 3f, "at " + Player());
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheTrackLeadsToTheMissionsNpcsAndAHandedInMissionPaysItsAward()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // the task screen lists the mission line on its first opening
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_task");
            // Unity names an instantiated copy with "(Clone)" after its template.
            Assert.Contains("拜见铁匠", TestWorld.Label("GUIManager/TaskPanel/misParent/Template_mis0(Clone)/content"));
            Assert.Equal("前往", TestWorld.Label("GUIManager/TaskPanel/btn_go_label"));
            TestWorld.Click("GUIManager/TaskPanel/btn_close");
            // the near NPC stands, the far one waits until the player comes close
            Assert.Null(GameObject.Find("ManagerControl/npcParent/NPC_102"));

            // the track walks the player to the mission's NPC; accepted, then handed in at the smith
            Program.Command("click GUIManager/MainGUIPanel/taskTrackLabel");
            // The track first leads to NPC 101; its mission button sends the player on to NPC 102.
            Assert.True(TestWorld.Until(() => GUIManager.NpcPanel.IsShow() && GUIManager.NpcPanel.curNpc == 101));
            Program.Command("click GUIManager/NpcPanel/btnMission");
            Assert.True(TestWorld.Until(() => GUIManager.NpcPanel.IsShow() && GUIManager.NpcPanel.curNpc == 102));
            Assert.NotNull(GameObject.Find("ManagerControl/npcParent/NPC_102"));
            Assert.Equal("完成任务", GUIManager.NpcPanel.btnMissionLabel.text);
            Program.Command("click GUIManager/NpcPanel/btnMission");
            Assert.True(TestWorld.Until(() => Track().Contains("采集草药")));
            // the level link reads the level and the entries left of its day's 2
            Assert.Contains("[url=openui_CopyMap_1]经验副本(剩余2次)[/url]", Track());
            // the handed-in mission pays its award
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/expLabel") == "100/1000"));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void MapLinksBothWaysAndTheChosenLine()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // the link at the east edge leads to the outskirts, the one at their west edge back
            PlayController.Instance.components.aiMgr.MoveToPt(60, 32, 0);
            // Crossing maps takes longer than other steps, hence the wait of 3000.
            Assert.True(TestWorld.Until(() => MapManager.Instance.currentId == 2 && GameObject.Find("ManagerControl/npcParent/NPC_201") != null, 3000));
            Assert.Equal("郊外", GUIManager.PadSceneName.sceneName.text);
            // The link sets the player at (6, 0, 32) on the outskirts.
            Assert.Equal(new Vector3(6, 0, 32), Player());
            Program.Run(30);
            // a line changed right after the map change keeps the new map's place
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_map");
            Program.Command("click GUIManager/MapPanel/lineGrid/line1");
            Program.Command("click GUIManager/MapPanel/btn_changeline");
            // Lines are numbered from 0 in the grid: line1 is gpid 2, shown as "2线".
            Assert.True(TestWorld.Until(() => MapManager.Instance.currentGpid == 2 && !SystemManager.IsChangingMap));
            Program.Run(30);
            Assert.Equal(2, (int)MapManager.Instance.currentId);
            // The line change keeps map 2 and the same point.
            Assert.Equal(new Vector3(6, 0, 32), Player());
            // the cross point by the scout flies the player to its end point
            PlayController.Instance.components.aiMgr.MoveToPt(12, 34, 0);
            Assert.True(TestWorld.Until(() => Player() == new Vector3(20, 0, 44)));
            Program.Run(30);
            PlayController.Instance.components.aiMgr.MoveToPt(3, 32, 0);
            // The west edge link returns to map 1 at (57, 0, 32).
            Assert.True(TestWorld.Until(() => MapManager.Instance.currentId == 1 && Player() == new Vector3(57, 0, 32)));

            // the map screen lists the map's three lines; the second chosen, the screen shows it
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_map");
            Assert.Equal("新手村 1线", GUIManager.MapPanel.mapName.text);
            // line2, the third child, reads "3线".
            Assert.Equal("3线", GameObject.Find("GUIManager/MapPanel/lineGrid/line2/lineword").GetComponent<UILabel>().text);
            Program.Command("click GUIManager/MapPanel/lineGrid/line1");
            Program.Command("click GUIManager/MapPanel/btn_changeline");
            Assert.True(TestWorld.Until(() => MapManager.Instance.currentGpid == 2));
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_map");
            Assert.Equal("新手村 2线", GUIManager.MapPanel.mapName.text);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheDailyRepeatMissionIsListedRefreshedForGoldAcceptedDoneAndPaid()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_task");
            TestWorld.Click("GUIManager/TaskPanel/toggleCont/btn_toggle_3");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/TaskPanel/misDesc").Contains("AutoMis_20002")));
            // the first refresh is free, the next costs gold; each adds a star
            TestWorld.Click("GUIManager/TaskPanel/btn_reFresh");
            // The free refresh lights the second star and leaves the gold at 1000.
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/TaskPanel/starCont/star2").GetComponent<UISprite>().spriteName == "星星1"));
            Assert.Equal("1000", GUIManager.MainGUIPanel.goldLabel.text);
            TestWorld.Click("GUIManager/TaskPanel/btn_reFresh");
            // The second refresh costs 100: 1000 → 900.
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.goldLabel.text == "900"));
            TestWorld.Click("GUIManager/TaskPanel/btn_go");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/TaskPanel/btn_go_label") == "前往"));
            TestWorld.Click("GUIManager/TaskPanel/btn_go");
            // Doing the mission takes long, hence the wait of 1800.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/TaskPanel/btn_go_label") == "完成任务", 1800));
            // Read before handing in, so the award shows as a change of the label.
            string exp = TestWorld.Label("GUIManager/MainGUIPanel/expLabel");
            TestWorld.Click("GUIManager/TaskPanel/btn_go");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/expLabel") != exp && TestWorld.Label("GUIManager/TaskPanel/misDesc") == "今日任务已完成"));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
