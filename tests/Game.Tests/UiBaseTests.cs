using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class UiBaseTests
{
    private static UIToolTipManager TipManager()
    {
        if (UIToolTipManager.Instance == null)
        {
            GameObject go = new GameObject("UIToolTipManager");
            go.AddComponent<UIToolTipManager>();
            Engine.Step();
        }
        return UIToolTipManager.Instance;
    }

    [Fact]
    public void PanelFromGuiManagerOpensAndClosesThroughPadBase()
    {
        GetItmSuccess pad = GUIManager.GetItmSuccessPanel;
        PadBase.activePadBaseList.Clear();

        pad.ShowPad(true);
        Assert.True(pad.IsShow());
        Assert.Contains(pad, PadBase.activePadBaseList);

        pad.OnclickClose();
        Assert.False(pad.IsShow());
        Assert.Empty(PadBase.activePadBaseList);
        Assert.Empty(PadBase.activePadBaseListClone);
    }

    [Fact]
    public void PadClosedWithNeedCallBackOpensAgainWhenTheNextPadCloses()
    {
        PadBase first = new GameObject("first").AddComponent<PadBase>();
        PadBase second = new GameObject("second").AddComponent<PadBase>();
        first.ShowPad(true);

        PadBase.needCallBack = true;
        second.ShowPad(true);
        Assert.False(first.IsShow());
        Assert.Same(first, PadBase.cachePb);

        second.ShowPad(false);
        Assert.True(first.IsShow());
        Assert.Null(PadBase.cachePb);
        first.ShowPad(false);
    }

    [Fact]
    public void ClickOnButtonReachesTheTipsSureHandler()
    {
        UIToolTipManager mgr = TipManager();
        UIToolSystemTip tip = mgr.ToolSystemTip;
        GameObject btn = new GameObject("SureBtn");
        UIButton button = btn.AddComponent<UIButton>();
        EventDelegate.Add(button.onClick, new EventDelegate(tip, "OnClickSure"));
        bool sure = false;
        mgr.ShowSystemTip("leave the clan?", () => sure = true, null);

        btn.SendMessage("OnClick");

        Assert.True(sure);
        Assert.False(tip.gameObject.activeSelf);
    }

    [Fact]
    public void TipShownThroughManagerEndsUpOnItsLabel()
    {
        UIToolTipManager mgr = TipManager();
        mgr.ShowSystemTip("the bag is full", null, null, "ok", "no");

        Assert.True(mgr.ToolSystemTip.gameObject.activeSelf);
        Assert.Equal("the bag is full", mgr.ToolSystemTip.labTitle.text);
        Assert.Equal("ok", mgr.ToolSystemTip.SureBtnLab.text);
    }

    [Fact]
    public void ToggleOfAGroupTurnsTheOthersOffAndTellsTheGame()
    {
        ToDivorce divorce = new GameObject("divorce").AddComponent<ToDivorce>();
        UIToggle a = new GameObject("agreement").AddComponent<UIToggle>();
        UIToggle b = new GameObject("force").AddComponent<UIToggle>();
        a.group = b.group = 302;
        a.startsActive = true;
        EventDelegate.Add(b.onChange, new EventDelegate(divorce, "ToggleValueChange"));
        Engine.Step();
        Assert.True(a.value);

        b.gameObject.SendMessage("OnClick");

        Assert.True(b.value);
        Assert.False(a.value);
        FieldInfo cur = typeof(ToDivorce).GetField("curToggle", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal("force", cur.GetValue(divorce));
    }
}
