using GameServer;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 结婚和帮派: 主角在界面上点按钮, 另一个玩家经游戏自己的协议连上同一服务器
[Collection("engine")]
public class ClanMarryTests
{
    /// <summary>
    /// GameObject.Find only returns active objects, so this doubles as a check that the object at
    /// the path is shown.
    /// </summary>
    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    [Fact]
    public void AProposalFromTheMarryPageIsRefusedOnceThenAcceptedAndADivorceWaitsForTheMatesYes()
    {
        StandInServer server = TestWorld.EnterWorld();
        // Starts as null so the finally block can tell whether the peer was ever created.
        TestWorld.Peer bella = null;
        try
        {
            // The hero's cid is read first so that bella's waits below match only proposals coming
            // from the hero.
            uint hero = PlayerManager.characterInfo.cid;
            bella = new TestWorld.Peer(server, "bella", 1);
            // Making bella a friend is what puts her in the proposal page's friend list as
            // friend0.
            TestWorld.Befriend("bella");
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_marry");
            TestWorld.Click("GUIManager/MarryPanel/MarryInfoPage/btn_getmarry");
            TestWorld.Click("GUIManager/MarryPanel/GetMarryPage/friendList/friend0");
            Assert.Equal("bella", TestWorld.Label("GUIManager/MarryPanel/GetMarryPage/targetName"));

            // 永恒之戒 520 元宝, 身上 200: 求婚不转达(她收到的第一个求婚是下面同心之戒的)
            TestWorld.Click("GUIManager/MarryPanel/GetMarryPage/ringList/ring1");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_close");
            // With 200 yb against a 520 yb ring, this proposal is not passed on to bella.
            TestWorld.Click("GUIManager/MarryPanel/GetMarryPage/btn_propose");

            // 同心之戒(100 元宝, 她答应时付): 她拒绝一次, 再求时答应
            TestWorld.Click("GUIManager/MarryPanel/GetMarryPage/ringList/ring0");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_close");
            TestWorld.Click("GUIManager/MarryPanel/GetMarryPage/btn_propose");
            // If the ring1 proposal had been forwarded, it would be the first message to match
            // this filter, so this wait also shows that proposal was dropped.
            Assert.Equal(46001, bella.Wait<s2c_marry_res>(m => m.tp == GetMarryPage.TP_PROPOSE && m.cid == hero).id);
            bella.Send(new c2s_marry { tp = MarryData.TP_MARRY, cid = hero, agree = false });
            // The engine runs long enough for the refusal to be handled, and the yb label staying
            // at 200 shows a refused proposal costs nothing.
            Program.Run(20);
            Assert.Equal("200", TestWorld.Label("GUIManager/MainGUIPanel/ybLabel"));
            // ring0 is still selected from before, so the same proposal goes out again.
            TestWorld.Click("GUIManager/MarryPanel/GetMarryPage/btn_propose");
            bella.Wait<s2c_marry_res>(m => m.tp == GetMarryPage.TP_PROPOSE && m.cid == hero);
            bella.Send(new c2s_marry { tp = MarryData.TP_MARRY, cid = hero, agree = true });
            // The ring is paid for only on acceptance: 200 - 100 = 100.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "100"));
            TestWorld.Click("GUIManager/MarryPanel/btn_close");
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_marry");
            // The mate's name is polled because it can show up after the panel has reopened.
            Assert.True(TestWorld.Until(() => GUIManager.MarryPanel.mateName.text == "bella"));

            // 申请离婚, 配偶同意后离婚成功
            TestWorld.Click("GUIManager/MarryPanel/MarryInfoPage/btn_divorce");
            TestWorld.Click("GUIManager/MarryPanel/MarryInfoPage/ToDivorce/agreement");
            TestWorld.Click("GUIManager/MarryPanel/MarryInfoPage/ToDivorce/btn_divorce");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            // bella gets the divorce request from her mate, and her reply carries no cid.
            bella.Wait<s2c_marry_res>(m => m.tp == MarryData.TP_APPLY_DIVORCE);
            bella.Send(new c2s_marry { tp = MarryData.TP_REPLY_DIVORCE, agree = true });
            // PopTip returns the text of the tip that was popped.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "离婚成功"));
        }
        finally
        {
            if (bella != null)
            {
                bella.Dispose();
            }
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheFirstToJoinAClanLeadsItApprovesTheNextAndTheirDonationsRaiseTheClansLevelAndShop()
    {
        StandInServer server = TestWorld.EnterWorld();
        TestWorld.Peer bob = null;
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_clan");
            // The clan list is filled from the server, so the test waits until its first row
            // exists.
            Assert.True(TestWorld.Until(() => Shown("GUIManager/ClanPanel/ClanListPage/clan0")));
            TestWorld.Click("GUIManager/ClanPanel/ClanListPage/clan0");
            // Joining clan0 opens the donation page, the GongXianPage.
            Assert.True(TestWorld.Until(() => GUIManager.ClanPanel.GongXianPage.activeSelf));
            // 金币不到100万时捐100万: 提示
            TestWorld.Click("GUIManager/ClanPanel/GongXianPage/btn_donategold100");
            // The hero has less than a million gold, so the donation is refused with a tip.
            Assert.Equal("金币不足100万，无法捐献", TestWorld.PopTip());

            // bob connects only after the hero has joined, so he is the applicant and the hero is
            // the leader who approves him.
            bob = new TestWorld.Peer(server, "bob");
            // The clan id comes from the clanlist component of the row the hero joined.
            uint clan = GUIManager.ClanPanel.ClanListPage.transform.Find("clan0").GetComponent<clanlist>().clanid;
            bob.Send(new c2s_join_clan_req { clanid = clan });
            TestWorld.Click("GUIManager/ClanPanel/ClanApply");
            // 申请人的信息查到后, 帮主的那一行才能同意
            Assert.True(TestWorld.Until(() => Shown("GUIManager/ClanPanel/ApplyPage/apply0/agree") && GUIManager.ClanPanel.ApplyPage.transform.Find("apply0").GetComponent<applyListprefab>().getCid() == bob.cid));
            TestWorld.Click("GUIManager/ClanPanel/ApplyPage/apply0/agree");
            // bob receives this clan's info with the hero as leader_cid.
            Assert.Equal(PlayerManager.characterInfo.cid, bob.Wait<s2c_get_clan_info_res>(m => m.info != null && m.info.id == clan).info.leader_cid);

            // 帮主捐100元宝, 还不够升级: 提示; 帮众再捐100, 够了: 升到2级
            TestWorld.Click("GUIManager/ClanPanel/ClanGongXian");
            Program.Command("type GUIManager/ClanPanel/GongXianPage/yb 100");
            TestWorld.Click("GUIManager/ClanPanel/GongXianPage/btn_donateyb");
            // The label drops from 200 to 100, which confirms the 100 yb donation went through.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "100"));
            TestWorld.Click("GUIManager/ClanPanel/GongXianPage/btn_upgrade");
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "门派贡献不足，无法升级"));
            Assert.Equal("1级", TestWorld.Label("GUIManager/ClanPanel/GongXianPage/_leftclanlevel"));
            bob.Send(new c2s_clan_donate { yb = 100, itms = new System.Collections.Generic.List<itmsC>() });
            // bob's 100 yb, donated with an empty item list, adds to the hero's 100, so the
            // progress label shows 200 as the clan's contribution.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/ClanPanel/GongXianPage/_percent").Contains("200/")));
            TestWorld.Click("GUIManager/ClanPanel/GongXianPage/btn_upgrade");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/ClanPanel/GongXianPage/_leftclanlevel") == "2级"));

            // 帮派商店: 每买一个, 今日剩余数量少一个
            TestWorld.Click("GUIManager/ClanPanel/ClanShop");
            // The test waits for the row to show its starting count of 5. Each btn_up purchase
            // then lowers it by one, to 4 and then 3.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/ClanPanel/ShopPage/shop0/state").EndsWith("剩余数量：[693719]5")));
            TestWorld.Click("GUIManager/ClanPanel/ShopPage/shop0/btn_up");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/ClanPanel/ShopPage/shop0/state").EndsWith("剩余数量：[693719]4")));
            TestWorld.Click("GUIManager/ClanPanel/ShopPage/shop0/btn_up");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/ClanPanel/ShopPage/shop0/state").EndsWith("剩余数量：[693719]3")));
        }
        finally
        {
            if (bob != null)
            {
                bob.Dispose();
            }
            TestWorld.Stop(server);
        }
    }
}
