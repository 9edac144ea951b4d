/*
 * Bag link tip. show records the index, then either hides the panel (isshow false or no info) or
 * fills the current and next level labels and opens it.
 */
using UnityEngine;

/// <summary>
/// 背包链接提示: 当前等级属性和下一级属性, 未开放时显示开放等级
/// </summary>
public class UIToolLinkBag : MonoBehaviour
{
    public UILabel title;
    public UILabel curLevel;
    public UILabel curAtt;
    public UILabel nextLevel;
    public UILabel nextAtt;
    public UILabel notOpen;

    public int curIndex = -1;

    public void show(int index, string titleStr, BagLinkInfo info, bool isshow, int needlevel, string notopen)
    {
        // Set even when the panel ends up hidden.
        curIndex = index;
        if (!isshow || info == null)
        {
            gameObject.SetActive(false);
            return;
        }
        title.text = titleStr;
        curLevel.text = info.curlevel;
        curAtt.text = info.curAtt;
        nextLevel.text = info.nextlevel;
        nextAtt.text = info.nextAtt;
        // With no character info the link counts as open; e.g. level 30 with needlevel 40 shows
        // the notopen text.
        bool isOpen = PlayerManager.characterInfo == null || PlayerManager.characterInfo.level >= needlevel;
        notOpen.text = isOpen ? string.Empty : notopen;
        notOpen.gameObject.SetActive(!isOpen);
        gameObject.SetActive(true);
    }
}
