using UnityEngine;

/// <summary>
/// 技能面板: 1 技能 2 技能栏设置 3 天赋
/// </summary>
public class SkillPanel : PadBase
{
    public GameObject[] Pages;
    public UILabel titleLabel;

    public int curPage = 1;

    public void OpenShowPad(bool isShow, int page)
    {
        ShowPad(isShow);
        if (isShow)
        {
            curPage = page;
            if (Pages != null)
            {
                for (int i = 0; i < Pages.Length; i++)
                {
                    if (Pages[i] != null)
                    {
                        Pages[i].SetActive(i + 1 == page);
                    }
                }
            }
            titleLabel.text = SystemManager.database.GetLanguagePark("skillpanel", "page" + page);
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
