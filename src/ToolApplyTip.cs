/*
 * Holds inspector references for a player's head icon, camp, level and name labels, and the yes
 * and no button objects.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class ToolApplyTip : MonoBehaviour
{
    public UISprite HeadIcon;
    public UILabel PlayerCamp;
    public UILabel PlayerLvl;
    public UILabel PlayerName;

    public GameObject NoBtn;
    public GameObject YesBtn;

    public void SetValue()
    {
    }

    public void OnYesClick()
    {
    }

    public void OnNoClick()
    {
    }
}
