/*
 * Shows a text with two buttons. Show stores both callbacks, points the buttons at OnClickSure and
 * OnClickCancel, and opens the panel. Each click hides the panel before it runs its callback, if
 * there is one.
 */
using System;
using UnityEngine;

/// <summary>
/// 死亡提示: 原地复活 / 回城复活
/// </summary>
public class UIToolDeathTip : MonoBehaviour
{
    public UILabel desc;
    public GameObject btnSure;
    public GameObject btnCancel;

    private Action _sure;
    private Action _cancel;

    public void Show(string text, Action sure, Action cancel)
    {
        _sure = sure;
        _cancel = cancel;
        desc.text = text;
        // Assigning onClick replaces any earlier handler, so calling Show again does not stack
        // handlers on the buttons.
        UIEventListener.Get(btnSure).onClick = (GameObject go) => { OnClickSure(); };
        UIEventListener.Get(btnCancel).onClick = (GameObject go) => { OnClickCancel(); };
        gameObject.SetActive(true);
    }

    public void OnClickSure()
    {
        gameObject.SetActive(false);
        if (_sure != null)
        {
            _sure();
        }
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
        if (_cancel != null)
        {
            _cancel();
        }
    }
}
