/*
 * Drives the bag panel through clicks on object paths under GUIManager, in a world entered against
 * a StandInServer, and asserts on labels, bag slots, gold and yuanbao. Each test builds a World,
 * which enters the world and opens the bag on its all-items page, and disposes it to stop the
 * server, so every test starts from the same character: four items in the templates 203, 101, 103
 * and 104, and 1000 gold. Steps that wait for a reply are asserted through TestWorld.Until, and
 * key input goes through Program.Command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share static state such as GUIManager and PlayerManager, and xUnit never runs tests of
/// one collection in parallel with each other.
/// </summary>
[Collection("engine")]
public class BagTests
{
    // README 里进入世界的新角色, 从主界面打开背包, 显示全部物品
    sealed class World : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the world is entered before the
        /// clicks below open the bag.
        /// </summary>
        public StandInServer server = TestWorld.EnterWorld();

        /// <summary>
        /// The bag is opened from the main panel, then set to the goods tab with every item shown;
        /// the cell indexes the tests use assume this page.
        /// </summary>
        public World()
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_bag");
            TestWorld.Click("GUIManager/BagPad/goBagPanel/BtnGoods");
            TestWorld.Click("GUIManager/BagPad/goBagPanel/BtnAll");
        }

        /// <summary>
        /// Each test wraps its World in a using block, so the server is stopped even when an
        /// assertion throws.
        /// </summary>
        public void Dispose()
        {
            TestWorld.Stop(server);
        }
    }

    /// <summary>
    /// Collects the text of every UILabel named title under headsDisplay; an empty list means no
    /// title is shown.
    /// </summary>
    static List<string> Titles()
    {
        List<UILabel> labels = new List<UILabel>(GUIManager.headsDisplay.GetComponentsInChildren<UILabel>());
        return labels.FindAll(l => l.name == "title").ConvertAll(l => l.text);
    }

    /// <summary>
    /// Gives the template id of the item in a bag cell, or 0 for an empty cell, so the order checks
    /// need no null tests.
    /// </summary>
    static uint Tpid(int cell)
    {
        GuiBagItem item = GUIManager.BagPanel.gbisBagItem[cell];
        return item.bagItem != null ? item.bagItem.info.tpid : 0;
    }

    [Fact]
    public void ChosenItemIsSoldAfterTheConfirmAndTheGoldGrows()
    {
        using (World w = new World())
        {
            BagPad bag = GUIManager.BagPanel;
            // The bag starts with 4 of 60 slots used.
            Assert.Equal("4/60", bag.labCapCount.text);
            Assert.Equal("1000", GUIManager.MainGUIPanel.goldLabel.text);
            // 点物品看提示
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/0");
            Assert.Equal("[2c7400]皮盔", UIToolTipManager.Instance.ToolTipEquip.uiName.text);

            // 出售页: 空格子放不进出售栏, 没选东西时出售什么也不卖
            TestWorld.Click("GUIManager/BagPad/BtnSale");
            // In sale mode, clicking the empty cell 20 puts nothing into the sale bar, and the
            // cell stays empty.
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/20");
            Assert.Null(bag.gbisBagItem[20].bagItem);
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/0");
            TestWorld.Click("GUIManager/BagPad/goSalePanel/btnSale");
            Assert.Equal("确定出售放入的物品吗？", UIToolTipManager.Instance.ToolDialogTip.title.text);
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            // After the confirm, the item in cell 0 is gone (4/60 becomes 3/60) and gold rises
            // from 1000 to 1020, shown both on the main panel and in the bag's title bar.
            Assert.True(TestWorld.Until(() => bag.labCapCount.text == "3/60"));
            Assert.Equal("1020", GUIManager.MainGUIPanel.goldLabel.text);
            Assert.Equal("1020", bag._titleShow.GoldLabel.text);
        }
    }

    [Fact]
    public void ArrangeOrdersTheBagByTemplate()
    {
        using (World w = new World())
        {
            // The starting order is 203, 101, 103, 104; arranging sorts it ascending to 101, 103,
            // 104, 203. The wait is on cell 0 only, because the other cells are compared once it
            // has changed.
            Assert.Equal(new uint[] { 203, 101, 103, 104 }, new[] { Tpid(0), Tpid(1), Tpid(2), Tpid(3) });
            TestWorld.Click("GUIManager/BagPad/goBagPanel/btnArrange");
            Assert.True(TestWorld.Until(() => Tpid(0) == 101));
            Assert.Equal(new uint[] { 101, 103, 104, 203 }, new[] { Tpid(0), Tpid(1), Tpid(2), Tpid(3) });
        }
    }

    [Fact]
    public void AUsedTokenOpensTheRemoteWarehouseWhichKeepsAnItemAndGivesItBack()
    {
        using (World w = new World())
        {
            Assert.Equal("500/500", GUIManager.MainGUIPanel.hpLabel.text);
            Assert.Equal("0/1000", GUIManager.MainGUIPanel.expLabel.text);
            // 没有远程仓库: 按钮提供仓库令牌, 买下用掉就能远程开仓库
            TestWorld.Click("GUIManager/BagPad/goBagPanel/btnNoStore");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            // The token has template 105 and has to reach the bag before it can be used.
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(105) == 1));
            Program.Run(20);
            // The four starting items fill cells 0 to 3, so the token lands in cell 4.
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/4");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipItem/btnUse");
            // Using the token sets prepo and consumes it, and both are waited for together.
            Assert.True(TestWorld.Until(() => PlayerManager.characterInfo.prepo && PlayerManager.bagPacks.GetItemCount(105) == 0));
            // 按钮还是原来那个, 这次打开仓库
            TestWorld.Click("GUIManager/BagPad/goBagPanel/btnNoStore");
            // The same button now opens the warehouse, which is empty with 24 slots.
            Assert.True(TestWorld.Until(() => GUIManager.BagPanel.labWareCount.text == "0 / 24"));

            // Bag cell 1 holds template 101, so clicking it moves that item into warehouse cell 0
            // and bag use drops from 4/60 to 3/60.
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/1");
            Assert.True(TestWorld.Until(() => GUIManager.BagPanel.gbisWareItem[0].bagItem != null));
            Assert.Equal(101u, GUIManager.BagPanel.gbisWareItem[0].bagItem.info.tpid);
            Assert.Equal("3/60", GUIManager.BagPanel.labCapCount.text);

            // Clicking the item in the warehouse moves it back, so bag use returns to 4/60.
            TestWorld.Click("GUIManager/BagPad/tfWareHouseTtems/0");
            Assert.True(TestWorld.Until(() => GUIManager.BagPanel.gbisWareItem[0].bagItem == null));
            Assert.Equal("4/60", GUIManager.BagPanel.labCapCount.text);
        }
    }

    [Fact]
    public void EscapeClosesAnItemTipFirstThenTheBagAndOnlyThenAsksToLeave()
    {
        using (World w = new World())
        {
            // Each Escape closes only the top layer: first the item tip, then the bag, and the
            // exit dialog opens only when nothing else is open.
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/0");
            Assert.True(UIToolTipManager.Instance.ToolTipEquip.gameObject.activeInHierarchy);
            Program.Command("key Escape");
            Assert.False(UIToolTipManager.Instance.ToolTipEquip.gameObject.activeInHierarchy);
            Assert.True(GUIManager.BagPanel.gameObject.activeSelf);
            Assert.False(exit_control.instance.toolbox.gameObject.activeSelf);
            Program.Command("key Escape");
            Assert.False(GUIManager.BagPanel.gameObject.activeSelf);
            Assert.False(exit_control.instance.toolbox.gameObject.activeSelf);
            Program.Command("key Escape");
            UIToolBoxTip box = exit_control.instance.toolbox;
            Assert.True(box.gameObject.activeSelf);
            Assert.Equal("确定要离开游戏吗？", box.labTitle.text);
            // Cancel closes the exit dialog.
            box.transform.Find("btnCancel0").SendMessage("OnClick");
            Assert.False(box.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ATitleShowsOverThePlayerUntilTakenOffAndPouchesAddTheirGoldWhichBuysDownToZero()
    {
        using (World w = new World())
        {
            TestWorld.Click("GUIManager/BagPad/Btnappellation");
            TestWorld.Click("GUIManager/BagPad/_uitable/0");
            // Wearing the first title in the list shows 初入江湖 over the player; taking it off
            // removes it again.
            TestWorld.Click("GUIManager/BagPad/Appellation/WearBtn");
            Assert.True(TestWorld.Until(() => Titles().Contains("初入江湖")));
            TestWorld.Click("GUIManager/BagPad/Appellation/TakeOfBtn");
            Assert.True(TestWorld.Until(() => !Titles().Contains("初入江湖")));
            // 另一组称号
            TestWorld.Click("GUIManager/BagPad/Special");
            Assert.Equal(1, GUIManager.BagPanel._uitable2.transform.childCount);

            TestWorld.Click("GUIManager/BagPad/BtnBag");
            // Cell 3 holds template 104, a stack of two pouches: each use adds 100 gold, so gold
            // goes 1000, 1100, 1200, and after the first use one pouch is left.
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/3");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipItem/btnUse");
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.goldLabel.text == "1100"));
            Assert.Equal(1u, PlayerManager.bagPacks.GetItemDataBytpid(104).info.cnt);
            TestWorld.Click("GUIManager/BagPad/tfBagTtems/3");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipItem/btnUse");
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.goldLabel.text == "1200"));

            // 全部金币买下4把铁剑: 金币显示0
            TestWorld.Click("GUIManager/BagPad/btnClose");
            // Gold falls from 1200 to exactly 0, so the four swords of template 201 cost 1200
            // together.
            TestWorld.Buy(4, 201, 4);
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.goldLabel.text == "0"));
            Assert.Equal(4, PlayerManager.bagPacks.GetItemCount(201));
        }
    }

    [Fact]
    public void ThePlayerShopListsWhatIsOnSaleSellsWhatTheYbPaysForAndRefusesTheRest()
    {
        // 商会要51级
        Environment.SetEnvironmentVariable("GAME_START_LEVEL", "51");
        // The World is declared outside the try, so it can be disposed by the using block below.
        World w;
        try
        {
            w = new World();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_START_LEVEL", null);
        }
        using (w)
        {
            TestWorld.Click("GUIManager/BagPad/goBagPanel/btnShop");
            // The wait is for listing auc3 to appear, i.e. for the shop's listings to arrive.
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/PlayerShopPanel/aucGrid/auc3") != null));
            TestWorld.Click("GUIManager/PlayerShopPanel/aucGrid/auc1");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipMarketBuy/btn_buy");
            // A bought listing leaves the grid, its item (template 202) enters the bag, and 170
            // yuanbao are left.
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/PlayerShopPanel/aucGrid/auc1") == null && PlayerManager.bagPacks.GetItemCount(202) == 1));
            Assert.Equal("170", GUIManager.MainGUIPanel.ybLabel.text);
            // 500元宝的铁剑买不起
            TestWorld.Click("GUIManager/PlayerShopPanel/aucGrid/auc3");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipMarketBuy/btn_buy");
            // Listing auc3 costs 500 yuanbao, so the purchase is refused: yuanbao stay at 170 and
            // the listing stays in the grid.
            Assert.True(TestWorld.Until(() => UIToolTipManager.Instance.ToolPopTip.msgLabel.text == "元宝不足"));
            Assert.Equal("170", GUIManager.MainGUIPanel.ybLabel.text);
            Assert.NotNull(GameObject.Find("GUIManager/PlayerShopPanel/aucGrid/auc3"));
            // 提示关掉后返回键关的是商会
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipMarketBuy/btn_close");
            Program.Command("key Escape");
            Assert.Null(GameObject.Find("GUIManager/PlayerShopPanel"));
        }
    }

    [Fact]
    public void ABetterEquipmentThatComesIntoTheBagIsOfferedAndWornAWorseOneIsNot()
    {
        using (World w = new World())
        {
            // 三把铁剑: 各占一格; 提示穿上的那把离开背包, 另两把还在
            TestWorld.Click("GUIManager/BagPad/btnClose");
            // Buying three swords of template 201 offers one of them in the bottom-right tip;
            // wearing it takes it out of the bag, so 3 becomes 2.
            TestWorld.Buy(4, 201, 3);
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/UIToolTipManager/ToolRightBottonTip/Name") == "[2c7400]铁剑"));
            Assert.Equal(3, PlayerManager.bagPacks.GetItemCount(201));
            TestWorld.Click("GUIManager/UIToolTipManager/ToolRightBottonTip/btn_use");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(201) == 2));
            // Running further frames leaves the count at 2: no other sword is worn.
            Program.Run(10);
            Assert.Equal(2, PlayerManager.bagPacks.GetItemCount(201));
            // 更差的木剑进包: 不提示
            TestWorld.Click("GUIManager/Pad_Shop/goodsGrid/goods204");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(204) == 1));
            Program.Run(10);
            Assert.Null(GameObject.Find("GUIManager/UIToolTipManager/ToolRightBottonTip"));
            TestWorld.Click("GUIManager/Pad_Shop/btn_close");
            // 属性页的武器格上是铁剑
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_bag");
            TestWorld.Click("GUIManager/BagPad/BtnAttribut");
            // The weapon slot on the attribute page shows the worn sword's icon, sprite 201.
            Assert.Contains(GameObject.Find("GUIManager/BagPad/tfEquipmentLeft/0").GetComponentsInChildren<UISprite>(), sp => sp.name == "uiIcon" && sp.spriteName == "201");
        }
    }
}
