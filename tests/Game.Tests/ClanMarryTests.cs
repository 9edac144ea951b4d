using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 结婚和帮派: 界面上点按钮发出的请求, 服务器按两个角色的状态回复
[Collection("engine")]
public class ClanMarryTests
{
    static void World()
    {
        TestWorld.Database();
        MsgManager.Init();
        if (GUIManager.Instance == null)
        {
            new GameObject("GUIManager").AddComponent<GUIManager>();
            Engine.Step();
        }
        if (RemotePlayerManager.Instance == null)
        {
            new GameObject("RemotePlayerManager").AddComponent<RemotePlayerManager>();
        }
        GameDataManager.Dispos();
    }

    static void Tips()
    {
        if (UIToolTipManager.Instance == null)
        {
            GUIManager.CreateToolTips(null);
            Engine.Step();
        }
        GUIManager.FillToolTips(UIToolTipManager.Instance);
    }

    // 服务器和两个在游戏中的角色(男, 女), 发给它们的消息记在 sent 里
    static GameRequests Server(out ServerState.Role a, out ServerState.Role b, List<Protocol_base> sent)
    {
        ServerState state = new ServerState();
        CharInfo ca = state.CreateChar(state.Register("aaaa", "aaaa"), "hero", 1, 0, 0, 1, 10, 10);
        CharInfo cb = state.CreateChar(state.Register("bbbb", "bbbb"), "bella", 2, 1, 0, 1, 10, 10);
        a = state.RoleOf((uint)ca.cid);
        b = state.RoleOf((uint)cb.cid);
        state.SetOnline(a.cid, sent.Add);
        state.SetOnline(b.cid, sent.Add);
        return new GameRequests(ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath)), state);
    }

    static Dictionary<string, object> D(params object[] kv)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i < kv.Length; i += 2)
        {
            d[(string)kv[i]] = kv[i + 1];
        }
        return d;
    }

    [Fact]
    public void DivorceChosenOnTheInfoPageIsAskedAndItsResultShown()
    {
        World();
        Tips();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            MarryPanel marry = GUIManager.MarryPanel;
            marry.ShowPad(true, 1);
            Transform info = marry.MarryInfoPage.transform;
            info.Find("btn_divorce").gameObject.SendMessage("OnClick");
            Engine.Step();
            info.Find("ToDivorce/agreement").gameObject.SendMessage("OnClick");
            info.Find("ToDivorce/btn_divorce").gameObject.SendMessage("OnClick");
            UIToolTipManager.Instance.ToolDialogTip.btnSure.SendMessage("OnClick");
            Assert.Equal(MarryData.TP_APPLY_DIVORCE, server.Request(c2s_marry.t_msg_type)["tp"]);

            TestWorld.Receive(new s2c_marry_res { tp = MarryData.TP_REPLY_DIVORCE, res = 1, logs = new List<msg_marry_dlglog>() });
            Assert.Equal("离婚成功", UIToolTipManager.Instance.ToolPopTip.msgLabel.text);
            Assert.False(marry.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ClanListIsAskedForAndClickingAClanAsksToJoinIt()
    {
        World();
        Tips();
        using (TestWorld.Server server = new TestWorld.Server())
        {
            ClanPanel clan = GUIManager.ClanPanel;
            clan.ShowPad(true);
            server.Request(c2s_get_clan_list.t_msg_type);
            TestWorld.Receive(new s2c_get_clans_list_res { clans = new List<clan_listC> { new clan_listC { id = 2, name = "hero", clname = "白虎门", lvl = 1, camp = 2, plycnt = 1 } } });
            Transform row = clan.ClanListPage.transform.Find("clan0");
            Assert.Equal("白虎门", row.GetComponent<clanlist>().Clanname.text);

            row.gameObject.SendMessage("OnClick");
            Assert.Equal(2u, server.Request(c2s_join_clan_req.t_msg_type)["clanid"]);

            // 入帮后到贡献页; 金币不到100万时捐100万: 提示
            TestWorld.Receive(new s2c_get_clan_info_res { info = new Cross.clan_base_info { id = 2, name = "白虎门", lvl = 1, camp = 2 }, members = new List<uint>() });
            Assert.True(clan.GongXianPage.activeSelf);
            clan.GongXianPage.transform.Find("btn_donategold100").gameObject.SendMessage("OnClick");
            Assert.Equal("金币不足100万，无法捐献", UIToolTipManager.Instance.ToolPopTip.msgLabel.text);
            clan.ShowPad(false);
        }
    }

    [Fact]
    public void MarriageNeedsTheAnswerOfTheOneAskedAndTheRingPaid()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role a, b;
        GameRequests server = Server(out a, out b, sent);
        // 戒指不在配置里, 或买不起: 不转达
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 1u, "cid", b.cid, "tpid", 101u));
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 1u, "cid", b.cid, "tpid", 46003u));
        Assert.Empty(b.proposals);
        a.yb = 520;
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 1u, "cid", b.cid, "tpid", 46003u));
        Assert.Equal(a.cid, ((s2c_marry_res)sent.FindLast(m => m is s2c_marry_res)).cid);
        server.Handle(b, c2s_marry.t_msg_type, D("tp", 2u, "cid", a.cid, "agree", false));
        Assert.Equal(0u, a.mate);

        a.yb = 600;
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 1u, "cid", b.cid, "tpid", 46003u));
        server.Handle(b, c2s_marry.t_msg_type, D("tp", 2u, "cid", a.cid, "agree", true));
        Assert.Equal(b.cid, a.mate);
        Assert.Equal(a.cid, b.mate);
        Assert.Equal(80, a.yb);
    }

    [Fact]
    public void FlowersGoToTheMateOnlyAndDivorceWaitsForTheMatesAnswer()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role a, b;
        GameRequests server = Server(out a, out b, sent);
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 5u, "cid", b.cid, "tpid", 47002u, "cnt", 1u, "autobuy", true));
        Assert.Empty(a.marryLog);
        a.mate = b.cid;
        b.mate = a.cid;
        // 没有花又不自动购买: 不送
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 5u, "cid", b.cid, "tpid", 47002u, "cnt", 3u, "autobuy", false));
        Assert.Empty(b.marryLog);
        a.yb = 100;
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 5u, "cid", b.cid, "tpid", 47002u, "cnt", 3u, "autobuy", true));
        Assert.Equal(30u, b.marryLog[0].addmatept);
        Assert.Equal(70, a.yb);

        server.Handle(a, c2s_marry.t_msg_type, D("tp", 6u));
        server.Handle(b, c2s_marry.t_msg_type, D("tp", 7u, "agree", false));
        Assert.Equal(b.cid, a.mate);
        server.Handle(b, c2s_marry.t_msg_type, D("tp", 7u, "agree", true));
        Assert.Equal(b.cid, a.mate);
        server.Handle(a, c2s_marry.t_msg_type, D("tp", 6u));
        server.Handle(b, c2s_marry.t_msg_type, D("tp", 7u, "agree", true));
        Assert.Equal(0u, a.mate);
        Assert.Equal(0u, b.mate);
    }

    [Fact]
    public void FirstToJoinLeadsAndTheNextJoinsWhenTheLeaderApproves()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role a, b;
        GameRequests server = Server(out a, out b, sent);
        server.Handle(a, c2s_join_clan_req.t_msg_type, D("clanid", 1u));
        server.Handle(b, c2s_join_clan_req.t_msg_type, D("clanid", 1u));
        Assert.Equal(b.cid, ((s2c_join_clan_req)sent.FindLast(m => m is s2c_join_clan_req)).cid);
        Assert.Equal(0u, b.clan);
        // 只有帮主能批准
        server.Handle(b, c2s_aprov_join_clan.t_msg_type, D("cid", b.cid, "approve", true));
        Assert.Equal(0u, b.clan);
        server.Handle(a, c2s_aprov_join_clan.t_msg_type, D("cid", b.cid, "approve", true));
        Assert.Equal(1u, b.clan);
        Assert.Equal(a.cid, ((s2c_get_clan_info_res)sent.FindLast(m => m is s2c_get_clan_info_res)).info.leader_cid);
    }

    [Fact]
    public void DonationSalaryAndShopKeepToWhatTheMemberHas()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role a, b;
        GameRequests server = Server(out a, out b, sent);
        server.Handle(a, c2s_join_clan_req.t_msg_type, D("clanid", 2u));
        // 俸禄一天一次
        server.Handle(a, c2s_spend_clan_money.t_msg_type, D("tartp", 4u));
        server.Handle(a, c2s_spend_clan_money.t_msg_type, D("tartp", 4u));
        Assert.Equal(100, a.bndyb);
        Assert.Equal(200000, a.gold);

        // 超过身上的金币: 拒绝
        server.Handle(a, c2s_clan_donate.t_msg_type, D("gold", 200001u, "yb", 0u));
        Assert.Equal(0, ((s2c_clan_donate_res)sent.FindLast(m => m is s2c_clan_donate_res)).res);
        server.Handle(a, c2s_clan_donate.t_msg_type, D("gold", 100000u, "yb", 0u));
        Assert.Equal(10u, a.clang);

        // 帮贡10: 一级商品买得起一个, 二级商品帮派等级不够
        server.Handle(a, c2s_buy_item.t_msg_type, D("tpid", 48002u, "cnt", 1u, "tp", 4u));
        server.Handle(a, c2s_buy_item.t_msg_type, D("tpid", 48001u, "cnt", 1u, "tp", 4u));
        server.Handle(a, c2s_buy_item.t_msg_type, D("tpid", 48001u, "cnt", 1u, "tp", 4u));
        Assert.Equal(0u, a.clang);
        Assert.Single(a.bag);
        Assert.Equal(48001u, a.bag[0].tpid);
    }
}
