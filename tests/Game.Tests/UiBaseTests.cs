using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class UiBaseTests
{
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
    public void TipShownThroughManagerEndsUpOnItsLabel()
    {
        UIToolTipManager mgr = new GameObject("UIToolTipManager").AddComponent<UIToolTipManager>();
        // the tips the manager's prefab holds
        GUIManager.FillToolTips(mgr);
        // what the tip's prefab holds: its title and button labels
        UIToolSystemTip tip = mgr.ToolSystemTip;
        tip.labTitle = new GameObject("labTitle").AddComponent<UILabel>();
        tip.SureBtnLab = new GameObject("SureBtnLab").AddComponent<UILabel>();
        tip.CanelBtnLab = new GameObject("CanelBtnLab").AddComponent<UILabel>();
        Engine.Step();
        Assert.Same(mgr, UIToolTipManager.Instance);

        UIToolTipManager.Instance.ShowSystemTip("the bag is full", null, null, "ok", "no");

        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("the bag is full", tip.labTitle.text);
        Assert.Equal("ok", tip.SureBtnLab.text);
    }
}
