/*
 * Holds inspector references for a player's head icon, level and name labels, and a yes toggle.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class ToolInviteTip : MonoBehaviour
{
    public UISprite HeadIcon;
    public UILabel PlayerLvl;
    public UILabel PlayerName;
    public UIToggle YesBtn;

    public void SetValue()
    {
    }
}
