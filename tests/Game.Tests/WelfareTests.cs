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
}
