/*
 * Keeps a static handle to the cloak skill slot. Awake registers the latest instance, and
 * OnDestroy clears it only while it is still the registered one. A click resets IsReadyToset and
 * passes "showUI" with PIFENG_TYPE and PIFENG_POS to PlayerManager's shortcut handler.
 */
using UnityEngine;

//披风技能位的提示：可以设置披风技能时，点击技能位打开披风技能选择面板
public class skillPiFengStr : MonoBehaviour
{
    //披风技能的类型与技能位
    public const uint PIFENG_TYPE = 4;
    public const int PIFENG_POS = 4;

    public static skillPiFengStr _instance;

    public static skillPiFengStr Instance
    {
        get { return _instance; }
    }

    public bool IsReadyToset;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        // Without this check, an older instance destroyed later would wipe out a newer one.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void OnClickPanel()
    {
        IsReadyToset = false;
        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance._shortcutBtnEventBack("showUI", PIFENG_TYPE, PIFENG_POS);
        }
    }
}
