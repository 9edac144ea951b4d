/*
 * Tutorial tip pad that shows the language text keyed by the player's level, only on a first entry
 * and only where such text exists.
 */
using UnityEngine;

/// <summary>
/// 新手引导: 第一次进城时按等级显示引导提示
/// </summary>
public class TutorialPad : PadBase
{
    public UILabel tipLabel;

    public int curStep = 0;

    public TutorialPad()
    {
        //常驻界面, 打开时不关闭其他面板
        isOne = false;
    }

    public void CheckTutorial(bool isFirst)
    {
        if (PlayerManager.characterInfo == null)
        {
            return;
        }
        // Level 5, for example, looks up "tutorial_5" in the tutorial section. A missing entry
        // leaves the pad untouched.
        string key = "tutorial_" + PlayerManager.characterInfo.level;
        string text = SystemManager.database.GetLanguagePark("tutorial", key);
        if (isFirst && !string.IsNullOrEmpty(text))
        {
            tipLabel.text = text;
            curStep = (int)PlayerManager.characterInfo.level;
            ShowPad(true);
        }
    }

    public void OnClickNext()
    {
        ShowPad(false);
    }
}
