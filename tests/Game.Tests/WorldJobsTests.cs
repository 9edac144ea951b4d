using System;
using System.Collections.Generic;
using System.IO;
using Cross;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class WorldJobsTests
{
    // 进入地图后的世界: 数据库, 常驻管理器, 新的数据对象, 发行的服务器配置
    static void World()
    {
        TestWorld.Database();
        TestWorld.Managers();
        GameDataManager.Dispos();
        string dir = Path.Combine(Application.streamingAssetsPath, "config/");
        LoadConfigManager.svrMissionConfig.LoadMissionConfig(File.ReadAllBytes(dir + "mis.cxml"));
        LoadConfigManager.svrMonsterConfig.LoadMonsterConfig(File.ReadAllBytes(dir + "mons.cxml"));
        LoadConfigManager.svrNpcConfig.LoadNPCConfig(File.ReadAllBytes(dir + "npcs.cxml"));
        LoadConfigManager.svrItemConfig.LoadItemConfig(File.ReadAllBytes(dir + "items.cxml"));
        RoleInfo me = PlayerManager.characterInfo;
        me.camp = 0;
        me.hp = me.max_hp = 100;
        me.max_exp_ = 100;
    }

    [Fact]
    public void ChosenLineIsAskedForAndBeginChangeMapIsAnsweredWithEndChangeMap()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            MapPanel map = GUIManager.MapPanel;
            map.ShowPad(true);
            // 分线列表的一项, 如面板预设里那样: 选中时调 OnClickLine
            template_choseline line = new GameObject("line2").AddComponent<template_choseline>();
            line.transform.parent = map.lineGrid.transform;
            line.index = 2;
            UIToggle toggle = line.gameObject.AddComponent<UIToggle>();
            EventDelegate.Add(toggle.onChange, new EventDelegate(line, "OnClickLine"));
            Engine.Step();

            line.gameObject.SendMessage("OnClick");
            map.OnClickChangeLine();
            Assert.Equal(2u, server.Request(c2s_change_line.t_msg_type)["idx"]);
            Assert.False(map.IsShow());
            UnityEngine.Object.Destroy(line.gameObject);

            TestWorld.Receive(new s2c_begin_change_map_res());
            Engine.Step();
            server.Request(c2s_end_change_map.t_msg_type);
        }
    }

    [Fact]
    public void AcceptedQuestIsListedOnTheTaskPanelAndKillsShowOnTheTrack()
    {
        World();
        s2c_accept_mis_res accepted = new s2c_accept_mis_res();
        accepted.res = 1;
        accepted.misid = 10002;
        TestWorld.Receive(accepted);

        TaskPanel task = GUIManager.TaskPanel;
        task.ShowPad(true, 1);
        Engine.Step();
        template_mis[] shown = task.misParent.GetComponentsInChildren<template_mis>();
        string list = shown[shown.Length - 1].content.text;
        Assert.Contains("kill_wolves", list);
        Assert.Contains("(0/3)", list);
        task.OnClickClose();

        msg_mis_prog kills = new msg_mis_prog();
        kills.id = 2002;
        kills.cnt = 2;
        s2c_mis_data_modify progress = new s2c_mis_data_modify();
        progress.misid = 10002;
        progress.km = new List<msg_mis_prog> { kills };
        TestWorld.Receive(progress);
        Assert.Contains("(2/3)", GUIManager.MainGUIPanel.taskTrackLabel.text);
    }

    [Fact]
    public void BagShowsItsItemsAndSellsWhatIsPutOnTheSaleSpace()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            EquipInfo potion = new EquipInfo();
            potion.id = 11;
            potion.tpid = 101;
            potion.cnt = 3;
            s2c_get_items_res items = new s2c_get_items_res();
            items.itm = new List<EquipInfo> { potion };
            items.maxi = 40;
            TestWorld.Receive(items);

            BagPad bag = GUIManager.BagPanel;
            bag.ShowPad(true, 1);
            Engine.Step();
            GuiBagItem cell = Array.Find(bag.gbisBagItem, c => c.bagItem != null && c.bagItem.info.id == 11);
            Assert.NotNull(cell);

            bag.toggleSale.gameObject.SendMessage("OnClick");
            cell.gameObject.SendMessage("OnClick");
            bag.OnClickBtnSale();
            UIToolTipManager.Instance.ToolDialogTip.btnSure.SendMessage("OnClick");
            Assert.Equal(11u, server.Request(c2s_sell_item.t_msg_type)["id"]);
            bag.OnClickClose();
        }
    }

    [Fact]
    public void MailIsListedOpenedWhenClickedAndItsItemsTaken()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            mails m = new mails();
            m.id = 3;
            m.tm = 10;
            m.title = "reward";
            m.itms_cnt = 1;
            s2c_get_mail_list list = new s2c_get_mail_list();
            list.mails = new List<mails> { m };
            TestWorld.Receive(list);

            mailPanel panel = GUIManager.MailPanel;
            panel.ShowPad(true);
            template_mail item = panel.mailList[3];
            Assert.True(item.icon.gameObject.activeSelf);

            item.gameObject.SendMessage("OnClick");
            Assert.Equal(3u, server.Request(c2s_get_mail.t_msg_type)["id"]);
            s2c_get_mail content = new s2c_get_mail();
            content.id = 3;
            content.tm = 10;
            content.title = "reward";
            content.msg = "for the first map";
            TestWorld.Receive(content);
            Assert.Equal("for the first map", panel.mailDesc.text);

            panel.OnClickGet();
            Assert.Equal(3u, server.Request(c2s_get_mail_item.t_msg_type)["id"]);
            panel.OnClickClose();
        }
    }

    static void Try(StringWriter log, string name, Action a)
    {
        log.WriteLine("== " + name);
        try { a(); } catch (Exception e) { log.WriteLine("EXC " + e); }
    }

    [Fact]
    public void Explore()
    {
        StringWriter err = new StringWriter();
        TextWriter old = Console.Error;
        TextWriter oldOut = Console.Out;
        Console.SetError(err);
        Console.SetOut(err);
        try
        {
            TestWorld.Database();
            TestWorld.Managers();
            GameDataManager.Dispos();
            MsgManager.Init();
            string dir = Path.Combine(Application.streamingAssetsPath, "config/");
            LoadConfigManager.svrMissionConfig.LoadMissionConfig(File.ReadAllBytes(dir + "mis.cxml"));
            LoadConfigManager.svrNpcConfig.LoadNPCConfig(File.ReadAllBytes(dir + "npcs.cxml"));
            LoadConfigManager.svrMonsterConfig.LoadMonsterConfig(File.ReadAllBytes(dir + "mons.cxml"));
            LoadConfigManager.svrItemConfig.LoadItemConfig(File.ReadAllBytes(dir + "items.cxml"));
            LoadConfigManager.svrGeneralConfig.LoadGeneralConfig(File.ReadAllBytes(dir + "general.cxml"));
            PlayerManager.characterInfo.max_hp = 100; PlayerManager.characterInfo.hp = 50; PlayerManager.characterInfo.max_exp_ = 100;
            using (TestWorld.Server server = new TestWorld.Server())
            {
                Try(err, "mail list", () =>
                {
                    s2c_get_mail_list l = new s2c_get_mail_list();
                    mails m = new mails(); m.id = 3; m.tm = 10; m.title = "hello"; m.itms_cnt = 1;
                    l.mails = new List<mails> { m };
                    TestWorld.Receive(l);
                });
                Try(err, "mail open", () => GUIManager.MailPanel.ShowPad(true));
                Try(err, "mail items", () => err.WriteLine("items " + GUIManager.MailPanel.mailList.Count));
                Try(err, "mail click", () => { foreach (var t in GUIManager.MailPanel.mailList.Values) t.gameObject.SendMessage("OnClick"); });
                Try(err, "mail frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "mail get", () => { s2c_get_mail g = new s2c_get_mail(); g.id = 3; g.title = "hello"; g.msg = "body"; g.tm = 10; g.itm = new s2c_get_mail.itmC(); g.itm.gld = 5; TestWorld.Receive(g); });
                Try(err, "mail shown", () => err.WriteLine("title " + GUIManager.MailPanel.mailTitle.text + " desc " + GUIManager.MailPanel.mailDesc.text));
                Try(err, "mail getitm", () => GUIManager.MailPanel.OnClickGet());
                Try(err, "mail frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "bag items", () =>
                {
                    s2c_get_items_res items = new s2c_get_items_res();
                    EquipInfo e = new EquipInfo(); e.id = 11; e.tpid = 101; e.cnt = 3;
                    items.itm = new List<EquipInfo> { e };
                    items.maxi = 40;
                    TestWorld.Receive(items);
                });
                Try(err, "bag open", () => GUIManager.BagPanel.ShowPad(true, 1));
                Try(err, "bag step", () => Engine.Step());
                Try(err, "bag show", () => { foreach (var g in GUIManager.BagPanel.gbisBagItem) if (g.bagItem != null) err.WriteLine("cell " + g.bagItem.info.id + " " + g.uiIcon.spriteName); });
                Try(err, "bag sale tab", () => GUIManager.BagPanel.toggleSale.gameObject.SendMessage("OnClick"));
                Try(err, "bag sale state", () => err.WriteLine("sale " + GUIManager.BagPanel.goSalePanel.activeInHierarchy + " " + GUIManager.BagPanel.goSaleItem.activeSelf + " tog " + GUIManager.BagPanel.toggleSale.value));
                Try(err, "bag click item", () => GUIManager.BagPanel.gbisBagItem[0].gameObject.SendMessage("OnClick"));
                Try(err, "bag sel", () => err.WriteLine("selected " + GUIManager.BagPanel.gbisBagItem[0].isSelected));
                Try(err, "bag sell", () => GUIManager.BagPanel.OnClickBtnSale());
                Try(err, "bag sure", () => UIToolTipManager.Instance.ToolDialogTip.btnSure.SendMessage("OnClick"));
                Try(err, "bag frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "task accept", () =>
                {
                    s2c_accept_mis_res acc = new s2c_accept_mis_res(); acc.res = 1; acc.misid = 10002;
                    TestWorld.Receive(acc);
                });
                Try(err, "task open", () => GUIManager.TaskPanel.ShowPad(true, 1));
                Try(err, "task step", () => Engine.Step());
                Try(err, "track", () => err.WriteLine("track " + GUIManager.MainGUIPanel.taskTrackLabel.text));
                Try(err, "task show", () => { foreach (var t in GUIManager.TaskPanel.GetComponentsInChildren<UILabel>(true)) err.WriteLine("  label " + t.name + "=" + t.text); });
                Try(err, "team open", () => GUIManager.Teampanel.ShowPad(true));
                Try(err, "team step", () => Engine.Step());
                Try(err, "team create", () => GUIManager.Teampanel.creatTeam());
                Try(err, "team frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "rpm", () => { if (RemotePlayerManager.Instance == null) new GameObject("rpm").AddComponent<RemotePlayerManager>(); });
                Try(err, "team res", () => { PlayerManager.characterInfo.cid = 7; s2c_create_team_res c = new s2c_create_team_res(); c.tp = 1; c.tid = 55; c.cid = 7; TestWorld.Receive(c); });
                Try(err, "team state", () => err.WriteLine("show " + GUIManager.Teampanel.IsShow() + " has " + GameDataManager.teamData.selfHasTeam + " tid " + GameDataManager.teamData.team_id));
                Try(err, "team refresh", () => { var f = typeof(TeamScript).GetField("_selfTeamMates", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance); var l = (System.Collections.IList)f.GetValue(GUIManager.Teampanel); err.WriteLine("mates " + (l == null ? -1 : l.Count)); err.WriteLine("page " + typeof(TeamScript).GetField("_CurPageIndex", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(GUIManager.Teampanel)); });
                Try(err, "team show", () => { foreach (var t in GUIManager.Teampanel._teamMemberArr) err.WriteLine("member " + t.gameObject.activeSelf + " " + string.Join(",", Array.ConvertAll(t.GetComponentsInChildren<UILabel>(true), l => l.name + "=" + l.text))); });
                Try(err, "team leave", () => GUIManager.Teampanel.leaveTeam());
                Try(err, "team sure", () => UIToolTipManager.Instance.ToolDialogTip.btnSure.SendMessage("OnClick"));
                Try(err, "team frame", () => { var f = server.Next(); err.WriteLine("SENT " + f.id); });
                Try(err, "esc", () => { err.WriteLine("open " + PadBase.activePadBaseList.Count); Engine.PressKey(KeyCode.Escape); Engine.Step(); Engine.Step(); err.WriteLine("open " + PadBase.activePadBaseList.Count); Engine.PressKey(KeyCode.Escape); Engine.Step(); Engine.Step(); err.WriteLine("open " + PadBase.activePadBaseList.Count + " exit " + exit_control.instance + " box " + (exit_control.instance != null ? exit_control.instance.toolbox.gameObject.activeSelf + exit_control.instance.toolbox.labTitle.text : "")); });
                Try(err, "map open", () => GUIManager.MapPanel.ShowPad(true));
            }
        }
        finally
        {
            Console.SetError(old);
            Console.SetOut(oldOut);
            File.WriteAllText("/tmp/wj/explore.txt", err.ToString());
        }
    }
}
