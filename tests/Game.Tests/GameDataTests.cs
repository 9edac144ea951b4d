using System.Collections.Generic;
using System.Text;
using Cross;
using NetSocket;
using NetSocket.Request;
using Xunit;

[Collection("engine")]
public class GameDataTests
{
    // 新的数据对象收到一条消息(经游戏自己的分发)
    static void Receive(Protocol_base msg)
    {
        GameDataManager.Dispos();
        TestWorld.Receive(msg);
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
        TestWorld.Receive(global);
        Assert.Equal(new uint[] { 1, 100, 2 }, GameDataManager.mailData._mail_list.ConvertAll(m => m.id).ToArray());

        s2c_del_mail_res del = new s2c_del_mail_res();
        del.id = 1;
        TestWorld.Receive(del);
        Assert.Null(GameDataManager.mailData.get_mail_data(1));
        Assert.Equal(2, GameDataManager.mailData._mail_list.Count);
    }

    static byte[] Xml(string s)
    {
        return Encoding.UTF8.GetBytes(s);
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
        TestWorld.Receive(change);
        Assert.Equal(3, bag.GetItemCount(500));
        Assert.Equal(new uint[] { 13, 11 }, new List<uint>(bag.BagItemPackIndexs.Keys).ToArray());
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
        TestWorld.Receive(new s2c_leave_lvl());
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
