using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 活动类的玩法: 打开界面(GUIManager), 收到回复(MsgManager), 点按钮, 看界面和服务器收到的请求
[Collection("engine")]
public class ActivityJobsTests
{
    private static uint Now
    {
        get { return (uint)(Connection.cur_server_tm / 1000); }
    }

    [Fact]
    public void WelfareSignInShowsTheSignedDaysAndAFetchedBoxIsClosed()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        Pad_GiftBag gift = GUIManager.PadGiftBad;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            gift.ShowPad(true);
            Assert.Equal(AwardData.TP_AWARD_INFO, server.Request(c2s_get_award.t_msg_type)["tp"]);

            s2c_award_res info = new s2c_award_res();
            info.tp = AwardData.TP_AWARD_INFO;
            info.signin_awd = new msg_signin_awd();
            info.signin_awd.signday = new List<uint> { 1, 2 };
            info.signin_awd.fetched = new List<uint>();
            TestWorld.Receive(info);
            Assert.Equal("2", gift.SignCount.text);
            //累计2天的宝箱能领, 5天的还不能
            Assert.True(gift.LoginItems[0].isEnabled);
            Assert.False(gift.LoginItems[1].isEnabled);

            gift.LoginItems[0].SendMessage("OnClick");
            Dictionary<string, object> fetch = server.Request(c2s_get_award.t_msg_type);
            Assert.Equal(AwardData.TP_SIGNIN, fetch["tp"]);
            Assert.Equal(2u, fetch["fetch_scnt"]);

            s2c_award_res got = new s2c_award_res();
            got.tp = AwardData.TP_SIGNIN;
            got.fetch_scnt = 2;
            TestWorld.Receive(got);
            Assert.False(gift.LoginItems[0].isEnabled);
            gift.ShowPad(false);
        }
    }

    [Fact]
    public void VipPanelShowsTheDaysLeftAndBuyAsVipFetchesTheAward()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        PlayerManager.characterInfo.vip = 1;
        Pad_Vip vip = GUIManager.PadVip;
        try
        {
            using (TestWorld.Server server = new TestWorld.Server())
            {
                vip.ShowPad(true);
                Assert.Equal(0u, server.Request(c2s_get_vip.t_msg_type)["awdtp"]);

                s2c_get_vip_res res = new s2c_get_vip_res();
                res.info = new vip_info();
                res.info.vip = 1;
                res.info.expire = Now + 3 * 24 * 3600 - 100;
                res.info.fbvip_awd = new List<fbvip_awd>();
                TestWorld.Receive(res);
                Assert.True(vip.day.gameObject.activeSelf);
                Assert.EndsWith("[-]3", vip.day.text);

                vip.OnClickBuy();
                Dictionary<string, object> buy = server.Request(c2s_get_vip.t_msg_type);
                Assert.Equal(3u, buy["awdtp"]);
                Assert.Equal(2u, buy["lvl"]);
            }
        }
        finally
        {
            vip.ShowPad(false);
            PlayerManager.characterInfo.vip = 0;
        }
    }

    [Fact]
    public void EnteringALevelCreatesItAndTheReplyOpensTheLevelGuide()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            UrlTrigger.Linkfun("enterlvl_1");
            Dictionary<string, object> create = server.Request(c2s_create_lvl.t_msg_type);
            Assert.Equal(1u, create["ltpid"]);
            Assert.Equal(1u, create["diff_lvl"]);

            s2c_enter_lvl_res res = new s2c_enter_lvl_res();
            res.ltpid = 1;
            res.llid = 9;
            res.diff_lvl = 1;
            res.end_tm = Now + 600;
            TestWorld.Receive(res);
            Assert.True(GameDataManager.levelData.in_level);
            Assert.True(GUIManager.CopyGuidePanel.IsShow());
            GUIManager.CopyGuidePanel.ShowPad(false);
        }
    }

    [Fact]
    public void DiceBoardShowsTheRunAndAThrowWalksTheRoleThenReportsTheMove()
    {
        TestWorld.Database();
        PlayCrapsPanel craps = GUIManager.PadPlayCraps;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            craps.ShowPad(true);
            Engine.Step();
            Assert.Equal((uint)e_richman_tp.data, server.Request(c2s_ply_msg.t_msg_type)["subtp"]);

            s2c_ply_msg data = new s2c_ply_msg();
            data.tp = (uint)e_ply_msg_tp.e_ply_richman;
            data.subtp = (uint)e_richman_tp.data;
            data.richman = new rich__man_data();
            data.richman.cur_gate = 1;
            data.richman.cur_step = 1;
            data.richman.richman_leftcnt = 3;
            data.richman.next_throw_tm = Now;
            TestWorld.Receive(data);
            Assert.EndsWith(":3", craps.leftTimes.text);
            Assert.Equal(0f, craps.RoleTrs.localPosition.x);

            craps.OnClickrownum();
            Assert.Equal(4u, server.Request(c2s_ply_msg.t_msg_type)["subtp"]);

            //掷出2点: 走到第3格, 走完告诉服务器
            s2c_ply_msg row = new s2c_ply_msg();
            row.tp = (uint)e_ply_msg_tp.e_ply_richman;
            row.subtp = (uint)e_richman_tp.row;
            row.num = 2;
            row.mov_to_step = 3;
            TestWorld.Receive(row);
            for (int i = 0; i < 300; i++)
            {
                Engine.Step();
            }
            Assert.InRange(craps.RoleTrs.localPosition.x, 100f, 106f);
            Assert.Equal(5u, server.Request(c2s_ply_msg.t_msg_type)["subtp"]);
            craps.ShowPad(false);
        }
    }
    [Fact]
    public void WorldBossReplyRaisesTheGraveOfADeadBossAndTheRevivedBossLosesIt()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        MapManager.Instance.currentId = 1;
        BossGraveManager graves = BossGraveManager.Instance;
        if (graves == null)
        {
            graves = new GameObject("BossGraveManager").AddComponent<BossGraveManager>();
        }
        using (TestWorld.Server server = new TestWorld.Server())
        {
            GameDataManager.worldboss.GetAllBossInfo();
            server.Request(c2s_get_worldboss_info.t_msg_type);

            s2c_get_worldboss_info_res dead = new s2c_get_worldboss_info_res();
            boss_spawn wolf = new boss_spawn();
            wolf.mid = 2002;
            wolf.respawntm = Now + 300;
            dead.bosses = new List<boss_spawn> { wolf };
            TestWorld.Receive(dead);
            Assert.True(graves.graves.ContainsKey(2002));

            s2c_get_worldboss_info_res alive = new s2c_get_worldboss_info_res();
            boss_spawn back = new boss_spawn();
            back.mid = 2002;
            back.respawntm = Now - 1;
            alive.bosses = new List<boss_spawn> { back };
            TestWorld.Receive(alive);
            Assert.False(graves.graves.ContainsKey(2002));
        }
    }
    [Fact]
    public void CloakExchangeAsksTheServerToComposeWithTheBagItemsItCosts()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        s2c_get_items_res bag = new s2c_get_items_res();
        EquipInfo cloth = new EquipInfo();
        cloth.id = 31;
        cloth.tpid = 101;
        cloth.cnt = 4;
        bag.itm = new List<EquipInfo> { cloth };
        bag.maxi = 40;
        TestWorld.Receive(bag);
        using (TestWorld.Server server = new TestWorld.Server())
        {
            GUIManager.CloakConvertPanel.ShowPad(true, 1);
            Cloakexchange exchange = GUIManager.CloakConvertPanel.CloakExchange.GetComponent<Cloakexchange>();
            //4件材料, 每次兑换2件: 最多2次
            exchange.plusToMax();
            Assert.Equal("2", exchange.ItemCnt.value);

            exchange.ExchangeItem();
            Dictionary<string, object> merge = server.Request(c2s_itm_merge.t_msg_type);
            Assert.Equal(301u, merge["recipe"]);
            IDictionary<string, object> cost = (IDictionary<string, object>)((IList<object>)merge["cost_itms"])[0];
            Assert.Equal(31u, cost["id"]);
            Assert.Equal(2u, cost["cnt"]);

            //合成成功: 接着合成第2件
            s2c_itm_merge_res done = new s2c_itm_merge_res();
            done.res = 1;
            done.recipe = 301;
            TestWorld.Receive(done);
            Assert.Equal(301u, server.Request(c2s_itm_merge.t_msg_type)["recipe"]);
            GUIManager.CloakConvertPanel.ShowPad(false);
        }
    }

    [Fact]
    public void ActivityHallListsTodaysActivitiesAndClickingOneShowsItWithItsJoinButton()
    {
        TestWorld.Database();
        ActivityHallPanel hall = GUIManager.ActivityHallPanel;
        hall.ShowPad(true, 1);
        //全天开放的活动在第0格, 正在进行: 能参加
        hall.actGrid.transform.Find("0").GetChild(0).gameObject.SendMessage("OnClick");
        Assert.True(hall.JoinIn.activeSelf);
        Assert.Equal("江湖泡点", hall.actName.text);
        Assert.Equal("00:00-23:59", hall.actTime.text);
        hall.ShowPad(false);
    }

    [Fact]
    public void FestivalLoginGiftShowsTheDayThatCanBeFetchedAndItsButtonAsksForTheAward()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        Pad_FestivalActive fes = GUIManager.FestivalPanel;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            fes.ShowPad(true);
            s2c_get_ract_res res = new s2c_get_ract_res();
            awdacts login = new awdacts();
            login.actid = 21;
            first_mode day1 = new first_mode();
            day1.tid = 1;
            day1.canGet = true;
            login.awds = new List<first_mode> { day1 };
            res.awdacts = new List<awdacts> { login };
            TestWorld.Receive(res);
            Assert.True(fes.Content1_Obj[0].activeSelf);
            Assert.Equal("登录有礼", fes.Content1_Obj[0].GetComponentInChildren<UILabel>().text);
            Assert.True(fes.Content1_GetBtn[0].isEnabled);

            fes.Content1_GetBtn[0].SendMessage("OnClick");
            Dictionary<string, object> fetch = server.Request(c2s_get_ract_awd.t_msg_type);
            Assert.Equal(21u, fetch["actid"]);
            fes.ShowPad(false);
        }
    }

    [Fact]
    public void CopyMapShowsTheNextTowerFloorAndSweepingTheChapterAsksTheServer()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        Cross.Pad_CopyMap copyMap = GUIManager.pad_CopyMap;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            //第1层通过了: 当前是第2层
            s2c_get_lvlmis_res info = new s2c_get_lvlmis_res();
            s2c_get_lvlmis_res.mislineC first = new s2c_get_lvlmis_res.mislineC();
            first.lineid = 1;
            first.lmisid = 1;
            info.misline = new List<s2c_get_lvlmis_res.mislineC> { first };
            TestWorld.Receive(info);
            copyMap.ShowPad(true);
            Assert.Equal(3, copyMap.cardGrid.GetComponentsInChildren<TemCardCtr>().Length);

            copyMap.OnClickTower();
            Assert.Equal("2/2层", copyMap._NineContent.CarAnnMax.text);
            Assert.Equal("九重天·二层", copyMap._NineContent.FatherPos.GetChild(1).GetChild(3).GetComponent<UILabel>().text);

            copyMap.OnClickSweep();
            SweepPrefab row = copyMap.nineSweepPanel.ChilidList.GetComponentInChildren<SweepPrefab>();
            Assert.Equal("可扫荡到第1层", row.desc.text);
            row.sweepBtn.SendMessage("OnClick");
            Dictionary<string, object> sweep = server.Request(c2s_ply_msg.t_msg_type);
            Assert.Equal((uint)e_ply_msg_tp.e_ply_tower_sweep, sweep["tp"]);
            Assert.Equal(1u, sweep["id"]);
            copyMap.ShowPad(false);
        }
    }

    [Fact]
    public void EnteringATowerFloorShowsItsFloorInTheTowerGuide()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        s2c_enter_lvl_res enter = new s2c_enter_lvl_res();
        enter.ltpid = 3;
        enter.diff_lvl = 1;
        enter.end_tm = Now + 600;
        TestWorld.Receive(enter);
        TowerGuide tower = GUIManager.CopyGuidePanel._towerGuide;
        Assert.True(tower.gameObject.activeSelf);
        Assert.Equal("第2层", tower.curFloor.text);
        Assert.Equal("九重天·二层", tower.titleName.text);
        GUIManager.CopyGuidePanel.ShowPad(false);
        GameDataManager.Dispos();
    }
}
