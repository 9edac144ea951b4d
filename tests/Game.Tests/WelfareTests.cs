using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

// 福利/商城/充值/运营活动: 商城充值页点一档(平台支付), 服务器按角色状态回复
[Collection("engine")]
public class WelfareTests
{
    [Fact]
    public void RechargeTabListsThePackagesAndChoosingOneShowsNotPaid()
    {
        TestWorld.Database();
        TestWorld.Tips();
        Pad_Shop shop = GUIManager.PadShop;
        shop.ShowPad(true, 2);
        Transform row = shop.goodsGrid.transform.Find("recharge1");
        Assert.Equal(SystemManager.database.Recharges.Length, shop.goodsGrid.transform.childCount);

        row.gameObject.SendMessage("OnClick");
        Assert.Equal("未支付", UIToolTipManager.Instance.ToolPopTip.msgLabel.text);
        shop.ShowPad(false);
    }

    // 经验条上已有的经验
    static int Exp()
    {
        return int.Parse(TestWorld.Label("GUIManager/MainGUIPanel/expLabel").Split('/')[0]);
    }

    static string PopTip()
    {
        return UIToolTipManager.Instance.ToolPopTip.msgLabel.text;
    }

    [Fact]
    public void OfflineExpIsGivenAsThePageShowsItOnceAndAGiveBackRowGivesItsExp()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // 离开游戏一会儿再进来: 离线时间从离开时算起
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_setting");
            TestWorld.Click("GUIManager/SystemPanel/btn_changerole");
            Assert.True(TestWorld.Until(() => LoginPanel.Instance != null && LoginPanel.Instance.waitPanel.activeSelf));
            Program.Run(45);
            TestWorld.Click("LoginPanel/waitPanel/btn_quick");
            Assert.True(TestWorld.Until(() => GameObject.Find("CharacterBuilder/mCharChoosePanel/btn_enter") != null));
            Program.Run(5);
            TestWorld.Click("CharacterBuilder/mCharChoosePanel/btn_enter");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare") != null && !SystemManager.IsChangingMap));
            Program.Run(30);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBack");
            TestWorld.Click("GUIManager/Pad_GiftBag/LeftButton");
            Assert.True(TestWorld.Until(() => Regex.IsMatch(TestWorld.Label("GUIManager/Pad_GiftBag/getExpLabel1"), @"\d+\[-\]$")));
            int shown = int.Parse(Regex.Match(TestWorld.Label("GUIManager/Pad_GiftBag/getExpLabel1"), @"(\d+)\[-\]$").Groups[1].Value);
            Assert.True(shown > 0);
            TestWorld.Click("GUIManager/Pad_GiftBag/OfflineContent/FreeGetOffLineExp");
            Assert.True(TestWorld.Until(() => Exp() == shown));
            // 领过一次, 离线时间归零: 再领不给
            TestWorld.Click("GUIManager/Pad_GiftBag/OfflineContent/FreeGetOffLineExp");
            Program.Run(15);
            Assert.Equal(shown, Exp());

            // 找回: 错过的日子一行一行列出, 免费找回一行得它写的经验的一部分(页上写着多少), 这一行随即没了
            TestWorld.Click("GUIManager/Pad_GiftBag/RightButton");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/nameLabel").Length > 0));
            string row = TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/nameLabel");
            int back = int.Parse(Regex.Match(TestWorld.Label("GUIManager/Pad_GiftBag/GetBackChild0/expLabel"), @"经验\+(\d+)").Groups[1].Value);
            int percent = int.Parse(Regex.Match(TestWorld.Label("GUIManager/Pad_GiftBag/GetBackTips1"), @"(\d+)%").Groups[1].Value);
            TestWorld.Click("GUIManager/Pad_GiftBag/GetBackChild0/FreeGetOne");
            Assert.True(TestWorld.Until(() => Exp() == shown + back * percent / 100));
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
            int held = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_welfare");
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItem");
            Program.Command("type GUIManager/Pad_GiftBag/ActivationCode XSLB2026");
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItemPage/ExBtn");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 2));
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItemPage/ExBtn");
            Assert.True(TestWorld.Until(() => PopTip() == "该激活码已被使用"));
            Program.Command("type GUIManager/Pad_GiftBag/ActivationCode NOSUCHCODE");
            TestWorld.Click("GUIManager/Pad_GiftBag/ActiveItemPage/ExBtn");
            Assert.True(TestWorld.Until(() => PopTip() == "激活码无效"));
            Assert.Equal(held + 2, PlayerManager.bagPacks.GetItemCount(101));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void ShopTabsListTheirOwnGoodsWhatTheGoldPaysForIsBoughtAndTheVipItemMakesTheCharacterVip()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_shop");
            TestWorld.Click("GUIManager/Pad_Shop/tab4");
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods202") != null));
            Assert.Null(GameObject.Find("GUIManager/Pad_Shop/goodsGrid/goods101"));
            // 布甲要5000金币, 身上1000: 不卖, 提示金币不足
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods202");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => PopTip() == "金币不足"));
            Assert.Equal(0, PlayerManager.bagPacks.GetItemCount(202));
            Assert.Equal("1000", GUIManager.MainGUIPanel.goldLabel.text);
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods201");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(201) == 1 && GUIManager.MainGUIPanel.goldLabel.text == "700"));
            TestWorld.Click("GUIManager/Pad_Shop/btn_close");

            // VIP 页买下 VIP 道具, 用掉即成 VIP
            Assert.False(PlayerManager.characterInfo.isVip);
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_vip");
            TestWorld.Click("GUIManager/Pad_Vip/btn_buy");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => PlayerManager.characterInfo.isVip));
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
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn/Label0") == "领取"));
            int held = PlayerManager.bagPacks.GetItemCount(101);
            TestWorld.Click("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn/Label0") == "已领取"));
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 1));
            TestWorld.Click("GUIManager/Pad_FestivalActive/Content0/Day0/GetBtn");
            Program.Run(15);
            Assert.Equal(held + 1, PlayerManager.bagPacks.GetItemCount(101));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheCloakExchangeTakesTheRecipesCostAndIsRefusedWithTooFewItems()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            Assert.Equal(5, PlayerManager.bagPacks.GetItemCount(101));
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            TestWorld.Click("GUIManager/Pad_CopyMap/NineContentObj/btn_cloak");
            TestWorld.Click("GUIManager/Pad_Cloak/btn_exchange");
            Program.Run(10);
            for (int i = 0; i < 3; i++)
            {
                TestWorld.Click("GUIManager/CloakConvertPanel/CloakExchange/ExchangeItem");
                Program.Run(10);
            }
            // 每次2个金疮药换1把铁剑: 5个只够换两次
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(201) == 2));
            Assert.Equal(1, PlayerManager.bagPacks.GetItemCount(101));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
