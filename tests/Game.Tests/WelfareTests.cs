using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 福利/商城/充值/运营活动: 商城充值页点一档(平台支付), 服务器按角色状态回复
[Collection("engine")]
public class WelfareTests
{
    // 服务器和一个在游戏中的角色, 发给它的消息记在 sent 里
    private static GameRequests Server(out ServerState.Role r, List<Protocol_base> sent)
    {
        ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        ServerState state = new ServerState();
        CharInfo c = state.CreateChar(state.Register("w", "w"), "hero", 1, 0, 1, 1, 10, 10);
        r = state.RoleOf((uint)c.cid);
        state.SetOnline((uint)c.cid, sent.Add);
        return new GameRequests(s, state);
    }

    [Fact]
    public void RechargeTabListsThePackagesAndChoosingOneShowsNotPaid()
    {
        TestWorld.Database();
        if (UIToolTipManager.Instance == null)
        {
            GUIManager.CreateToolTips(null);
            Engine.Step();
        }
        GUIManager.FillToolTips(UIToolTipManager.Instance);
        Pad_Shop shop = GUIManager.PadShop;
        shop.ShowPad(true, 2);
        Transform row = shop.goodsGrid.transform.Find("recharge1");
        Assert.Equal(SystemManager.database.Recharges.Length, shop.goodsGrid.transform.childCount);

        row.gameObject.SendMessage("OnClick");
        Assert.Equal("未支付", UIToolTipManager.Instance.ToolPopTip.msgLabel.text);
        shop.ShowPad(false);
    }

    [Fact]
    public void ShopSellsWhatTheMoneyPaysForAndRefusesTheRest()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role r;
        GameRequests server = Server(out r, sent);
        r.gold = 1000;
        server.Handle(r, c2s_buy_item.t_msg_type, new Dictionary<string, object> { { "tpid", 201u }, { "cnt", 2u } });
        Assert.Equal(400, r.gold);
        Assert.Equal(2u, r.bag.Find(i => i.tpid == 201).cnt);

        server.Handle(r, c2s_buy_item.t_msg_type, new Dictionary<string, object> { { "tpid", 202u }, { "cnt", 1u } });
        Assert.Equal(400, r.gold);
        Assert.Null(r.bag.Find(i => i.tpid == 202));

        // 积分商店按积分卖
        Dictionary<string, object> score = new Dictionary<string, object> { { "tpid", 102u }, { "cnt", 1u }, { "tp", 9u } };
        server.Handle(r, c2s_buy_item.t_msg_type, score);
        Assert.Null(r.bag.Find(i => i.tpid == 102));
        r.lotexpt = 15;
        server.Handle(r, c2s_buy_item.t_msg_type, score);
        Assert.Equal(5u, r.lotexpt);
        Assert.Equal(1u, r.bag.Find(i => i.tpid == 102).cnt);
    }

    [Fact]
    public void CloakExchangeTakesItsCostAndGivesTheCloakOnlyWhenTheBagHoldsTheCost()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role r;
        GameRequests server = Server(out r, sent);
        r.bag.Add(new EquipInfo { id = 9, tpid = 101, cnt = 3 });
        Dictionary<string, object> cost = new Dictionary<string, object> { { "id", 9u }, { "cnt", 2u } };
        Dictionary<string, object> merge = new Dictionary<string, object> { { "recipe", 301u }, { "cost_itms", new List<object> { cost } } };
        server.Handle(r, c2s_itm_merge.t_msg_type, merge);
        Assert.Equal(1u, r.bag.Find(i => i.tpid == 101).cnt);
        Assert.NotNull(r.bag.Find(i => i.tpid == 201));

        // 只剩1件材料: 不合成
        server.Handle(r, c2s_itm_merge.t_msg_type, merge);
        Assert.Equal(0, ((s2c_itm_merge_res)sent.FindLast(m => m is s2c_itm_merge_res)).res);
        Assert.Equal(1u, r.bag.Find(i => i.tpid == 101).cnt);
    }

    [Fact]
    public void OfflineTimeCountsFromWhenLastSeenAndIsTakenOnce()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role r;
        GameRequests server = Server(out r, sent);
        r.seen = ServerState.Now - 120;
        server.Enter(r);
        Assert.True(r.oflTm >= 120);
        // 元宝领取: 元宝不够(每分钟1个)时不领
        r.yb = 1;
        server.Handle(r, c2s_get_olawd.t_msg_type, new Dictionary<string, object> { { "tp", 3u } });
        Assert.True(r.oflTm >= 120);
        server.Handle(r, c2s_get_olawd.t_msg_type, new Dictionary<string, object> { { "tp", 1u } });
        Assert.Equal(0u, ((s2c_get_ol_tm_res)sent.FindLast(m => m is s2c_get_ol_tm_res)).ofla_tm);
        Assert.Equal(0u, r.oflTm);
    }

    [Fact]
    public void FirstRechargeGiftIsRefusedToWhoNeverPaid()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role r;
        GameRequests server = Server(out r, sent);
        server.Handle(r, c2s_fetch_card_awd.t_msg_type, new Dictionary<string, object> { { "tp", 0u } });
        Assert.Equal(0, ((s2c_fetch_card_awd_res)sent[sent.Count - 1]).res);
    }

    [Fact]
    public void ActivityBoxOpensOnlyWithItsPointsAndOnce()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role r;
        GameRequests server = Server(out r, sent);
        // 第2个宝箱要50活跃度, 还没完成每日任务
        server.Handle(r, c2s_get_dmis_prize.t_msg_type, new Dictionary<string, object> { { "id", 2u } });
        Assert.Empty(r.dmisGot);
        server.Handle(r, c2s_get_dmis_prize.t_msg_type, new Dictionary<string, object> { { "id", 1u } });
        server.Handle(r, c2s_get_dmis_prize.t_msg_type, new Dictionary<string, object> { { "id", 1u } });
        Assert.Equal(new List<uint> { 1 }, r.dmisGot);
        Assert.Equal(1u, r.bag.Find(i => i.tpid == 101).cnt);
    }

    [Fact]
    public void ActivityAwardIsTakenOnceAndNotBeforeItsDay()
    {
        List<Protocol_base> sent = new List<Protocol_base>();
        ServerState.Role r;
        GameRequests server = Server(out r, sent);
        // 第1天的奖励能领一次, 第2天的还不能
        Dictionary<string, object> day1 = new Dictionary<string, object> { { "tp", 1u }, { "actid", 21u }, { "awdid", 1u } };
        server.Handle(r, c2s_get_ract_awd.t_msg_type, day1);
        server.Handle(r, c2s_get_ract_awd.t_msg_type, day1);
        server.Handle(r, c2s_get_ract_awd.t_msg_type, new Dictionary<string, object> { { "tp", 1u }, { "actid", 21u }, { "awdid", 2u } });
        Assert.Equal(new List<uint> { 1 }, r.ractGot[21]);
        s2c_get_ract_res res = (s2c_get_ract_res)sent.FindLast(m => m is s2c_get_ract_res);
        Assert.True(res.awdacts[0].awds[0].selfgot);
    }
}
