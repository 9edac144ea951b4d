/*
 * Lets the player choose how many of a bag item to use, between 1 and the stack count, then sends
 * the use request.
 */
using UnityEngine;

/// <summary>
/// 批量使用物品: 选择数量后使用
/// </summary>
public class UIToolBatchUseTip : MonoBehaviour
{
    public UILabel itemName;
    public UILabel cntLabel;

    public BagItem curItem;
    public uint useCnt = 1;

    public void Show(BagItem bi, bool isShow)
    {
        if (!isShow || bi == null)
        {
            curItem = null;
            gameObject.SetActive(false);
            return;
        }
        curItem = bi;
        // The count starts at the whole stack. With 5 in the stack, Add does nothing until Sub
        // lowers the count to 4.
        useCnt = bi.info.cnt;
        itemName.text = SystemManager.database.GetLanguagePark("itemname", bi.info.tpid.ToString());
        cntLabel.text = useCnt.ToString();
        gameObject.SetActive(true);
    }

    public void OnClickAdd()
    {
        // The count is capped at the stack count read at the time of the click.
        if (curItem != null && useCnt < curItem.info.cnt)
        {
            useCnt++;
            cntLabel.text = useCnt.ToString();
        }
    }

    public void OnClickSub()
    {
        if (useCnt > 1)
        {
            useCnt--;
            cntLabel.text = useCnt.ToString();
        }
    }

    public void OnClickUse()
    {
        if (curItem != null)
        {
            GameDataManager.itemData.UseItem((int)curItem.info.tpid, (int)useCnt);
        }
        // Hiding also clears curItem, so a second click sends nothing.
        Show(null, false);
    }
}
