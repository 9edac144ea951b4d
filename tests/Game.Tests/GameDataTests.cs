using System.Collections.Generic;
using System.Text;
using Cross;
using NetSocket;
using NetSocket.Request;
using Xunit;

[Collection("engine")]
public class GameDataTests
{
    // 消息走游戏自己的分发: 排队后在"游戏帧"里交给登记的处理
    static void Receive(Protocol_base msg)
    {
        GameDataManager.Dispos();
        MsgManager.Post(msg);
        MsgManager.Dispatch();
    }

    static void ReceiveMore(Protocol_base msg)
    {
        MsgManager.Post(msg);
        MsgManager.Dispatch();
    }

    static mails Mail(uint id, uint tm)
    {
        mails m = new mails();
        m.id = id;
        m.tm = tm;
        m.title = "t" + id;
        return m;
    }

    [Fact]
    public void MailListArrivesSortedAndMergesPersonalWithGlobal()
    {
        s2c_get_mail_list personal = new s2c_get_mail_list();
        personal.glbmail = 0;
        personal.mails = new List<mails> { Mail(2, 20), Mail(1, 10) };
        Receive(personal);
        Assert.Equal(new uint[] { 1, 2 }, GameDataManager.mailData._mail_list.ConvertAll(m => m.id).ToArray());

        // 全服邮件列表只替换全服邮件
        s2c_get_mail_list global = new s2c_get_mail_list();
        global.glbmail = 1;
        mails g = Mail(100, 15);
        g.glbmail = 1;
        global.mails = new List<mails> { g };
        ReceiveMore(global);
        Assert.Equal(new uint[] { 1, 100, 2 }, GameDataManager.mailData._mail_list.ConvertAll(m => m.id).ToArray());

        s2c_del_mail_res del = new s2c_del_mail_res();
        del.id = 1;
        ReceiveMore(del);
        Assert.Null(GameDataManager.mailData.get_mail_data(1));
        Assert.Equal(2, GameDataManager.mailData._mail_list.Count);
    }

    static EquipInfo Item(uint id, uint tpid, uint cnt)
    {
        EquipInfo e = new EquipInfo();
        e.id = id;
        e.tpid = tpid;
        e.cnt = cnt;
        return e;
    }

    [Fact]
    public void BagFilledByItemReplyThenChangedAndSorted()
    {
        s2c_get_items_res items = new s2c_get_items_res();
        items.itm = new List<EquipInfo> { Item(11, 500, 3), Item(12, 500, 2), Item(13, 600, 1) };
        items.maxi = 40;
        Receive(items);
        BagPacks bag = PlayerManager.bagPacks;
        Assert.Equal(40, bag.bagOpenCount);
        Assert.Equal(5, bag.GetItemCount(500));
        Assert.Equal(3, bag.getItemarrByTpid(500).Count + bag.getItemarrByTpid(600).Count);

        // 数量变为0的物品移除, 再按服务器给的位置整理
        s2c_item_change change = new s2c_item_change();
        modcnts m = new modcnts();
        m.id = 12;
        m.cnt = 0;
        change.modcnts = new List<modcnts> { m };
        itmidx a = new itmidx();
        a.itemid = 13;
        a.itemidx = 0;
        itmidx b = new itmidx();
        b.itemid = 11;
        b.itemidx = 1;
        change.pkgitmidx = new List<itmidx> { b, a };
        ReceiveMore(change);
        Assert.Equal(3, bag.GetItemCount(500));
        Assert.Equal(new uint[] { 13, 11 }, new List<uint>(bag.BagItemPackIndexs.Keys).ToArray());
    }

    [Fact]
    public void TeamCreatedByReplyAndMemberJoins()
    {
        PlayerManager.characterInfo.cid = 7;
        PlayerManager.characterInfo.name = "me";
        s2c_create_team_res created = new s2c_create_team_res();
        created.tp = 1;
        created.tid = 55;
        Receive(created);
        Assert.Equal(55u, GameDataManager.teamData.team_id);
        Assert.Equal(7u, GameDataManager.teamData.team_leader);
        Assert.Equal(1, GameDataManager.teamData.TeamPlayNum());

        s2c_player_join_team joined = new s2c_player_join_team();
        joined.cid = 8;
        joined.name = "mate";
        ReceiveMore(joined);
        Assert.True(GameDataManager.teamData.IsTeamate(8));
        Assert.Equal(2, GameDataManager.teamData.TeamPlayNum());
    }

    static byte[] Xml(string s)
    {
        return Encoding.UTF8.GetBytes(s);
    }

    [Fact]
    public void QuestAcceptedThenKillsCompleteIt()
    {
        LoadConfigManager.svrMissionConfig.LoadMissionConfig(Xml(
            "<conf><mis id=\"101\" name=\"m\" misline=\"1\"><goal><kilmon monid=\"9\" cnt=\"2\"/></goal><awards npc=\"0\"/></mis></conf>"));
        PlayerManager.characterInfo.camp = 0;

        s2c_accept_mis_res acc = new s2c_accept_mis_res();
        acc.res = 1;
        acc.misid = 101;
        Receive(acc);
        MissionData md = GameDataManager.missionData;
        Assert.True(md.is_accepted_mis(101));
        Assert.Equal(MissionData.STATE_DOING, md.get_mis_state(101));
        Assert.Equal((int)Const.MISS_LINE.MAIN, md.get_mis_type(101));

        // 进度: 杀了两只
        msg_mis_prog km = new msg_mis_prog();
        km.id = 9;
        km.cnt = 2;
        s2c_mis_data_modify mod = new s2c_mis_data_modify();
        mod.misid = 101;
        mod.km = new List<msg_mis_prog> { km };
        ReceiveMore(mod);
        Assert.True(md.is_mis_complete(101));
        Assert.True(md.IsMIsCanAutocommit(101));

        s2c_comit_mis_res fin = new s2c_comit_mis_res();
        fin.res = 1;
        fin.misid = 101;
        ReceiveMore(fin);
        Assert.False(md.is_accepted_mis(101));
        Assert.Equal(MissionData.STATE_FINISHED, md.get_mis_state(101));
    }

    [Fact]
    public void LevelEnteredAndLeftRunsOutAction()
    {
        s2c_enter_lvl_res enter = new s2c_enter_lvl_res();
        enter.ltpid = 301;
        enter.diff_lvl = 2;
        Receive(enter);
        LevelData lvl = GameDataManager.levelData;
        Assert.True(lvl.in_level);
        Assert.Equal(301, lvl.Curltpid);
        Assert.True(lvl.has_enter_lvl(301));
        lvl.LevelKillMonster(5);
        Assert.Equal(1, lvl.get_level_kilmon_count(301));

        bool ran = false;
        lvl.SetOutLevelAction(() => ran = true);
        ReceiveMore(new s2c_leave_lvl());
        Assert.False(lvl.in_level);
        Assert.True(ran);
    }

    [Fact]
    public void LevelCountsUseFreeThenVipThenBought()
    {
        LoadConfigManager.svrLevelConfig.LoadLevelConfig(Xml(
            "<conf><level tpid=\"400\"><diff_lvl lv=\"1\" dalycnt=\"2\"/></level></conf>"));
        PlayerEnterData ped = new PlayerEnterData();
        msg_lvl_cnt c = new msg_lvl_cnt();
        c.ltpid = 400;
        c.cnt = 3;
        c.bcnt = 2;
        ped.SetLevelCntInfo(new List<msg_lvl_cnt> { c });
        Variant info = ped.GetLevelCntInfo(400, 1);
        Assert.Equal(0, info["free_cnt"]._int);
        Assert.Equal(1, info["buy_cnt"]._int);
        Assert.Equal(4, ped.GetLevelTallCntInfo(400, 1));
    }
}
