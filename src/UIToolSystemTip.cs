/*
 * A two-button confirmation popup: Show with a title fills the labels and stores one sure and one
 * cancel callback, and either button click hides the popup, asks UIToolTipManager to hide
 * tooltips, then runs the matching callback.
 */
using System;
using UnityEngine;

public class UIToolSystemTip : MonoBehaviour
{
    public UILabel labTitle,SureBtnLab,CanelBtnLab;
    private event Action ActionOnSure;
    private event Action ActionOnCancel;
 
    /// <summary>
    /// Only toggles visibility; labels and stored callbacks keep their previous values.
    /// </summary>
    public void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
    }

    public void Show(string title, Action sure, Action cancel, string surelabel="确定", string cancellabel="取消")
    {
        this.gameObject.SetActive(true);
        labTitle.text = title;
        SureBtnLab.text = surelabel;
        CanelBtnLab.text = cancellabel;
        // Clearing before adding makes a repeat Show replace earlier callbacks instead of stacking
        // them.
        ActionOnSure = default(Action);
        if (sure != null)
        {
            ActionOnSure += sure;
        }
        ActionOnCancel = default(Action);
        if (cancel != null)
        {
            ActionOnCancel += cancel;
        }
    }

    public void OnClickSure()
    {
        this.gameObject.SetActive(false);
        UIToolTipManager.Instance.SetToolTipsHide();
        // With no callback set, the click still closes the popup but plays no sound.
        if (ActionOnSure != null)
        {
            ActionOnSure();
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1",
            "jm_ty_1", false, true);
        }
    }

    public void OnClickCancel()
    {
        this.gameObject.SetActive(false);
        UIToolTipManager.Instance.SetToolTipsHide();
        if (ActionOnCancel != null)
        {
            ActionOnCancel();
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1",
            "jm_ty_1", false, true);
        }
    }
}
