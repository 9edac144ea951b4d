/*
 * Info panel. The two-string Show fills the title and text and opens the panel, while Show(bool)
 * and OnClickClose only toggle it and leave the labels alone.
 */
using UnityEngine;

/// <summary>
/// 信息提示: 标题和说明
/// </summary>
public class UIToolInfoTip : MonoBehaviour
{
    public UILabel title;
    public UILabel info;

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void Show(string titleStr, string infoStr)
    {
        title.text = titleStr;
        info.text = infoStr;
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        Show(false);
    }
}
