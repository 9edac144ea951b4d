/*
 * Each test starts a StandInServer and enters the world with a character. It then clicks through
 * the welfare, festival, shop, VIP, first-recharge, new-server and copy-map screens by object
 * path, and checks what the server's reply changes in the bag, the gold, yuanbao, level and exp
 * labels, or the pop-up tip. TestWorld.Until waits for a reply to land. Before a check that
 * nothing changed, Program.Run first lets the server answer, so that check cannot pass too early.
 * Every test stops the server in finally, so a failed assertion still shuts it down.
 */
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

// 福利/商城/充值/运营活动: 商城充值页点一档(平台支付), 服务器按角色状态回复
[Collection("engine")]
public class WelfareTests
{
    // 经验条上已有的经验
    static int Exp()
    {
        // The exp label reads "current/needed", for example "0/2000", so the part before the slash
        // is the exp held; int.Parse throws if that part is not a number.
        return int.Parse(TestWorld.Label("GUIManager/MainGUIPanel/expLabel").Split('/')[0]);
    }

    [Fact]
    public void OfflineExpIsGivenAsThePageShowsItOnceAndAGiveBackRowGivesItsExp()
    {
        // Each test starts from a fresh world; the try/finally makes sure the server is stopped
        // whichever assertion fails.
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // 离开游戏一会儿再进来: 离线时间从离开时算起
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_setting");
            // Changing role leaves the map for the login wait screen, and the offline time is
            // counted from this point.
            TestWorld.Click("GUIManager/SystemPanel/btn_changerole");
            Assert.True(TestWorld.Until(() => LoginPanel.Instance != null && LoginPanel.Instance.waitPanel.activeSelf));
            // Time passes while the character is off the map, so there is offline time for the
            // page to pay exp for.
            Program.Run(45);
            TestWorld.Click("LoginPanel/waitPanel/btn_quick");
            Assert.True(TestWorld.Until(() => GameObject.Find("CharacterBuilder/mCharChoosePanel/btn_enter") != null));
            // A short run after the enter button appears, before it is clicked.
            Program.Run(5);
            TestWorld.Click("CharacterBuilder/mCharChoosePanel/btn_enter");
            // IsChangingMap must be false so that the map load has finished before the welfare
            // button is used; the next run lets the offline state arrive.
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare") != null && !SystemManager.IsChangingMap));
            Program.Run(30);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBack");
            TestWorld.Click("GUIManager/Pad_GiftBag/LeftButton");
            // The amount sits at the end of the label, just before the "[-]" that closes a colour
            // tag; Until waits until a number is written there.
            Assert.True(TestWorld.Until(() => Regex.IsMatch(TestWorld.Label("GUIManager/Pad_GiftBag/getExpLabel1"), @"\d+\[-\]$")));
            // A label ending in "120[-]" gives shown = 120.
            int shown = int.Parse(Regex.Match(TestWorld.Label("GUIManager/Pad_GiftBag/getExpLabel1"), @"(\d+)\[-\]$").Groups[1].Value);
            Assert.True(shown > 0);
            TestWorld.Click("GUIManager/Pad_GiftBag/OfflineContent/FreeGetOffLineExp");
            // The exp must equal the shown amount exactly, so the character held no exp before
            // taking it.
            Assert.True(TestWorld.Until(() => Exp() == shown));
            // 领过一次, 离线时间归零: 再领不给
            TestWorld.Click("GUIManager/Pad_GiftBag/OfflineContent/FreeGetOffLineExp");
            // After the second take the exp should stay the same; the run gives the server time to
            // answer first, since an immediate check would pass even if exp were still coming.
            Program.Run(15);
            Assert.Equal(shown, Exp());

            // 找回: 错过的日子一行一行列出, 免费找回一行得它写的经验的一部分(页上写着多少), 这一行随即没了
            TestWorld.Click("GUIManager/Pad_GiftBag/RightButton");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/nameLabel").Length > 0));
            string row = TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/nameLabel");
            // The row's exp comes from the "经验+N" text, and the share paid comes from the "N%" in
            // the tips label.
            int back = int.Parse(Regex.Match(TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/expLabel"), @"经验\+(\d+)").Groups[1].Value);
            int percent = int.Parse(Regex.Match(TestWorld.Label("GUIManager/Pad_GiftBag/GetBackTips1"), @"(\d+)%").Groups[1].Value);
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBackChild0/FreeGetOne");
            // With back = 500 and percent = 50, the exp becomes shown + 250; the integer division
            // drops any fraction.
            Assert.True(TestWorld.Until(() => Exp() == shown + back * percent / 100));
            // The taken row is removed, so a different row's name now sits in the first slot.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/nameLabel") != row));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AnActivationCodeGivesItsItemsOnceAndAnUnknownCodeIsRefused()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // The count of item 101 is read first, so the checks below are relative to what the
            // character already holds.
            int held = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItem");
            Program.Command("type GUIManager/Pad_GiftBag/ActivationCode XSLB2026");
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItemPage/ExBtn");
            // The code XSLB2026 gives two of item 101.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 2));
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItemPage/ExBtn");
            // Using the same code a second time is refused with the already-used tip.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "该激活码已被使用"));
            Program.Command("type GUIManager/Pad_GiftBag/ActivationCode NOSUCHCODE");
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItemPage/ExBtn");
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "激活码无效"));
            // Neither refusal added items; the count is still the one reached after the first use.
            Assert.Equal(held + 2, PlayerManager.bagPacks.GetItemCount(101));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AFestivalDaysAwardIsTakenOnce()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_festival");
            // The button reading "领取" shows that the festival state has arrived and the day's
            // award is open to take.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn/Label0") == "领取"));
            // the day's gift shows what it gives: 1 金疮药 and 2 钱袋
            Assert.Equal("104", GameObject.Find("GUIManager/Pad_FestivalActive/Content0/Day0/Item/02:GuiBagItem/uiIcon").GetComponent<UISprite>().spriteName);
            int held = PlayerManager.bagPacks.GetItemCount(101);
            int pouches = PlayerManager.bagPacks.GetItemCount(104);
            TestWorld.Click("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn/Label0") == "已领取"));
            // One award adds 1 of item 101 and 2 of item 104.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 1 && PlayerManager.bagPacks.GetItemCount(104) == pouches + 2));
            TestWorld.Click("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn");
            // A second click on a taken day gives nothing; the run lets any reply land before the
            // count is checked.
            Program.Run(15);
            Assert.Equal(held + 1, PlayerManager.bagPacks.GetItemCount(101));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TodayIsSignedAnActivityBoxOpensAndTheAnsweredQuestionsPayTheirAward()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // The sign-in grid is indexed from day 1 at GiftChild0, so today's cell is
            // GiftChild(day − 1), and on the 1st that is GiftChild0.
            int today = APP.Instance.timer.ConvertIntDateTime(TestWorld.Now).Day;
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/Login");
            // the sign-in state has come: nothing signed yet
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/SignCount") == "0"));
            TestWorld.Click("GUIManager/Pad_GiftBag/GiftChild" + (today - 1));
            // Signing asks for confirmation in the dialog tip; only after that does the sign count
            // go from 0 to 1.
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/SignCount") == "1"));
            Assert.NotNull(GameObject.Find("GUIManager/Pad_GiftBag/GiftChild" + (today - 1) + "/signed"));

            // the first activity box needs no points
            int potions = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/Pad_GiftBag/Active");
            // The first box needs no activity points, so a new character can open it at once.
            TestWorld.Click("GUIManager/Pad_GiftBag/BingYBtn0");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == potions + 1));

            // the questionnaire: every question answered, or nothing is sent
            TestWorld.Click("GUIManager/Pad_GiftBag/Q&A");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/QuestionChild0/question") == "你喜欢这个游戏吗？"));
            TestWorld.Click("GUIManager/Pad_GiftBag/QuestionChild0/answer0");
            TestWorld.Click("GUIManager/Pad_GiftBag/QuestionButton");
            // The tip is checked without waiting because the refusal comes from the client when a
            // question is left unanswered.
            Assert.Equal("请回答全部问题", TestWorld.PopTip());
            TestWorld.Click("GUIManager/Pad_GiftBag/QuestionChild1/answer1");
            TestWorld.Click("GUIManager/Pad_GiftBag/QuestionButton");
            // Once both questions are answered the award arrives: one of item 202, and the pouch
            // count stands at 4.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(202) == 1));
            Assert.Equal(4, PlayerManager.bagPacks.GetItemCount(104));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheShopSellsWhatTheGoldPaysForTheVipItemMakesTheCharacterVipAndTheFirstRechargeIsNotPaid()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_shop");
            // Tab4 lists gold goods, so it shows item 202 but not item 101.
            TestWorld.Click("GUIManager/Pad_Shop/tab4");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods202") != null));
            Assert.Null(GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods101"));
            // 布甲要5000金币, 身上1000: 不卖, 提示金币不足
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods202");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "金币不足"));
            Assert.Equal(0, PlayerManager.bagPacks.GetItemCount(202));
            // The refused purchase leaves the gold label at 1000.
            Assert.Equal("1000", GUIManager.MainGUIPanel.goldLabel.text);
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods201");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            // Item 201 costs 300 gold: 1000 − 300 = 700.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(201) == 1 && GUIManager.MainGUIPanel.goldLabel.text == "700"));
            // opened again: the hot tab, and the gold tab still answers
            TestWorld.Click("GUIManager/Pad_Shop/btn_close");
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_shop");
            // Reopening the shop starts on the hot tab, where ring 46001 is listed, not on the
            // last tab used.
            Assert.NotNull(GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods46001"));
            TestWorld.Click("GUIManager/Pad_Shop/tab4");
            Assert.NotNull(GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods202"));
            TestWorld.Click("GUIManager/Pad_Shop/btn_close");

            // VIP 页买下 VIP 道具, 用掉即成 VIP, 开着的页写出剩余天数
            Assert.False(PlayerManager.characterInfo.isVip);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_vip");
            TestWorld.Click("GUIManager/Pad_Vip/btn_buy");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            // The VIP item is bought and used; the wait ends once isVip is set and the open page
            // shows the remaining days.
            Assert.True(TestWorld.Until(() => PlayerManager.characterInfo.isVip && TestWorld.Label("GUIManager/Pad_Vip/day").Contains("VIP剩余天数")));
            // 30 days, rounded up: the client's clock runs behind the server's by the login reply's way, so right after a second turns it reads 31
            Assert.Matches(@"\[-\]3[01]$", TestWorld.Label("GUIManager/Pad_Vip/day"));
            TestWorld.Click("GUIManager/Pad_Vip/btn_close");

            // 首充: 没充过值, 按钮去充值页; 平台的支付没有付款
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_firstrecharge");
            Assert.Equal("前往充值", TestWorld.Label("GUIManager/FirstRecharge/BtnText"));
            // The number of bag slots in use before the recharge attempt, used to show that
            // nothing was added.
            int held = PlayerManager.bagPacks.BagItemPackIndexs.Count;
            TestWorld.Click("GUIManager/FirstRecharge/btn_receive");
            // Receiving without a prior recharge opens the shop on the recharge page, with one
            // grid child for each entry in the database's recharges.
            Assert.Equal(SystemManager.database.Recharges.Length, GUIManager.PadShop.goodsGrid.transform.childCount);
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/recharge1");
            // The platform payment is not completed, so the tip reports it as unpaid.
            Assert.Equal("未支付", TestWorld.PopTip());
            Program.Run(15);
            // Nothing was delivered, even after waiting.
            Assert.Equal(held, PlayerManager.bagPacks.BagItemPackIndexs.Count);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void YbSpentOnTheGiveBackRaisesTheLevelAndReachesTheFestivalsSpendingGoalAndTheNewServersYbRanking()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // the give-back of both rows for yuanbao: 2 missed days, 60 yb; its 1000 exp raise the level
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBack");
            TestWorld.Click("GUIManager/Pad_GiftBag/RightButton");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild1/nameLabel").Length > 0));
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBackResContent/MoneyGetAll");
            Assert.Equal("花费60元宝找回全部奖励？", TestWorld.Label("GUIManager/UIToolTipManager/ToolDialogTip/title"));
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            // 200 yb − 60 = 140; the 1000 exp lifts the level to 2 and leaves 0 of the 2000 needed
            // for the next level.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "140" && TestWorld.Label("GUIManager/MainGUIPanel/levelLabel") == "2"));
            Assert.Equal("0/2000", TestWorld.Label("GUIManager/MainGUIPanel/expLabel"));
            TestWorld.Click("GUIManager/Pad_GiftBag/Closed");

            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_festival");
            TestWorld.Click("GUIManager/Pad_FestivalActive/leftBtnGrid/LeftButton5");
            // The festival's spending page counts the 60 yb just spent.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_FestivalActive/Content5_TimeLabel").Contains("当前消耗：60")));
            // the goal of 5 yb is reached: its award is taken once
            int held = PlayerManager.bagPacks.GetItemCount(101);
            // Goal0 needs 5 yb spent, which 60 passes, so its award of one item 101 can be taken.
            TestWorld.Click("GUIManager/Pad_FestivalActive/Content4/Goal0/GetBtn0");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 1));
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_FestivalActive/Content4/Goal0/GetBtn0/Label0") == "已领取"));
            TestWorld.Click("GUIManager/Pad_FestivalActive/LeftUp/Title/Close");

            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_newserver");
            TestWorld.Click("GUIManager/NewServerActive/Tab2");
            // The new-server yuanbao ranking reflects the same 60 yb spent.
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/NewServerActive/ybRankLabel") == "1  60"));

            // the gift pack (100 yb) is bought from its tab; with 40 yb left the next is refused
            TestWorld.Click("GUIManager/NewServerActive/Tab4");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/NewServerActive/giftLabel").Length > 0));
            TestWorld.Click("GUIManager/NewServerActive/giftBuyBtn");
            Assert.Equal("超值礼包", TestWorld.Label("GUIManager/UIToolTipManager/ToolTipShop/itemName"));
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            // The pack costs 100 yb: 140 − 100 = 40, and item 106 arrives.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(106) == 1 && TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "40"));
            TestWorld.Click("GUIManager/NewServerActive/giftBuyBtn");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            // With 40 yb against a price of 100 the purchase is refused.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "元宝不足"));
            // The refused buy adds no second pack.
            Assert.Equal(1, PlayerManager.bagPacks.GetItemCount(106));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AGiveBackRowForYbWithoutTheYbOffersTheShopInstead()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // two rings of 100 yb spend all 200
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_shop");
            // Each ring costs 100 yb, so two buys take the balance from 200 to 100 and then to 0.
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods46001");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "100"));
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods46001");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/ybLabel") == "0"));
            TestWorld.Click("GUIManager/Pad_Shop/btn_close");

            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBack");
            TestWorld.Click("GUIManager/Pad_GiftBag/RightButton");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/nameLabel").Length > 0));
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBackChild0/MoneyGetOne");
            // With 0 yb, asking for a yuanbao give-back row offers to go to recharge instead of
            // sending the request.
            Assert.Equal("元宝不足，是否前往充值？", TestWorld.Label("GUIManager/UIToolTipManager/ToolDialogTip/title"));
            // Confirming opens the shop.
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            Assert.True(GUIManager.PadShop.gameObject.activeSelf);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheCloakExchangeTakesTheRecipesCostARefusalIsToldAndTheScoreShopWantsScore()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // A new character starts with 5 of item 101, the material the exchange below uses.
            Assert.Equal(5, PlayerManager.bagPacks.GetItemCount(101));
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            TestWorld.Click("GUIManager/Pad_CopyMap/NineContentObj/btn_cloak");
            TestWorld.Click("GUIManager/Pad_Cloak/btn_exchange");
            // The run lets the exchange panel fill before it is used.
            Program.Run(10);
            // 每次2个金疮药换1把铁剑: 5个只够换两次
            TestWorld.Click("GUIManager/CloakConvertPanel/CloakExchange/plusToMax");
            // Each exchange takes 2 of item 101, so the maximum is 5 / 2 = 2 with the remainder
            // dropped.
            Assert.Equal("2", GUIManager.CloakConvertPanel.CloakExchange.GetComponent<Cloakexchange>().ItemCnt.value);
            TestWorld.Click("GUIManager/CloakConvertPanel/CloakExchange/ExchangeItem");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(201) == 2));
            // Two exchanges use 4 of the 5, leaving 1.
            Assert.Equal(1, PlayerManager.bagPacks.GetItemCount(101));
            TestWorld.Click("GUIManager/CloakConvertPanel/CloakExchange/ExchangeItem");
            // One left is fewer than the 2 needed, so the server refuses with the
            // not-enough-materials tip.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "材料不足"));
            TestWorld.Click("GUIManager/CloakConvertPanel/CloakExchange/Close");
            TestWorld.Click("GUIManager/CloakConvertPanel/btn_close");

            // the score shop: 10 score a helmet, a new character has none
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            TestWorld.Click("GUIManager/Pad_CopyMap/NineContentObj/btn_scoreshop");
            // The grid label shows the helmet's name and its score price.
            Assert.Equal("皮盔 10", TestWorld.Label("GUIManager/CloakConvertPanel/scoreGrid/item203/Label"));
            TestWorld.Click("GUIManager/CloakConvertPanel/scoreGrid/item203");
            TestWorld.Click("GUIManager/CloakConvertPanel/CloakExchange/ExchangeItem");
            // A new character has no score, so the exchange is refused.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "操作失败"));
            // The helmet count stays at the one already held.
            Assert.Equal(1, PlayerManager.bagPacks.GetItemCount(203));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
