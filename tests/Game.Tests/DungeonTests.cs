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
    /// <summary>
    /// Transform.Find resolves the path relative to parent and also finds inactive children, and
    /// SendMessage calls OnClick without any input. A missing path raises NullReferenceException
    /// here.
    /// </summary>
    private static void Click(Transform parent, string path)
    {
        parent.Find(path).gameObject.SendMessage("OnClick");
    }

    /// <summary>
    /// Builds the reply the server sends on entering a level. For example, ltpid 3 gives llid 103
    /// at difficulty 1, ending 600 seconds after TestWorld.Now.
    /// </summary>
    private static void Enter(uint ltpid)
    {
        s2c_enter_lvl_res enter = new s2c_enter_lvl_res();
        enter.ltpid = ltpid;
        enter.llid = ltpid + 100;
        enter.diff_lvl = 1;
        enter.end_tm = TestWorld.Now + 600;
        TestWorld.Receive(enter);
    }

    [Fact]
    public void EachLevelModeOpensItsGuideAndTheExitLeavesAfterTheConfirm()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        UIToolDialogTip tip = TestWorld.Tips().ToolDialogTip;
        CopyGuidePanel guide = GUIManager.CopyGuidePanel;
        // Maps each level mode's ltpid to the guide object that must be active once that mode is
        // entered.
        Dictionary<uint, GameObject> guides = new Dictionary<uint, GameObject>
        {
            { 2, guide.Simple }, { 3, guide.Tower }, { 5, guide.Battle }, { 6, guide.Point }, { 7, guide.Practice }, { 8, guide.ClanWar },
            { 9, guide.Fight }, { 10, guide.Pvp }, { 11, guide.Treasure }, { 12, guide.Marry }, { 13, guide.CrossBoss },
        };
        using (TestWorld.Server server = new TestWorld.Server())
        {
            // Each Enter replaces the level before it, and the matching guide must be active right
            // after its own enter message.
            foreach (KeyValuePair<uint, GameObject> g in guides)
            {
                Enter(g.Key);
                Assert.True(g.Value.activeSelf, "level " + g.Key);
            }
            //退出: 确认后离开副本
            Click(guide.Battle.transform, "btn_exit");
            tip.OnClickSure();
            server.Request(c2s_leave_lvl.t_msg_type);
            // The guide is hidden so later tests start without it showing.
            guide.ShowPad(false);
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
            // The hero's level is saved and set to 10 for this test, then restored at the end.
            uint level = PlayerManager.characterInfo.level;
            PlayerManager.characterInfo.level = 10;
            Enter(1);
            s2c_lvl_fin fin = new s2c_lvl_fin();
            fin.real_win = true;
            fin.close_tm = TestWorld.Now + 30;
            // A real win whose close time is 30 seconds away opens the end panel with the
            // next-floor button.
            TestWorld.Receive(fin);
            Click(end.TowerToNextBtn.transform.parent, end.TowerToNextBtn.name);
            server.Request(c2s_leave_lvl.t_msg_type);
            // The leave reply takes the client back to the world map. The next floor is created
            // only after loading finishes.
            TestWorld.Receive(new s2c_leave_lvl());
            //回到地图后
            SystemManager.instance.LoadingComplate();
            // After loading, the create request asks for ltpid 3 rather than the floor that was
            // just won. GetToNext is false once that request has been sent.
            Assert.Equal(3u, server.Request(c2s_create_lvl.t_msg_type)["ltpid"]);
            Assert.False(end.GetToNext());
            end.ShowPad(false);
            PlayerManager.characterInfo.level = level;
        }
    }

    [Fact]
    public void EnteringWithTheDaysCountUsedAsksToPayTheCost()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        // Level 4 at difficulty 1 is recorded as entered once, which uses up the day's count in
        // this setup.
        msg_lvl_cnt used = new msg_lvl_cnt();
        used.ltpid = 4;
        used.diff_lvl = 1;
        used.cnt = 1;
        s2c_get_lvl_info_res info = new s2c_get_lvl_info_res();
        info.lvls = new List<msg_lvl_cnt> { used };
        TestWorld.Receive(info);
        UIToolDialogTip tip = TestWorld.Tips().ToolDialogTip;
        // Entering now opens the dialog asking to pay, instead of creating the level.
        GUIManager.ScriptEnter.EnterScript(4, 0);
        Assert.True(tip.gameObject.activeSelf);
        Assert.StartsWith("今日次数已用完", tip.title.text);
        using (TestWorld.Server server = new TestWorld.Server())
        {
            tip.OnClickSure();
            // Confirming sends a create request with cost_tp 1. Convert.ToInt32 accepts whatever
            // numeric type the request field holds.
            Assert.Equal(1, System.Convert.ToInt32(server.Request(c2s_create_lvl.t_msg_type)["cost_tp"]));
        }
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    // the level entered and its map shown
    static bool InLevel()
    {
        // All three must hold: the level flag is set, the guide panel is active, and no map change
        // is in progress.
        return GameDataManager.levelData.in_level && Shown("GUIManager/CopyGuidePanel") && !SystemManager.IsChangingMap;
    }

    [Fact]
    public void ACardsLevelWonQuicklyShowsThreeStarsEscapeOnTheEndPanelLeavesAndTheCardKeepsTheStars()
    {
        GameServer.StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            // the card shows the exp and gold of the level's best time
            Assert.Equal("300", TestWorld.Label("GUIManager/Pad_CopyMap/cardGrid/2/_award1"));
            Assert.Equal("30", TestWorld.Label("GUIManager/Pad_CopyMap/cardGrid/2/_award2"));
            TestWorld.Click("GUIManager/Pad_CopyMap/cardGrid/2");
            Assert.Equal("试炼副本", GUIManager.pad_CopyMap.lvlDesc.text);
            // The client has fully arrived only when InLevel holds, so the test waits for it
            // before turning on auto-fight.
            TestWorld.Click("GUIManager/Pad_CopyMap/enterBtn");
            Assert.True(TestWorld.Until(InLevel));
            TestWorld.Click("GUIManager/MainGUIPanel/autoGameSprite");
            // won within 2 minutes: 3 stars and that time's award (config/level.cxml lv 1)
            Assert.True(TestWorld.Until(() => Shown("GUIManager/CopyEndPanel/SimplePage"), 2700));
            // Every star under starParent must be the filled sprite.
            foreach (UISprite star in GUIManager.CopyEndPanel.starParent.GetComponentsInChildren<UISprite>())
            {
                Assert.Equal("星星", star.spriteName);
            }
            Assert.Equal("300", TestWorld.Label("GUIManager/CopyEndPanel/ItemParent/0/uiNum"));
            // The test waits until the leave countdown is showing.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/CopyEndPanel/RemainTime").EndsWith("秒后离开副本"), 60));

            // Escape on the end panel: back on the world's map with the main screen
            Program.Command("key Escape");
            // The test waits until it is out of the level, back on the server's start map, done
            // changing maps, and showing the main buttons.
            Assert.True(TestWorld.Until(() => !GameDataManager.levelData.in_level && MapManager.Instance.currentId == server.Settings.StartMap && !SystemManager.IsChangingMap && Shown("GUIManager/MainGUIPanel/FunctionBtns")));
            // Auto-fight is still on from the level, so one click turns it off before the map card
            // is checked.
            TestWorld.Click("GUIManager/MainGUIPanel/autoGameSprite");
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            // Card 2 now shows its third star filled while card 0 keeps an empty one, so stars are
            // stored per card.
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/Pad_CopyMap/cardGrid/2/Star2").GetComponent<UISprite>().spriteName == "星星2"));
            Assert.Equal("星星2空", GameObject.Find("GUIManager/Pad_CopyMap/cardGrid/0/Star0").GetComponent<UISprite>().spriteName);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AWonTowerFloorShowsItsRewardAndIsThenSweptForItAgain()
    {
        GameServer.StandInServer server = TestWorld.EnterWorld();
        try
        {
            // Item 101's count is saved so the tower reward can be seen arriving in the bag.
            int held = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            TestWorld.Click("GUIManager/Pad_CopyMap/enterBtn");
            Assert.True(TestWorld.Until(() => InLevel() && Shown("GUIManager/CopyGuidePanel/Tower")));
            // won by auto-fight: the end page shows the floor's reward, which is in the bag
            TestWorld.Click("GUIManager/MainGUIPanel/autoGameSprite");
            // The tower reward row shows on the end page.
            Assert.True(TestWorld.Until(() => Shown("GUIManager/CopyEndPanel/TowerItemsParent/TowerItem0"), 2700));
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) > held));
            TestWorld.Click("GUIManager/CopyEndPanel/TowerlevelBtn");
            Assert.True(TestWorld.Until(() => !GameDataManager.levelData.in_level && !SystemManager.IsChangingMap && Shown("GUIManager/MainGUIPanel/FunctionBtns")));
            TestWorld.Click("GUIManager/MainGUIPanel/autoGameSprite");

            // the passed floor is swept with its second entry of the day: its award again
            held = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_sweep");
            // sweepChild(Clone) is the row created at runtime for the floor that was passed.
            TestWorld.Click("GUIManager/Pad_CopyMap/SweepPanelObj/ChilidList/sweepChild(Clone)/sweepBtn");
            Assert.True(TestWorld.Until(() => Shown("GUIManager/Pad_CopyMap/towerReceiveAwd")));
            Assert.Equal("扫荡完成: 1层", GUIManager.pad_CopyMap.towerReceiveAwd.Desc.text);
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 1));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheWorldBossKilledStandsAsAGraveItsLastHitPaysAndTheHallNamesTheKiller()
    {
        GameServer.StandInServer server = TestWorld.EnterWorld();
        try
        {
            // the wolf (monster 2002) is the map's world boss; the player goes next to it and strikes
            BaseController wolf = null;
            // The wolf is the monster whose maxHp is 300. It is assigned inside the lambda so its
            // health can be reported if the assertion at the end of the attack fails.
            Assert.True(TestWorld.Until(() => (wolf = System.Array.Find(GameObject.Find("ManagerControl/monsterParent").GetComponentsInChildren<BaseController>(), m => m.components.health.maxHp == 300)) != null));
            int pouches = PlayerManager.bagPacks.GetItemCount(104);
            PlayController.Instance.components.aiMgr.MoveToPt(35, 35, 0);
            // MoveToPt's first two arguments are the target's x and z, which is why the position
            // is compared against (35, 0, 35).
            Assert.True(TestWorld.Until(() => Vector3.Distance(PlayController.Instance.CacheTrans.position, new Vector3(35, 0, 35)) < 0.5f));
            // Up to 60 rounds cycle through skill buttons 0, 1 and 2 (i % 3), running 20 engine
            // steps after each. The loop stops as soon as the boss grave appears.
            for (int i = 0; i < 60 && !Shown("BossGraveManager/bossgrave_2002"); i++)
            {
                Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton" + (i % 3));
                Program.Run(20);
            }
            Assert.True(Shown("BossGraveManager/bossgrave_2002"), "wolf at " + wolf.components.health.currenthp + ", player at " + PlayController.Instance.CacheTrans.position);
            // The last hit is paid with one more of item 104.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(104) == pouches + 1));

            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_crossboss");
            // The hall's first boss row names the hero as killer, and the boss's level label reads
            // 30.
            Assert.EndsWith("hero", TestWorld.Label("GUIManager/crossServiceHall/crossBoss0/BossAnswerLab"));
            Assert.Equal("30", TestWorld.Label("GUIManager/crossServiceHall/crossBoss0/BossLevelLab"));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void ADiceThrowMovesThePieceAndItsWaitIsClearedForYb()
    {
        GameServer.StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_dice");
            // The test waits for the dice panel to show 5 throws left before throwing.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/PlayCrapsPanel/leftTimes") == "剩余次数:5"));
            Vector3 start = GUIManager.PadPlayCraps.RoleTrs.localPosition;
            TestWorld.Click("GUIManager/PlayCrapsPanel/btn_row");
            // A throw uses one of the day's throws and starts the cooldown.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/PlayCrapsPanel/leftTimes") == "剩余次数:4" && TestWorld.Label("GUIManager/PlayCrapsPanel/CDtime").Contains("冷却时间")));
            // The piece moves only after the throw's reply, so its position is polled for up to
            // 600.
            Assert.True(TestWorld.Until(() => GUIManager.PadPlayCraps.RoleTrs.localPosition != start, 600));
            // the piece walks its steps before the server hears it has arrived
            Program.Run(300);

            // the wait of 5 minutes costs 5 yb to clear; then the next throw goes
            TestWorld.Click("GUIManager/PlayCrapsPanel/btn_clearcd");
            Assert.Equal("是否花费5元宝清除掷骰冷却时间？", TestWorld.Label("GUIManager/UIToolTipManager/ToolSystemTip/labTitle"));
            TestWorld.Click("GUIManager/UIToolTipManager/ToolSystemTip/btnSure");
            // Clearing the cooldown costs 5 yb: 200 - 5 = 195.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "195"));
            TestWorld.Click("GUIManager/PlayCrapsPanel/btn_row");
            // With the cooldown cleared, the next throw goes through and the count falls to 3.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/PlayCrapsPanel/leftTimes") == "剩余次数:3"));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
