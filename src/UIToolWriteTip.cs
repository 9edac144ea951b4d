/*
 * Text input prompt. Show sets the title, the button caption and the callback. OnClickSure hides
 * the panel and passes the input, after LuaHelper.ReplaceShieldWorld, to the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 输入框提示: 输入文字后确定回调
/// </summary>
public class UIToolWriteTip : MonoBehaviour
{
    public UILabel title;
    public UILabel btnTitle;
    public UIInput input;

    private Action<string> _act;

    public void Show(string titleStr, string titleBtn, string msg, Action<string> act, bool isFirst)
    {
        _act = act;
        title.text = titleStr;
        btnTitle.text = titleBtn;
        // The preset text replaces the input only on first use or when the input is empty, so a
        // later Show keeps what was typed.
        if (isFirst || string.IsNullOrEmpty(input.value))
        {
            input.value = msg;
        }
        gameObject.SetActive(true);
    }

    public void OnClickSure()
    {
        gameObject.SetActive(false);
        if (_act != null)
        {
            _act(LuaHelper.ReplaceShieldWorld(input.value));
        }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
