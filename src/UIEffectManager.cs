/*
 * Shows the level-up effect and hides it again after levelUpTime seconds.
 */
using UnityEngine;

/// <summary>
/// 界面特效: 升级
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    public GameObject levelUpEff;
    public float levelUpTime = 2f;

    private float _hideTime;

    public void ShowLevelUp()
    {
        gameObject.SetActive(true);
        levelUpEff.SetActive(true);
        // Unscaled time is used, so pausing or slowing the game does not delay hiding. Calling
        // again restarts the timer. The host object stays active afterwards.
        _hideTime = Time.unscaledTime + levelUpTime;
    }

    private void Update()
    {
        if (levelUpEff.activeSelf && Time.unscaledTime >= _hideTime)
        {
            levelUpEff.SetActive(false);
        }
    }
}
