/*
 * Shows a text tip. While GUIManager.PadPlayCraps is active in the hierarchy, it also hides that
 * panel's ShaiziTrs and RoleTrs objects, and CloseTip restores them.
 */
using UnityEngine;

[XLua.Hotfix]
public class RichManTip : MonoBehaviour
{
    public UILabel Desc;

    public void ShowRichManTip(string data)
    {
        Desc.text = data;
        gameObject.SetActive(true);
        if (GUIManager.PadPlayCraps.gameObject.activeInHierarchy)
        {
            GUIManager.PadPlayCraps.ShaiziTrs.SetActive(false);
            GUIManager.PadPlayCraps.RoleTrs.gameObject.SetActive(false);
        }
    }

    public void CloseTip()
    {
        gameObject.SetActive(false);
        // This is checked again at close, so if the panel went inactive in the meantime, its two
        // children stay hidden.
        if (GUIManager.PadPlayCraps.gameObject.activeInHierarchy)
        {
            GUIManager.PadPlayCraps.ShaiziTrs.SetActive(true);
            GUIManager.PadPlayCraps.RoleTrs.gameObject.SetActive(true);
        }
    }
}
