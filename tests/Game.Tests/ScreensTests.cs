/*
 * Drives the tooltip layer, the main panel's collect bar, the chat panel and the shop link
 * directly through their methods, with no server, and checks what each one shows and which
 * callbacks fire. TestWorld.Tips and TestWorld.Database create the singletons these screens need
 * first. The engine collection groups this class with the other classes that step the one static
 * engine world.
 */
using System.Collections.Generic;
using Cross;
using NetSocket.Request;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ScreensTests
{
    [Fact]
    public void DialogTipOkAndCancelReachTheirCallbacks()
    {
        UIToolTipManager mgr = TestWorld.Tips();
        int sure = 0;
        int cancel = 0;

        // Each lambda counts its own calls, so the two buttons can be told apart. The click on
        // btnSure must raise sure to 1 and hide the dialog.
        mgr.ShowDialogTip("leave the level?", () => sure++, () => cancel++);
        Assert.True(mgr.ToolDialogTip.gameObject.activeSelf);
        Assert.Equal("leave the level?", mgr.ToolDialogTip.title.text);
        // SendMessage("OnClick") calls any OnClick method on the button's components by name, as a
        // click would, instead of calling the dialog's handler.
        mgr.ToolDialogTip.btnSure.SendMessage("OnClick");
        Assert.Equal(1, sure);
        Assert.False(mgr.ToolDialogTip.gameObject.activeSelf);

        // The fourth argument, false, shows the dialog without its cancel button. Calling
        // OnClickCancel directly still runs the cancel callback, so cancel becomes 1 and sure
        // stays at 1.
        mgr.ShowDialogTip("leave the level?", () => sure++, () => cancel++, false);
        Assert.False(mgr.ToolDialogTip.btnCancel.activeSelf);
        mgr.ToolDialogTip.OnClickCancel();
        Assert.Equal(1, sure);
        Assert.Equal(1, cancel);
    }

    [Fact]
    public void PopTipMessageGoesAwayAfterItsTime()
    {
        UIToolTipManager mgr = TestWorld.Tips();
        UIToolPopTip pop = mgr.ToolPopTip;
        // A showTime of 0.1 seconds keeps the loop below short. The first UpdateTime, right after
        // the tip is shown, must not hide it yet.
        pop.showTime = 0.1f;

        mgr.ShowPopTipMessage("no gold");
        Assert.Equal("no gold", pop.msgLabel.text);
        Assert.True(pop.gameObject.activeSelf);
        pop.UpdateTime();
        Assert.True(pop.gameObject.activeSelf);

        // Runs at most 20 steps and stops as soon as the tip hides. UpdateTime is called after
        // each Engine.Step, so hiding depends on the time those steps advance.
        for (int i = 0; i < 20 && pop.gameObject.activeSelf; i++)
        {
            Engine.Step();
            pop.UpdateTime();
        }
        Assert.False(pop.gameObject.activeSelf);
    }

    [Fact]
    public void CollectBarCallsBackWhenFullAndNotWhenStopped()
    {
        MainGUIPanel main = GUIManager.MainGUIPanel;
        main.gameObject.SetActive(true);
        int collected = 0;

        // A bar of 0.1 seconds is polled through IsCollecting for up to 20 steps. When it fills,
        // the callback runs exactly once and the bar hides.
        main.SetCollectBar(0.1f, () => collected++);
        Assert.True(main.collectBar.activeSelf);
        for (int i = 0; i < 20 && main.IsCollecting(); i++)
        {
            Engine.Step();
        }
        Assert.Equal(1, collected);
        Assert.False(main.collectBar.activeSelf);

        // StopCollect right after starting means that 20 later steps must not run the callback, so
        // collected stays at 1.
        main.SetCollectBar(0.1f, () => collected++);
        main.StopCollect();
        for (int i = 0; i < 20; i++)
        {
            Engine.Step();
        }
        Assert.Equal(1, collected);
        main.gameObject.SetActive(false);
    }

    [Fact]
    public void ChatMessagesAreKeptPerChannelAndShownOnTheCurrentOne()
    {
        chattingroomPanel chat = GUIManager.chattingroomPanel;
        // Channel 1 is chosen before any message arrives. Each message's tp picks its channel, so
        // the tp 6 message is stored while msgLabel keeps the channel 1 text until
        // setClickRadio(6) switches to it.
        chat.setClickRadio(1);
        s2c_chat_msg world = new s2c_chat_msg();
        world.tp = 1u;
        world.msg = "hello";
        s2c_chat_msg sys = new s2c_chat_msg();
        sys.tp = 6u;
        sys.msg = "server restarts";

        chat.ShowChatMessage(world);
        chat.ShowChatMessage(sys);

        Assert.Equal("hello", chat.msgLabel.text);
        chat.setClickRadio(6);
        Assert.Equal("server restarts", chat.msgLabel.text);
    }

    [Fact]
    public void ShopLinkOpensTheShopOnItsTab()
    {
        TestWorld.Database();
        // The link ends in the tab number, so "openui_shop_3" must open PadShop with currentToggle
        // 3. The database is loaded first, and the shop is closed again at the end.
        UrlTrigger.Linkfun("openui_shop_3");

        Assert.True(GUIManager.PadShop.IsShow());
        Assert.Equal(3, GUIManager.PadShop.currentToggle);
        GUIManager.PadShop.ShowPad(false);
    }
}
