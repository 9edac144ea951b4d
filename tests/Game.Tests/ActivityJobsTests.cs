using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 活动类的玩法: 打开界面(GUIManager), 收到回复(MsgManager), 点按钮, 看界面和服务器收到的请求
[Collection("engine")]
public class ActivityJobsTests
{
    [Fact]
    public void VipPanelShowsTheDaysLeftAndBuyAsVipFetchesTheAward()
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        PlayerManager.characterInfo.vip = 1;
        Pad_Vip vip = GUIManager.PadVip;
        try
        {
            using (TestWorld.Server server = new TestWorld.Server())
            {
                vip.ShowPad(true);
                Assert.Equal(0u, server.Request(c2s_get_vip.t_msg_type)["awdtp"]);

                s2c_get_vip_res res = new s2c_get_vip_res();
                res.info = new vip_info();
                res.info.vip = 1;
                res.info.expire = TestWorld.Now + 3 * 24 * 3600 - 100;
                res.info.fbvip_awd = new List<fbvip_awd>();
                TestWorld.Receive(res);
                Assert.True(vip.day.gameObject.activeSelf);
                Assert.EndsWith("[-]3", vip.day.text);

                vip.OnClickBuy();
                Dictionary<string, object> buy = server.Request(c2s_get_vip.t_msg_type);
                Assert.Equal(3u, buy["awdtp"]);
                Assert.Equal(2u, buy["lvl"]);
            }
        }
        finally
        {
            vip.ShowPad(false);
            PlayerManager.characterInfo.vip = 0;
        }
    }

    [Fact]
    public void ActivityHallListsTodaysActivitiesAndClickingOneShowsItWithItsJoinButton()
    {
        TestWorld.Database();
        ActivityHallPanel hall = GUIManager.ActivityHallPanel;
        hall.ShowPad(true, 1);
        //全天开放的活动在第0格, 正在进行: 能参加
        hall.actGrid.transform.Find("0").GetChild(0).gameObject.SendMessage("OnClick");
        Assert.True(hall.JoinIn.activeSelf);
        Assert.Equal("江湖泡点", hall.actName.text);
        Assert.Equal("00:00-23:59", hall.actTime.text);
        hall.ShowPad(false);
    }
}
