/*
 * Panel for buying PvP challenge counts. Opening it reloads its text from the language table, and
 * closing only hides it.
 */
using UnityEngine;

/// <summary>
/// 购买竞技挑战次数
/// </summary>
public class UIToolPvpBuyCountTip : MonoBehaviour
{
    public UILabel cntLabel;

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow)
        {
            cntLabel.text = SystemManager.database.GetLanguagePark("newpanel", "pvpbuycnt");
        }
    }

    public void OnClickClose()
    {
        Show(false);
    }
}
