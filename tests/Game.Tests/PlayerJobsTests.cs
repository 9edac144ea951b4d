using System.Collections.Generic;
using System.IO;
using Audio;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PlayerJobsTests
{
    // 登录场景的管理器(ManagerControl)、地图场景的其他玩家管理、发行的服务器配置; 数据对象重建
    static void World()
    {
        TestWorld.Screens();
        if (GameManager.Instance == null)
        {
            GameObject mc = new GameObject("Managers");
            mc.AddComponent<AudioManager>();
            mc.AddComponent<ParticleManager>();
            mc.AddComponent<GameManager>();
        }
    }

    static msg_buddy Buddy(uint cid, string name, int online)
    {
        msg_buddy b = new msg_buddy();
        b.fcid = cid;
        b.name = name;
        b.lvl = 10;
        b.online = online;
        return b;
    }

    [Fact]
    public void FriendsPanelAsksForTheListShowsItAndRemovesTheChosenFriend()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            // 好友列表在登录后由服务器发来
            s2c_get_buddy_res list = new s2c_get_buddy_res();
            list.type = AddFriendType.PLAYER_TYPE_FRIEND;
            list.buddy = new List<msg_buddy> { Buddy(10, "tom", 0), Buddy(9, "bob", 1) };
            TestWorld.Receive(list);

            FriendPanel panel = GUIManager.FriendPanel;
            panel.ShowPad(true);
            Assert.Equal(AddFriendType.PLAYER_WITH_BEEN_COMMEND_FRIEND, (uint)server.Request(c2s_add_buddy.t_msg_type)["type"]);
            List<template_firend> items = new List<template_firend>(panel.listParent.GetComponentsInChildren<template_firend>());
            Assert.Equal(new[] { "bob", "tom" }, items.ConvertAll(t => t.name.text).ToArray());
            Assert.EndsWith("1[-]/2", panel.firend_num.text);

            // 点好友 -> 操作框 -> 删除
            items[0].OnClickOpt();
            Assert.True(panel.OptPanel.activeSelf);
            panel.OnClickDel();
            Dictionary<string, object> rmv = server.Request(c2s_rmv_buddy.t_msg_type);
            Assert.Equal(9u, (uint)rmv["cid"]);
            Assert.Equal(AddFriendType.PLAYER_TYPE_FRIEND, (uint)rmv["type"]);
            panel.ShowPad(false);
        }
    }

    [Fact]
    public void ProposalShowsWhoProposesAndAgreeingAnswersTheServer()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            s2c_marry_res proposal = new s2c_marry_res();
            proposal.id = 46001;
            proposal.cid = 9;
            TestWorld.Receive(proposal);
            Assert.Equal(9u, (uint)server.Request(c2s_query_ply_info.t_msg_type)["cid"]);

            s2c_query_ply_info_res who = new s2c_query_ply_info_res();
            who.cid = 9;
            who.name = "bob";
            who.sex = 0;
            who.level = 30;
            TestWorld.Receive(who);
            AskMarry ask = GUIManager.MarryPanel.GetComponentInChildren<AskMarry>();
            Assert.True(ask.gameObject.activeInHierarchy);
            Assert.StartsWith("bob(男 30级", ask.Desc.text);

            ask.OnClickAgree();
            Dictionary<string, object> answer = server.Request(c2s_marry.t_msg_type);
            Assert.Equal(MarryPanel.TP_REPLY_MARRY, (uint)answer["tp"]);
            Assert.Equal(9u, (uint)answer["cid"]);
            Assert.True((bool)answer["agree"]);
            GUIManager.MarryPanel.ShowPad(false);
        }
    }

    [Fact]
    public void ClanDonationPageShowsTheClanAndTakesTheDaySalary()
    {
        World();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            s2c_get_clan_info_res clan = new s2c_get_clan_info_res();
            clan.info = new Cross.clan_base_info();
            clan.info.lvl = 2;
            clan.info.clan_pt = 1500;
            clan.members = new List<uint> { PlayerManager.characterInfo.cid };
            TestWorld.Receive(clan);
            TestWorld.Receive(new s2c_get_clan_selfinfo_res());

            UrlTrigger.Linkfun("openui_clan_1");
            ClanPanel panel = GUIManager.ClanPanel;
            Assert.True(panel.IsShow());
            Assert.True(panel.SalaryRed.activeSelf);
            ClanGongXian page = panel.GongXianPage.GetComponent<ClanGongXian>();
            Assert.Equal("[y2]", page.clanLevel.text);
            Assert.Equal(0.5f, page._progressBar.value);
            Assert.Equal("200", page.canGetText.text);

            page.OnClickGet();
            Assert.Equal(4u, (uint)server.Request(c2s_spend_clan_money.t_msg_type)["tartp"]);
            Assert.False(panel.SalaryRed.activeSelf);
            panel.ShowPad(false);
        }
    }

    // 主角: 进入地图时按角色信息生成(SystemManager 里 PlayController._Spawn)
    internal static PlayController Player(float x, float z)
    {
        PlayController pc = PlayController.Instance;
        if (pc == null)
        {
            pc = new GameObject("PlayController").AddComponent<PlayController>();
        }
        if (!pc.IsCompInitialed_get)
        {
            pc.Spawn(PlayerManager.characterInfo);
            for (int i = 0; i < 100 && !pc.IsCompInitialed_get; i++)
            {
                Engine.Step();
            }
        }
        pc.CacheTrans.position = new Vector3(x, 0, z);
        return pc;
    }

    [Fact]
    public void MonsterDropAppearsOnTheMapIsPickedAndGoesAway()
    {
        World();
        if (DropItemManager.Instance == null)
        {
            new GameObject("DropItemManager").AddComponent<DropItemManager>();
        }
        PlayController pc = Player(3.5f, 4.5f);
        using (TestWorld.Server server = new TestWorld.Server())
        {
            s2c_item_droped drop = new s2c_item_droped();
            drop.dpid = 5;
            drop.gold = 300;
            drop.x = 3;
            drop.y = 4;
            drop.left_tm = 60;
            TestWorld.Receive(drop);
            for (int i = 0; i < 50 && !DropItemManager.Instance._dropItems.ContainsKey(5); i++)
            {
                Engine.Step();
            }
            DropItemController shown = DropItemManager.Instance._dropItems[5];
            Assert.Equal("dp_5", shown.gameObject.name);
            Assert.Equal(DropItemManager.Instance.dropItemParent.transform, shown.transform.parent);

            // 自动战斗拾取附近的掉落(主角已走到掉落处)
            dropItem near = pc.components.aiMgr.GetNearItemDrop();
            Assert.Equal(5u, near.dpid);
            AIActDoPickItem pick = new AIActDoPickItem(APP.createGroup("dpid", near.dpid, "x", near.x, "y", near.y));
            pick.active();
            pick.process();
            Assert.Equal(5u, (uint)server.Request(c2s_pick_dpitem.t_msg_type)["dpid"]);

            s2c_pick_dpitem_res picked = new s2c_pick_dpitem_res();
            picked.res = 1;
            picked.id = 5;
            TestWorld.Receive(picked);
            Assert.False(DropItemManager.Instance._dropItems.ContainsKey(5));
            Assert.False(GameDataManager.itemData.drop_items.ContainsKey(5));
            Engine.Step();
            Assert.True(shown == null);
        }
    }

    static skillsInfo Skill(uint skid, uint bkid)
    {
        skillsInfo sk = new skillsInfo();
        sk.skid = skid;
        sk.sklvl = 1;
        sk.bkid = bkid;
        sk.bk_lvl = bkid;
        return sk;
    }

    [Fact]
    public void SkillBarGetsTheLearnedSkillsAndAClickCastsTheSkill()
    {
        World();
        PlayerManager.characterInfo.carr = 1;
        Player(10, 10);
        GUIManager.OpenWindow(open_window_type.MainGUIPanel, true);
        PlayerSkillUseController bar = PlayerSkillUseController.Instance;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            // 普攻 1001 和技能书1里的 1002 (技能栏第1位)
            s2c_get_skill_info_res info = new s2c_get_skill_info_res();
            info.skills = new List<skillsInfo> { Skill(1001, 0), Skill(1002, 1) };
            TestWorld.Receive(info);
            Assert.Equal(1001, bar.skillbutton0.skillId);
            Assert.Equal(1002, bar.skillbutton1.skillId);
            Assert.Equal("skill_1002", bar.skillbutton1.skillicon.spriteName);
            Assert.False(bar.skillbutton1.skillLock.activeSelf);

            bar.skillbutton1.skillGo.SendMessage("OnClick");
            PkgReader.Frame cast = server.Next();
            while (cast.id != 60004)
            {
                cast = server.Next();
            }
            BitsArray b = new BitsArray(cast.body);
            b.read_uint(32);
            b.read_uint(12);
            Assert.Equal(1002u, b.read_uint(12));
        }
        GUIManager.MainGUIPanel.ShowPad(false);
    }

    // 头顶文字里的称号
    static List<string> HeadTitles()
    {
        List<string> titles = new List<string>();
        foreach (UILabel label in GUIManager.headsDisplay.GetComponentsInChildren<UILabel>())
        {
            if (label.name == "title")
            {
                titles.Add(label.text);
            }
        }
        return titles;
    }

    [Fact]
    public void LowFrameRateOffersLowSettingsAndLeavingTheMapRestoresThem()
    {
        World();
        GameManager gm = GameManager.Instance;
        GUIManager.FillToolTips(UIToolTipManager.Instance);
        gm.setSettingLevel(2, 10);

        // 进入需要检测帧率的地图; 检测到平均帧率过低
        gm.AutoCheckSwicthFps();
        gm.OnFpsChanged(5);
        UIToolSystemTip tip = UIToolTipManager.Instance.ToolSystemTip;
        Assert.True(tip.gameObject.activeSelf);
        tip.OnClickSure();
        Assert.Equal(0, Singleton<SystemSettingData>.Instance.GraphicLevel);
        Assert.Equal(0, GUIManager.SystemPanel.settingLevel);
        Assert.Equal("2", GUIManager.SystemPanel.showPlayerLabel.text);

        gm.SwitchSettingBack();
        Assert.Equal(2, Singleton<SystemSettingData>.Instance.GraphicLevel);
        Assert.Equal("10", GUIManager.SystemPanel.showPlayerLabel.text);
    }
}
