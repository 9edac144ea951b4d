/*
 * Help panel. show sets the text only when opening, so a close leaves the old text in the label.
 */
using UnityEngine;

/// <summary>
/// 帮助说明
/// </summary>
public class UIToolHelpTip : MonoBehaviour
{
    public UILabel content;

    public void show(string str, bool isShow)
    {
        if (isShow)
        {
            content.text = str;
        }
        gameObject.SetActive(isShow);
    }

    public void OnClickClose()
    {
        show(null, false);
    }
}
