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
    // 新角色进入世界: 客户端发出的请求交给本进程里的服务器, 服务器的应答经客户端自己的解码交回
    sealed class World : IDisposable
    {
        public TestWorld.Server client;
        public GameRequests server;
        public ServerState.Role role;

        public World()
        {
            TestWorld.Database();
            MsgManager.Init();
            if (GUIManager.Instance == null)
            {
                new GameObject("GUIManager").AddComponent<GUIManager>();
                Engine.Step();
            }
            GameDataManager.Dispos();
            ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
            ServerState state = new ServerState();
            role = state.RoleOf((uint)state.CreateChar(state.Register("bag", "bag"), "hero", 1, 1, 0, 1, 10, 10).cid);
            state.SetOnline(role.cid, msg =>
            {
                byte[] data = msg.writebyte();
                foreach (PkgReader.Frame f in new PkgReader(PkgReader.S2C_TYPE_BASE, PkgReader.S2C_RPC_BASE).Push(data, 0, data.Length))
                {
                    Protocol_base m = MsgManager.Decode(f);
                    if (m != null)
                    {
                        MsgManager.Post(m);
                    }
                }
            });
            server = new GameRequests(s, state);
            client = new TestWorld.Server();
            PlayerManager.characterInfo.cid = role.cid;
            server.Enter(role);
            server.Handle(role, c2s_get_items.t_msg_type, null);
            MsgManager.Dispatch();
            // 从主界面打开背包, 显示全部物品
            GUIManager.MainGUIPanel.ShowPad(true);
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_bag");
            Click("GUIManager/BagPad/goBagPanel/BtnGoods");
            Click("GUIManager/BagPad/goBagPanel/BtnAll");
        }

        // 客户端发出的下一条该编号的请求交给服务器
        public void Forward(int id)
        {
            server.Handle(role, (uint)id, client.Request(id));
            MsgManager.Dispatch();
        }

        public void Dispose()
        {
            GUIManager.BagPanel.OnClickClose();
            client.Dispose();
        }
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "not found: " + path);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.Step();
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
            UIToolTipManager.Instance.ToolDialogTip.btnSure.SendMessage("OnClick");
            w.Forward(c2s_sell_item.t_msg_type);
            Assert.Equal("3/60", bag.labCapCount.text);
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
            w.Forward(c2s_sort_pkg.t_msg_type);
            Assert.Equal(new uint[] { 101, 103, 104, 203 }, new[] { Tpid(0), Tpid(1), Tpid(2), Tpid(3) });
        }
    }

    [Fact]
    public void WarehouseKeepsAnItemAndGivesItBack()
    {
        using (World w = new World())
        {
            // 能远程开仓库的角色(没有消息带来这一项, 这里直接设上)
            PlayerManager.characterInfo.prepo = true;
            GUIManager.BagPanel.showBtnStoreState();
            Click("GUIManager/BagPad/goBagPanel/btnStore");
            w.Forward(c2s_repo_get_items.t_msg_type);
            Assert.Equal("0 / 24", GUIManager.BagPanel.labWareCount.text);

            Click("GUIManager/BagPad/tfBagTtems/1");
            w.Forward(c2s_trans_repo_itm.t_msg_type);
            Assert.Equal(101u, GUIManager.BagPanel.gbisWareItem[0].bagItem.info.tpid);
            Assert.Equal("3/60", GUIManager.BagPanel.labCapCount.text);

            Click("GUIManager/BagPad/tfWareHouseTtems/0");
            w.Forward(c2s_trans_repo_itm.t_msg_type);
            Assert.Null(GUIManager.BagPanel.gbisWareItem[0].bagItem);
            Assert.Equal("4/60", GUIManager.BagPanel.labCapCount.text);
            PlayerManager.characterInfo.prepo = false;
        }
    }

    [Fact]
    public void TitleWornOnTheTitlePageShowsOverThePlayerUntilTakenOff()
    {
        using (World w = new World())
        {
            // 称号页按阵营列出称号(新角色没有阵营, 这里设为1)
            PlayerManager.characterInfo.camp = 1;
            PlayerJobsTests.Player(10, 10);
            GUIManager.headsDisplay.gameObject.SetActive(true);
            Click("GUIManager/BagPad/Btnappellation");
            Click("GUIManager/BagPad/_uitable/0");
            Click("GUIManager/BagPad/Appellation/WearBtn");
            w.Forward(c2s_set_cur_archive.t_msg_type);
            Assert.Contains(1u, w.role.acts);
            Assert.Contains("初入江湖", Titles());

            Click("GUIManager/BagPad/Appellation/TakeOfBtn");
            w.Forward(c2s_set_cur_archive.t_msg_type);
            Assert.Empty(w.role.acts);
            Assert.DoesNotContain("初入江湖", Titles());
            // 另一组称号
            Click("GUIManager/BagPad/Special");
            Assert.Equal(1, GUIManager.BagPanel._uitable2.transform.childCount);
            PlayerManager.characterInfo.camp = 0;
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
            Assert.True(GameDataManager.itemData.UseItem(104));
            w.Forward(c2s_use_item.t_msg_type);
            Assert.Equal(1100, w.role.gold);
            Assert.Equal("1100", GUIManager.MainGUIPanel.goldLabel.text);
            Assert.Equal(1u, PlayerManager.bagPacks.GetItemDataBytpid(104).info.cnt);

            // 得到背包里没有的物品: 新的格子和飘字
            w.server.AddItem(w.role, 102, 3);
            MsgManager.Dispatch();
            Assert.Equal(3u, PlayerManager.bagPacks.GetItemDataBytpid(102).info.cnt);
            Assert.Equal("[ffffff]回气丹[-] x3", UIToolTipManager.Instance.ToolPopTip.msgLabel.text);
        }
    }

    [Fact]
    public void TheCharactersOwnAttributesComeOnEnteringAndAUsedTokenOpensTheRemoteWarehouse()
    {
        using (World w = new World())
        {
            Assert.Equal("500/500", GUIManager.MainGUIPanel.hpLabel.text);
            Assert.Equal("0/1000", GUIManager.MainGUIPanel.expLabel.text);
            Assert.False(PlayerManager.characterInfo.prepo);
            w.server.AddItem(w.role, 105, 1);
            MsgManager.Dispatch();
            Assert.True(GameDataManager.itemData.UseItem(105));
            w.Forward(c2s_use_item.t_msg_type);
            Assert.True(PlayerManager.characterInfo.prepo);
            GUIManager.BagPanel.OnClickStore();
            Assert.True(GUIManager.BagPanel.Warehouse.activeSelf);
        }
    }

    [Fact]
    public void ServerRefusesWhatTheCharacterDoesNotHaveOrHasNoRoomFor()
    {
        using (World w = new World())
        {
            Dictionary<string, object> d = new Dictionary<string, object> { { "id", 999u }, { "tp", 1u }, { "on", true } };
            w.server.Handle(w.role, c2s_sell_item.t_msg_type, d);
            w.server.Handle(w.role, c2s_set_cur_archive.t_msg_type, d);
            Assert.Equal(1000, w.role.gold);
            Assert.Empty(w.role.acts);
            w.role.repoMax = 0;
            d["id"] = w.role.bag[0].id;
            w.server.Handle(w.role, c2s_trans_repo_itm.t_msg_type, d);
            MsgManager.Dispatch();
            Assert.Equal(4, w.role.bag.Count);
            Assert.Empty(w.role.repo);
            // 服务器的错误码经错误码表显示
            Assert.Equal("仓库已满", UIToolTipManager.Instance.ToolPopTip.msgLabel.text);
        }
    }
}
