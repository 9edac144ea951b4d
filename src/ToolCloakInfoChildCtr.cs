/*
 * Shows one section of a list: an empty education list hides it, otherwise its grid is rebuilt
 * with one item per entry, showing the entry's icon and a level caption, then laid out again.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
public class ToolCloakInfoChildCtr : MonoBehaviour {

    public UIGrid itemGrid;

    public void InitItems(List<education> eduList)
    {
        if (eduList.Count <= 0)
        {
            base.gameObject.SetActive(false);
        }
        else
        {
            base.gameObject.SetActive(true);
            // Old children are destroyed first so repeated calls don't stack items; the created
            // array must hold at least eduList.Count items.
            NGUITools.DestroyChildren(this.itemGrid.transform);
            GuiBagItem[] guiBagItemArray = GuiBagItemTools.instance.CreateGuiBagItems(this.itemGrid.transform, eduList.Count, 80f);
            for (int i = 0; i < eduList.Count; i++)
            {
                guiBagItemArray[i].SetValue((int) LoadConfigManager.clientGeneralConfig.GetEduIconImg(eduList[i].id));
                guiBagItemArray[i].SetOrderMessage(this.GetStrByLine(eduList[i].line));
            }
            this.itemGrid.Reposition();
        }
    }
    /// <summary>
    /// Values 1 to 5 pick the texts tool1 to tool5, any other value falls back to tool1, and tool6
    /// is always appended; a value of 3 gives the tool3 text followed by the tool6 text.
    /// </summary>
    private string GetStrByLine(uint lvl)
    {
        string languagePark = SystemManager.database.GetLanguagePark("newpanel", "tool1");
        switch (lvl)
        {
            case 1:
                languagePark = SystemManager.database.GetLanguagePark("newpanel", "tool1");
                break;

            case 2:
                languagePark = SystemManager.database.GetLanguagePark("newpanel", "tool2");
                break;

            case 3:
                languagePark = SystemManager.database.GetLanguagePark("newpanel", "tool3");
                break;

            case 4:
                languagePark = SystemManager.database.GetLanguagePark("newpanel", "tool4");
                break;

            case 5:
                languagePark = SystemManager.database.GetLanguagePark("newpanel", "tool5");
                break;
        }
        return (languagePark + SystemManager.database.GetLanguagePark("newpanel", "tool6"));
    }
}
