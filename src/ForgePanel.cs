/*
 * Pad with numbered pages. ShowPad activates only the page whose 1-based index equals page, stores
 * page in curPage, and sets the title from the forge language entry "page" plus that number.
 */
using UnityEngine;

/// <summary>
/// 锻造面板: 1 强化 2 镶嵌 3 洗练
/// </summary>
public class ForgePanel : PadBase
{
    public GameObject[] Pages;
    public UILabel titleLabel;

    public int curPage = 1;

    public override void ShowPad(bool isShow, int page)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            curPage = page;
            if (Pages != null)
            {
                for (int i = 0; i < Pages.Length; i++)
                {
                    if (Pages[i] != null)
                    {
                        // Page 2 shows Pages[1]; a page outside 1..Length leaves every page
                        // hidden.
                        Pages[i].SetActive(i + 1 == page);
                    }
                }
            }
            titleLabel.text = SystemManager.database.GetLanguagePark("forge", "page" + page);
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
