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
        TestWorld.Screens();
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
        Assert.Contains("清剿野狼", list);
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

    [Fact]
    public void TheKeysWalkThePlayerAsFarAsTheMapsEdge()
    {
        GameServer.StandInServer server = TestWorld.EnterWorld();
        try
        {
            Transform me = PlayController.Instance.CacheTrans;
            float start = me.position.z;
            for (int i = 0; i < 200; i++)
            {
                Program.Command("key W");
            }
            Program.Run(10);
            // 64 格的地图: 走到边上停住, 不出地图
            Assert.True(me.position.z > start + 20f && me.position.z < 64f, "at " + me.position);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AutoFightButtonStartsFightingMonstersAndAClickAgainStops()
    {
        World();
        PlayController pc = PlayerJobsTests.Player(10f, 10f);
        MainGUIPanel main = GUIManager.MainGUIPanel;
        main.ShowPad(true);

        main.autoGameSprite.gameObject.SendMessage("OnClick");
        Assert.IsType<AIActKillMon>(pc.components.aiMgr.CurAct);
        Assert.Equal("zd_qx", main.autoGameSprite.spriteName);

        main.autoGameSprite.gameObject.SendMessage("OnClick");
        Assert.Null(pc.components.aiMgr.CurAct);
        Assert.Equal("zd_zd", main.autoGameSprite.spriteName);
    }

    [Fact]
    public void TeamButtonOnTheMainScreenOpensTheTeamPanelWhichAsksForPublishedTeams()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            GUIManager.MainGUIPanel.ShowPad(true);
            GUIManager.MainGUIPanel.teamBtn.SendMessage("OnClick");
            Assert.True(GUIManager.Teampanel.IsShow());
            Assert.Equal(10u, server.Request(c2s_get_pubed_team.t_msg_type)["idx_end"]);
            GUIManager.Teampanel.close();
        }
    }

    [Fact]
    public void NewServerTabShowsItsPageAndTheOpenActivitysAwardStates()
    {
        World();
        NewServerActive kf = GUIManager.NewServerActive;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            kf.ShowPad(true);
            kf.transform.Find("Tab0").gameObject.SendMessage("OnClick");
            Assert.True(kf.Contents[0].activeSelf);
            Assert.False(kf.Contents[2].activeSelf);
            Assert.Equal(1u, server.Request(c2s_get_ract.t_msg_type)["actid"]);

            first_mode awd = new first_mode();
            awd.canGet = true;
            awd.left_cnt = 3;
            awdacts act = new awdacts();
            act.actid = 1;
            act.awds = new List<first_mode> { awd };
            s2c_get_ract_res res = new s2c_get_ract_res();
            res.awdacts = new List<awdacts> { act };
            TestWorld.Receive(res);
            Assert.Equal("! 3", kf.rankLabel.text);
            kf.OnClickClose();
        }
    }
}
