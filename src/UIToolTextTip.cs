/*
 * Text tip. show fills the title and body and toggles the bag-link background only when opening.
 * Closing passes empty strings, which are ignored because isShow is false.
 */
using UnityEngine;

/// <summary>
/// 文字说明提示, isbaglink 时显示背包链接的样式
/// </summary>
public class UIToolTextTip : MonoBehaviour
{
    public UILabel title;
    public UILabel txt;
    public GameObject bagLinkBg;

    public void show(string titleStr, string txtStr, bool isShow, bool isbaglink)
    {
        if (isShow)
        {
            title.text = titleStr;
            txt.text = txtStr;
            bagLinkBg.SetActive(isbaglink);
        }
        gameObject.SetActive(isShow);
    }

    public void OnClickClose()
    {
        show(string.Empty, string.Empty, false, false);
    }
}
