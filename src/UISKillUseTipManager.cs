/*
 * Keeps the list of per-skill tips so they can all be hidden at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能使用提示: 管理各技能按钮上的单个提示
/// </summary>
public class UISKillUseTipManager : MonoBehaviour
{
    public List<UISkillUseSingleTip> tips = new List<UISkillUseSingleTip>();

    public void HideAll()
    {
        for (int i = 0; i < tips.Count; i++)
        {
            // This only hides the tips; each tip's text stays until its next Show.
            tips[i].gameObject.SetActive(false);
        }
    }
}
