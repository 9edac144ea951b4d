/*
 * Shows the player's currency balances in a header and sends its add-currency buttons to the
 * matching panels. ShowTitle keeps a count of show requests, so the object stays active while at
 * least one caller still wants it shown. UpdateMoney refreshes the labels each time the object is
 * enabled. The three click handlers share one ClickTime, so a second click on any of them within
 * one second shows a tip instead. Each handler resets the same PadBase fields before it opens its
 * window.
 */
using UnityEngine;

public class TitleShow : MonoBehaviour {
    public UILabel YbLabel;
    public UILabel BndYbLabel;
    public UILabel GoldLabel;
    public UITexture uibg;

    int ShowCount;
    float ClickTime;

    public void ShowTitle(bool isShow)
    {
        if (isShow)
        {
            ShowCount++;
        }
        else
        {
            ShowCount--;
        }
        // Clamping stops extra hide calls from building up a debt: at 0, a hide gives -1, which is
        // reset to 0, so one later show makes the header visible.
        ShowCount=ShowCount>=0?ShowCount:0;
        gameObject.SetActive(ShowCount>0);
    }

	void Awake () {
	}

    void OnEnable()
    {
        UpdateMoney();
    }

    public void UpdateMoney()
    {
        // Labels are only written while the object is active; OnEnable calls this method again so
        // they are current when it is shown.
        if (gameObject.activeSelf)
        {
            YbLabel.text = PlayerManager.characterInfo.yb + "";
            BndYbLabel.text = PlayerManager.characterInfo.bndyb + "";
            // Amounts of 10000 or more are shown as gold divided by 10000, followed by a localized
            // unit text.
            if (PlayerManager.characterInfo.gold >= 10000)
            {
                GoldLabel.text = PlayerManager.characterInfo.gold / 10000 + SystemManager.database.GetLanguagePark("newpanel","bagpad45");
            }
            else
            {
                GoldLabel.text = PlayerManager.characterInfo.gold + "";
            }
        }
    }

    public void OnCLickAddGold()
    {
        // The level check runs before the one-second check, so a click refused for low level does
        // not reset ClickTime.
        if (PlayerManager.characterInfo.level < 51u)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad40"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        // realtimeSinceStartup ignores Time.timeScale, so the one-second limit still holds while
        // the game is paused or slowed.
        if((Time.realtimeSinceStartup-ClickTime)<1f)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad44"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        // The click time is stored only after all checks pass, so refused clicks do not extend the
        // wait.
        ClickTime=Time.realtimeSinceStartup;
        PadBase.needCallBack = true;
        PadBase.cachePb = null;
        PadBase.callback = null;

        GUIManager.OpenWindow(open_window_type.PlayerShopPanel,true);
    }

    public void OnCLickAddYB()
    {
        if((Time.realtimeSinceStartup-ClickTime)<1f)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad44"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        ClickTime=Time.realtimeSinceStartup;
        PadBase.needCallBack = true;
        PadBase.cachePb = null;
        PadBase.callback = null;

        // The shop's toggle is set before the window opens.
        GUIManager.PadShop.SetCurrentToggle(2);
        GUIManager.OpenWindow(open_window_type.ShopPanel, true);
    }

    public void OnCLickAddBndYB()
    {
        OpenSystemPageData _data = SystemManager.database.getOpenSystemPageDataById(6, 1);
        // The required level comes from the page data returned for (6, 1).
        if (PlayerManager.characterInfo.level < _data.OpenLevel)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad43"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        if((Time.realtimeSinceStartup-ClickTime)<1f)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel", "bagpad44"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        ClickTime=Time.realtimeSinceStartup;
        PadBase.needCallBack = true;
        PadBase.cachePb = null;
        PadBase.callback = null;

        GUIManager.NewServerActive.SetCurrentType(2,6,0);
        GUIManager.NewServerActive.ShowPad(true);

    }

    /// <summary>
    /// 未开放
    /// </summary>
    public void NotOpen()
    {
    }
}
