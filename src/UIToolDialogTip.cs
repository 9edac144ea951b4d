/*
 * A confirm dialog. The full Show sets the title, both button captions, whether the cancel button
 * appears and the two callbacks, then opens it. A click closes the dialog and the shared
 * background of UIToolTipManager, then runs the callback it read before closing.
 */
using System;
using UnityEngine;

/// <summary>
/// 确认对话框: 标题, 确定/取消按钮各自回调
/// </summary>
public class UIToolDialogTip : MonoBehaviour
{
    public UILabel title;
    public GameObject btnSure;
    public GameObject btnCancel;
    public UILabel sureLabel;
    public UILabel cancelLabel;

    private Action _sure;
    private Action _cancel;

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        // Hiding drops both callbacks, so a later click cannot run a stale one.
        if (!isShow)
        {
            _sure = null;
            _cancel = null;
        }
    }

    public void Show(string text, Action sure, Action cancel, bool isCancle, string surStr, string cacelStr)
    {
        _sure = sure;
        _cancel = cancel;
        title.text = text;
        sureLabel.text = surStr;
        cancelLabel.text = cacelStr;
        btnCancel.SetActive(isCancle);
        UIEventListener.Get(btnSure).onClick = (GameObject go) => { OnClickSure(); };
        UIEventListener.Get(btnCancel).onClick = (GameObject go) => { OnClickCancel(); };
        gameObject.SetActive(true);
    }

    public void OnClickSure()
    {
        // Read before _close, because _close calls Show(false), which sets both fields to null.
        Action act = _sure;
        _close();
        if (act != null)
        {
            act();
        }
    }

    public void OnClickCancel()
    {
        Action act = _cancel;
        _close();
        if (act != null)
        {
            act();
        }
    }

    private void _close()
    {
        Show(false);
        if (UIToolTipManager.Instance != null)
        {
            UIToolTipManager.Instance.bg.SetActive(false);
        }
    }
}
