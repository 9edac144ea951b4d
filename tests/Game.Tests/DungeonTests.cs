using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 副本: 副本地图进入, 各模式的引导, 结算面板, 爬塔下一层, 扫荡结果, 次数用完, 跨服大厅
[Collection("engine")]
public class DungeonTests
{
    private static uint Now
    {
        get { return (uint)(Connection.cur_server_tm / 1000); }
    }

    private static void Click(Transform parent, string path)
    {
        parent.Find(path).gameObject.SendMessage("OnClick");
    }

    private static void Enter(uint ltpid)
    {
        s2c_enter_lvl_res enter = new s2c_enter_lvl_res();
        enter.ltpid = ltpid;
        enter.llid = ltpid + 100;
        enter.diff_lvl = 1;
        enter.end_tm = Now + 600;
        TestWorld.Receive(enter);
    }

    [Fact]
    public void CopyMapEntersTheChosenLevel()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            Click(GUIManager.MainGUIPanel.transform, "FunctionBtns/btn_copymap");
            Pad_CopyMap copyMap = GUIManager.pad_CopyMap;
            Click(copyMap.cardGrid.transform, "2");
            Assert.Equal("试炼副本", copyMap.lvlDesc.text);
            Click(copyMap.transform, "enterBtn");
            Assert.Equal(4u, server.Request(c2s_create_lvl.t_msg_type)["ltpid"]);
            copyMap.ShowPad(false);
        }
    }

    [Fact]
    public void EachLevelModeOpensItsGuideAndTheExitLeavesAfterTheConfirm()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        UIToolDialogTip tip = TestWorld.Tips().ToolDialogTip;
        CopyGuidePanel guide = GUIManager.CopyGuidePanel;
        Dictionary<uint, GameObject> guides = new Dictionary<uint, GameObject>
        {
            { 2, guide.Simple }, { 3, guide.Tower }, { 5, guide.Battle }, { 6, guide.Point }, { 7, guide.Practice }, { 8, guide.ClanWar },
            { 9, guide.Fight }, { 10, guide.Pvp }, { 11, guide.Treasure }, { 12, guide.Marry }, { 13, guide.CrossBoss },
        };
        using (TestWorld.Server server = new TestWorld.Server())
        {
            foreach (KeyValuePair<uint, GameObject> g in guides)
            {
                Enter(g.Key);
                Assert.True(g.Value.activeSelf, "level " + g.Key);
            }
            //退出: 确认后离开副本
            Click(guide.Battle.transform, "btn_exit");
            tip.OnClickSure();
            server.Request(c2s_leave_lvl.t_msg_type);
            guide.ShowPad(false);
        }
    }

    [Fact]
    public void AWonLevelShowsStarsByItsTimeAndExitLeaves()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        CopyEndPanel end = GUIManager.CopyEndPanel;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            Enter(4);
            s2c_lvl_fin fin = new s2c_lvl_fin();
            fin.real_win = true;
            fin.close_tm = Now + 30;
            TestWorld.Receive(fin);
            Assert.True(end.SimplePage.activeSelf);
            //2分钟内: 3颗星, 经验和金币
            foreach (UISprite star in end.starParent.GetComponentsInChildren<UISprite>())
            {
                Assert.Equal("星星", star.spriteName);
            }
            Assert.Equal("300", end.bagitems[0].uiNum.text);
            Click(end.SimplePage.transform, "btn_exit");
            server.Request(c2s_leave_lvl.t_msg_type);
            end.ShowPad(false);
        }
    }

    [Fact]
    public void NextTowerFloorEntersTheFloorAfterTheOneWon()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        CopyEndPanel end = GUIManager.CopyEndPanel;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            uint level = PlayerManager.characterInfo.level;
            PlayerManager.characterInfo.level = 10;
            Enter(1);
            s2c_lvl_fin fin = new s2c_lvl_fin();
            fin.real_win = true;
            fin.close_tm = Now + 30;
            TestWorld.Receive(fin);
            Click(end.TowerToNextBtn.transform.parent, end.TowerToNextBtn.name);
            server.Request(c2s_leave_lvl.t_msg_type);
            TestWorld.Receive(new s2c_leave_lvl());
            //回到地图后
            SystemManager.instance.LoadingComplate();
            Assert.Equal(3u, server.Request(c2s_create_lvl.t_msg_type)["ltpid"]);
            Assert.False(end.GetToNext());
            end.ShowPad(false);
            PlayerManager.characterInfo.level = level;
        }
    }

    [Fact]
    public void SweepResultShowsTheSweptFloorsAwards()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            Click(GUIManager.MainGUIPanel.transform, "FunctionBtns/btn_copymap");
            Pad_CopyMap copyMap = GUIManager.pad_CopyMap;
            Click(copyMap.transform, "btn_sweep");
            s2c_ply_msg res = new s2c_ply_msg();
            res.tp = (uint)e_ply_msg_tp.e_ply_tower_sweep;
            res.cur_gate = 1;
            res.cur_step = 2;
            TestWorld.Receive(res);
            Assert.True(copyMap.towerReceiveAwd.gameObject.activeSelf);
            Assert.Equal("扫荡完成: 2层", copyMap.towerReceiveAwd.Desc.text);
            Assert.True(copyMap.nineSweepPanel.gameObject.activeSelf);
            Click(copyMap.towerReceiveAwd.transform, "btn_close");
            Assert.False(copyMap.towerReceiveAwd.gameObject.activeSelf);
            Assert.False(copyMap.nineSweepPanel.gameObject.activeSelf);
            copyMap.ShowPad(false);
        }
    }

    [Fact]
    public void EnteringWithTheDaysCountUsedAsksToPayTheCost()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        msg_lvl_cnt used = new msg_lvl_cnt();
        used.ltpid = 4;
        used.diff_lvl = 1;
        used.cnt = 1;
        s2c_get_lvl_info_res info = new s2c_get_lvl_info_res();
        info.lvls = new List<msg_lvl_cnt> { used };
        TestWorld.Receive(info);
        UIToolDialogTip tip = TestWorld.Tips().ToolDialogTip;
        GUIManager.ScriptEnter.EnterScript(4, 0);
        Assert.True(tip.gameObject.activeSelf);
        Assert.StartsWith("今日次数已用完", tip.title.text);
        using (TestWorld.Server server = new TestWorld.Server())
        {
            tip.OnClickSure();
            Assert.Equal(1, System.Convert.ToInt32(server.Request(c2s_create_lvl.t_msg_type)["cost_tp"]));
        }
    }

    [Fact]
    public void BossHallListsTheMapsBossesWithTheirAwards()
    {
        TestWorld.Database();
        MapManager.Instance.currentId = 1;
        Click(GUIManager.MainGUIPanel.transform, "FunctionBtns/btn_crossboss");
        crossServiceHall hall = GUIManager.crossServiceHall;
        Assert.True(hall.crossBoss[0].gameObject.activeSelf);
        Assert.False(hall.crossBoss[1].gameObject.activeSelf);
        Assert.Equal("30", hall.crossBoss[0].BossLevelLab.text);
        Assert.True(hall.crossBoss[0].UIFrame.activeSelf);
        Assert.True(hall.bossAwdCtr.BossDrop[0].gameObject.activeSelf);
        Assert.Equal("5", hall.bossAwdCtr.rankItems[0].items[0].uiNum.text);
        //说明打开时首领模型藏起
        TestWorld.Tips();
        Click(hall.transform, "btn_info");
        UIToolTextBossInfo info = UIToolTipManager.Instance.GetComponentInChildren<UIToolTextBossInfo>(true);
        Assert.True(info.gameObject.activeSelf);
        Assert.False(hall.crossBoss[0].modelBag.gameObject.activeSelf);
        Click(info.transform, "btn_close");
        Assert.True(hall.crossBoss[0].modelBag.gameObject.activeSelf);
        Click(hall.transform, "btn_close");
        Assert.False(hall.IsShow());
    }

    [Fact]
    public void ATowerFloorIsLeftByItsExitAfterTheConfirmAndAWonFloorShowsItsReward()
    {
        GameServer.StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            TestWorld.Click("GUIManager/Pad_CopyMap/enterBtn");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/CopyGuidePanel/Tower/btn_exit") != null && !SystemManager.IsChangingMap));
            TestWorld.Click("GUIManager/CopyGuidePanel/Tower/btn_exit");
            Assert.Equal("确定退出副本吗？", UIToolTipManager.Instance.ToolDialogTip.title.text);
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/CopyGuidePanel") == null && MapManager.Instance.currentId == server.Settings.StartMap && !SystemManager.IsChangingMap));

            // again, and won by auto-fight: the end page shows the floor's reward, which is in the bag
            Program.Run(30);
            int held = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            TestWorld.Click("GUIManager/Pad_CopyMap/enterBtn");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/CopyGuidePanel/Tower") != null && !SystemManager.IsChangingMap));
            TestWorld.Click("GUIManager/MainGUIPanel/autoGameSprite");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/CopyEndPanel/TowerItemsParent/TowerItem0") != null, 2700));
            Assert.True(PlayerManager.bagPacks.GetItemCount(101) > held);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
