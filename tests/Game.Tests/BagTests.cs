using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class BagTests
{
    // README 里进入世界的新角色, 从主界面打开背包, 显示全部物品
    sealed class World : IDisposable
    {
        public StandInServer server = TestWorld.EnterWorld();

        public World()
        {
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_bag");
            Click("GUIManager/BagPad/goBagPanel/BtnGoods");
            Click("GUIManager/BagPad/goBagPanel/BtnAll");
        }

        public void Dispose()
        {
            TestWorld.Stop(server);
        }
    }

    static void Click(string path)
    {
        Assert.True(GameObject.Find(path) != null, "not found: " + path);
        Program.Command("click " + path);
    }

    static List<string> Titles()
    {
        List<UILabel> labels = new List<UILabel>(GUIManager.headsDisplay.GetComponentsInChildren<UILabel>());
        return labels.FindAll(l => l.name == "title").ConvertAll(l => l.text);
    }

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
            Assert.Equal("4/60", bag.labCapCount.text);
            Assert.Equal("1000", GUIManager.MainGUIPanel.goldLabel.text);
            // 点物品看提示
            Click("GUIManager/BagPad/tfBagTtems/0");
            Assert.Equal("[2c7400]皮盔", UIToolTipManager.Instance.ToolTipEquip.uiName.text);

            // 出售页: 空格子放不进出售栏, 没选东西时出售什么也不卖
            Click("GUIManager/BagPad/BtnSale");
            Click("GUIManager/BagPad/tfBagTtems/20");
            Assert.Null(bag.gbisBagItem[20].bagItem);
            Click("GUIManager/BagPad/tfBagTtems/0");
            Click("GUIManager/BagPad/goSalePanel/btnSale");
            Assert.Equal("确定出售放入的物品吗？", UIToolTipManager.Instance.ToolDialogTip.title.text);
            Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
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
            Assert.Equal(new uint[] { 203, 101, 103, 104 }, new[] { Tpid(0), Tpid(1), Tpid(2), Tpid(3) });
            Click("GUIManager/BagPad/goBagPanel/btnArrange");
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
            Click("GUIManager/BagPad/goBagPanel/btnNoStore");
            Click("GUIManager/UIToolTipManager/ToolTipShop/btn_buy");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(105) == 1));
            Program.Run(20);
            Click("GUIManager/BagPad/tfBagTtems/4");
            Click("GUIManager/UIToolTipManager/ToolTipItem/btnUse");
            Assert.True(TestWorld.Until(() => PlayerManager.characterInfo.prepo && PlayerManager.bagPacks.GetItemCount(105) == 0));
            // 按钮还是原来那个, 这次打开仓库
            Click("GUIManager/BagPad/goBagPanel/btnNoStore");
            Assert.True(TestWorld.Until(() => GUIManager.BagPanel.labWareCount.text == "0 / 24"));

            Click("GUIManager/BagPad/tfBagTtems/1");
            Assert.True(TestWorld.Until(() => GUIManager.BagPanel.gbisWareItem[0].bagItem != null));
            Assert.Equal(101u, GUIManager.BagPanel.gbisWareItem[0].bagItem.info.tpid);
            Assert.Equal("3/60", GUIManager.BagPanel.labCapCount.text);

            Click("GUIManager/BagPad/tfWareHouseTtems/0");
            Assert.True(TestWorld.Until(() => GUIManager.BagPanel.gbisWareItem[0].bagItem == null));
            Assert.Equal("4/60", GUIManager.BagPanel.labCapCount.text);
        }
    }

    [Fact]
    public void TitleWornOnTheTitlePageShowsOverThePlayerUntilTakenOff()
    {
        using (World w = new World())
        {
            // 称号页按阵营列出称号(新角色没有阵营, 这里设为1)
            Click("GUIManager/BagPad/Btnappellation");
            Click("GUIManager/BagPad/_uitable/0");
            Click("GUIManager/BagPad/Appellation/WearBtn");
            Assert.True(TestWorld.Until(() => Titles().Contains("初入江湖")));

            Click("GUIManager/BagPad/Appellation/TakeOfBtn");
            Assert.True(TestWorld.Until(() => !Titles().Contains("初入江湖")));
            // 另一组称号
            Click("GUIManager/BagPad/Special");
            Assert.Equal(1, GUIManager.BagPanel._uitable2.transform.childCount);
        }
    }

    [Fact]
    public void EscapeWithNothingOpenAsksToLeaveAndCancelCloses()
    {
        TestWorld.Database();
        if (GUIManager.Instance == null)
        {
            new GameObject("GUIManager").AddComponent<GUIManager>();
        }
        foreach (PadBase pad in PadBase.activePadBaseList.ToArray())
        {
            pad.ShowPad(false);
        }
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        UIToolBoxTip box = exit_control.instance.toolbox;
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("确定要离开游戏吗？", box.labTitle.text);
        box.transform.Find("btnCancel0").SendMessage("OnClick");
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void UsingAPouchAddsItsGoldAndTheStackGoesDown()
    {
        using (World w = new World())
        {
            Click("GUIManager/BagPad/tfBagTtems/3");
            Click("GUIManager/UIToolTipManager/ToolTipItem/btnUse");
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.goldLabel.text == "1100"));
            Assert.Equal(1u, PlayerManager.bagPacks.GetItemDataBytpid(104).info.cnt);
        }
    }
}
