/*
 * These tests check PadBase's shared static state. Opening a pad adds it to activePadBaseList and
 * closing it removes it from that list and from its clone. With needCallBack set, the pad hidden
 * by another is held in cachePb and shown again when that other pad closes. The "engine"
 * collection keeps these tests from running in parallel over that state.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class UiBaseTests
{
    [Fact]
    public void PanelFromGuiManagerOpensAndClosesThroughPadBase()
    {
        GetItmSuccess pad = GUIManager.GetItmSuccessPanel;
        // The list is static, so it is emptied first; pads left from earlier tests would make
        // Assert.Empty fail.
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
}
