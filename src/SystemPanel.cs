/*
 * Settings pad that restores the saved graphics level and on-screen player count from SystemData
 * when shown, and writes changes back through SystemData and GameManager. The slider spans 0 to 50
 * players, so its value is the count divided by 50.
 */
using UnityEngine;

/// <summary>
/// 系统设置: 画质档位, 同屏人数, 好友红点
/// </summary>
public class SystemPanel : PadBase
{
    public UIToggle[] SettingLevelToggles;
    public UISlider showPlayerNum;
    public UILabel showPlayerLabel;
    public GameObject buddyRedPoint;

    public int settingLevel = 0;

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            UpdateSettingLevelToggle();
            string num = GameDataManager.systemData.get_cache_data("ShowPlayerNum");
            int maxNum;
            if (int.TryParse(num, out maxNum))
            {
                // The default "10" puts the slider at 0.2. A value that does not parse leaves the
                // slider and label unchanged.
                showPlayerNum.value = maxNum * 1.0f / 50.0f;
                showPlayerLabel.text = maxNum.ToString();
            }
            setBuddyRedPoint();
        }
    }

    /// <summary>
    /// 按保存的画质档位选中页签
    /// </summary>
    public void UpdateSettingLevelToggle()
    {
        int level;
        if (int.TryParse(GameDataManager.systemData.get_cache_data("ShowLevel"), out level))
        {
            // If the cached value is not a number, the previous settingLevel is kept.
            settingLevel = level;
        }
        if (SettingLevelToggles != null)
        {
            for (int i = 0; i < SettingLevelToggles.Length; i++)
            {
                if (SettingLevelToggles[i] != null)
                {
                    // Toggle index equals level, so only the toggle at index settingLevel ends up
                    // checked.
                    SettingLevelToggles[i].value = i == settingLevel;
                }
            }
        }
    }

    public void setBuddyRedPoint()
    {
        buddyRedPoint.SetActive(GUIManager.FriendPanel.IsNeedShowRed());
    }

    /// <summary>
    /// 拖动同屏人数
    /// </summary>
    public void OnPlayerNumChange()
    {
        // The count is truncated, so 0.37 gives 18. It is saved first, then passed to GameManager.
        int maxNum = (int)(showPlayerNum.value * 50);
        showPlayerLabel.text = maxNum.ToString();
        GameDataManager.systemData.set_cache_data("ShowPlayerNum", maxNum.ToString());
        GameManager.Instance.OnMaxSettingShowChange(maxNum);
    }

    /// <summary>
    /// 选中一个画质档位
    /// </summary>
    public void OnToggleSettingLevel()
    {
        // The callback also fires when a toggle turns off; only the toggle turning on is handled.
        if (!UIToggle.current.value)
        {
            return;
        }
        int level = System.Array.IndexOf(SettingLevelToggles, UIToggle.current);
        if (level >= 0 && level != settingLevel)
        {
            // Toggles outside the array and re-selecting the current level are ignored. The
            // current slider count is passed along.
            GameManager.Instance.setSettingLevel(level, (int)(showPlayerNum.value * 50));
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
