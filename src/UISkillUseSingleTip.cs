/*
 * Shows one skill tip, setting its text before the object turns on.
 */
using UnityEngine;

/// <summary>
/// 单个技能的使用提示
/// </summary>
public class UISkillUseSingleTip : MonoBehaviour
{
    public UILabel tipLabel;

    public void Show(string tip)
    {
        tipLabel.text = tip;
        gameObject.SetActive(true);
    }
}
