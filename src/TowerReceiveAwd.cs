/*
 * Shows tower sweep rewards in three item slots created on Awake. Close requests the sweep rewards
 * from the copy map when the last Setdesc call asked for it, then hides the window.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
public class TowerReceiveAwd : MonoBehaviour
{
    public Transform ItemList;
    public UILabel Desc;

    private GuiBagItem[] bagitems;
    private bool isNeedSend;

    public void Awake()
    {
        // Three slots spaced 85 apart; SetItem expects at most three items.
        this.bagitems = GuiBagItemTools.instance.CreateGuiBagItems(this.ItemList, 3, 85f);
    }


    public void SetItem(List<msg_itm> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            this.bagitems[i].SetValue((int)items[i].id);
            this.bagitems[i].SetItemNum((int)items[i].cnt, 0);
        }
    }

    public void Setdesc(string txt, bool Send = true)
    {
        // Send defaults to true, so a plain Setdesc call makes Close request the rewards.
        this.isNeedSend = Send;
        if (this.Desc != null)
        {
            this.Desc.text = txt;
        }
    }

    public void Close()
    {
        if (this.isNeedSend)
        {
            GUIManager.pad_CopyMap.getTowerSweepAwd();
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        base.gameObject.SetActive(false);
    }
}
