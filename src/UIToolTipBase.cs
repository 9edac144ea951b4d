/*
 * Tip for a bag item. Show keeps the item only while shown and hides the panel for a null item,
 * then fills the optional cell, the coloured name and the description from the language table.
 * isEquipmentUp is a static check that is true only when the template passes each test and the bag
 * comparison reports a better equip.
 */
using Cross;
using UnityEngine;

// the tip of one bag item (UIToolTipManager.ToolTipItem / ToolTipEquip): its cell, name and description
public class UIToolTipBase : MonoBehaviour
{
    public GuiBagItem uiItem;

    public UILabel uiName;

    public UILabel uiDesc;

    public BagItem curItem;

    public virtual void Show(BagItem bi, bool isShow)
    {
        // Cleared on hide even when bi is non-null.
        curItem = isShow ? bi : null;
        gameObject.SetActive(isShow && bi != null);
        if (!isShow || bi == null)
        {
            return;
        }
        uint tpid = bi.info.tpid;
        // Quality stays 0 when the template has no conf.qual, and GetItemColorbyQual then gives
        // white.
        int qual = 0;
        if (bi.baseItemTemp != null && bi.baseItemTemp.ContainsKey("conf") && bi.baseItemTemp["conf"].ContainsKey("qual"))
        {
            qual = bi.baseItemTemp["conf"]["qual"]._int;
        }
        if (uiItem != null)
        {
            uiItem.SetValue(bi);
        }
        if (uiName != null)
        {
            uiName.text = UIUtility.GetItemColorbyQual(qual) + SystemManager.database.GetLanguagePark("itemname", tpid.ToString());
        }
        if (uiDesc != null)
        {
            // The key is the template id with a desc_ prefix; e.g. tpid 1001 reads desc_1001 from
            // the itemname group.
            uiDesc.text = SystemManager.database.GetLanguagePark("itemname", "desc_" + tpid.ToString());
        }
    }

    // an equipment that is better than the one the player wears on its place
    public static bool isEquipmentUp(BagItem bi)
    {
        if (bi == null || bi.baseItemTemp == null)
        {
            return false;
        }
        Variant temp = bi.baseItemTemp;
        // Only a template with tp 3 and a conf entry goes on; any other returns false.
        if (!temp.ContainsKey("tp") || temp["tp"]._int != 3 || !temp.ContainsKey("conf"))
        {
            return false;
        }
        // When an attchk condition exists, it must pass for the current character before any
        // comparison.
        if (temp["conf"].ContainsKey("attchk") && !checks.is_attchk_bagPad(temp["conf"]["attchk"], PlayerManager.characterInfo, null, false))
        {
            return false;
        }
        // Only a result of exactly 1 from the bag comparison counts as better.
        return PlayerManager.bagPacks.is_better_equip_BagPad(bi.info, PlayerManager.characterInfo, temp["conf"]) == 1;
    }
}
