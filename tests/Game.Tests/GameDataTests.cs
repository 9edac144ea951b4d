/*
 * Tests how the game data objects handle server messages: mail list order and merging, mail
 * deletion, and level entry counts split into free, VIP and bought. Receive resets all data
 * objects before dispatching one message. The mail test uses it only for its first message, then
 * calls TestWorld.Receive directly so later messages act on the same list.
 */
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
        // The personal mails arrive as 2 then 1, with tm 20 and 10, and the list holds them as 1
        // then 2, ascending.
        Assert.Equal(new uint[] { 1, 2 }, GameDataManager.mailData._mail_list.ConvertAll(m => m.id).ToArray());

        // 全服邮件列表只替换全服邮件
        s2c_get_mail_list global = new s2c_get_mail_list();
        global.glbmail = 1;
        // A global mail with tm 15 lands between the personal mails with tm 10 and 20, giving 1,
        // 100, 2. The personal mails are kept.
        mails g = Mail(100, 15);
        g.glbmail = 1;
        global.mails = new List<mails> { g };
        TestWorld.Receive(global);
        Assert.Equal(new uint[] { 1, 100, 2 }, GameDataManager.mailData._mail_list.ConvertAll(m => m.id).ToArray());

        s2c_del_mail_res del = new s2c_del_mail_res();
        del.id = 1;
        TestWorld.Receive(del);
        Assert.Null(GameDataManager.mailData.get_mail_data(1));
        // Deleting mail 1 leaves 2 of the 3 mails.
        Assert.Equal(2, GameDataManager.mailData._mail_list.Count);
    }

    static byte[] Xml(string s)
    {
        return Encoding.UTF8.GetBytes(s);
    }

    [Fact]
    public void LevelCountsUseFreeThenVipThenBought()
    {
        // Level 400 at difficulty 1 gives 2 free entries a day and 1 more for VIPs.
        LoadConfigManager.svrLevelConfig.LoadLevelConfig(Xml(
            "<conf><level tpid=\"400\"><diff_lvl lv=\"1\" dalycnt=\"2\" vipcnt=\"1\"/></level></conf>"));
        GameDataManager.Dispos();
        PlayerEnterData ped = new PlayerEnterData();
        msg_lvl_cnt c = new msg_lvl_cnt();
        c.ltpid = 400;
        // The player has bought 2 extra entries.
        c.bcnt = 2;
        try
        {
            // a VIP: 2 free, then 1 VIP entry, then the 2 bought
            PlayerManager.characterInfo.vip = 1;
            // With 2 entries used, the 2 free ones are gone, leaving 1 VIP and 2 bought.
            c.cnt = 2;
            ped.SetLevelCntInfo(new List<msg_lvl_cnt> { c });
            Variant info = ped.GetLevelCntInfo(400, 1);
            Assert.Equal(0, info["free_cnt"]._int);
            Assert.Equal(1, info["vip_cnt"]._int);
            Assert.Equal(2, info["buy_cnt"]._int);
            // With 4 entries used, the 2 free and 1 VIP entries are gone and 1 bought is used,
            // leaving 1 bought. The total is 2 + 1 + 2 = 5.
            c.cnt = 4;
            ped.SetLevelCntInfo(new List<msg_lvl_cnt> { c });
            info = ped.GetLevelCntInfo(400, 1);
            Assert.Equal(0, info["vip_cnt"]._int);
            Assert.Equal(1, info["buy_cnt"]._int);
            Assert.Equal(5, ped.GetLevelTallCntInfo(400, 1));

            // no VIP: the third and fourth entries took the two bought
            PlayerManager.characterInfo.vip = 0;
            // Without VIP, the same 4 entries are 2 free plus 2 bought, so nothing is left and the
            // total falls to 2 + 2 = 4.
            info = ped.GetLevelCntInfo(400, 1);
            Assert.Equal(0, info["vip_cnt"]._int);
            Assert.Equal(0, info["buy_cnt"]._int);
            Assert.Equal(4, ped.GetLevelTallCntInfo(400, 1));
        }
        finally
        {
            // VIP is reset in finally so later tests never see a VIP player.
            PlayerManager.characterInfo.vip = 0;
        }
    }
}
