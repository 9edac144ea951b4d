/*
 * Fills one rank-reward row from a Cross.Variant: a label for the rank range and item slots with
 * their counts. SetValue stores the data and calls Updata, which runs SetLv and then SetItem.
 */
using UnityEngine;
using Mogo.Util;

public class TemplateReward : MonoBehaviour
{
    #region Prefab引用
    public UILabel lableLv;
    public GuiBagItem[] prop;
    #endregion

    #region Fields
    Cross.Variant rnk_awd;
    #endregion

    /// <summary>
    /// 设置UI内容
    /// </summary>
    public void SetValue(Cross.Variant data)
    {
        if (data == null) { return; }
        rnk_awd = data;

        Updata();
    }

    public void Updata()
    {
        SetLv();
        SetItem();
    }
    #region 具体方法

    /// <summary>
    /// 设置等级列别
    /// </summary>
    public void SetLv()
    {
        // minrank and maxrank are 0-based; min 0 and max 0 use the single-rank text with "1",
        // while min 3 and max 9 use the range text with "4" and "10".
        int minTag = (int)rnk_awd["minrank"] + 1;
        int maxTag = (int)rnk_awd["maxrank"] + 1;
        if(minTag == maxTag)
        {
            lableLv.text = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "rankdesc"), new string[] { minTag.ToString () });
        }
        else
        {
            lableLv.text = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "rankdesc1"), new string[] { minTag.ToString(), maxTag.ToString () });
        }
    }
    /// <summary>
    /// 道具
    /// </summary>
    public void SetItem()
    {
        // Slot i shows item i, so prop must have at least as many slots as there are items. When
        // the item config has "modatt", the count is multiplied by "nobpt" or, failing that, by
        // the first "exp" entry's "expmin"; otherwise no count is set here.
        for (int i = 0; i < rnk_awd["itm"].Length; i++)
        {
            this.prop[i].SetActive(true);
            this.prop[i].SetValue((int)rnk_awd["itm"][i]["id"]);
            Cross.Variant item_conf = LoadConfigManager.svrItemConfig.get_item_conf((uint)rnk_awd["itm"][i]["id"]);

            if (item_conf["conf"].ContainsKey("modatt"))
            {
                Cross.Variant modatt = item_conf["conf"]["modatt"][0];
                if (modatt.ContainsKey("nobpt"))
                {
                    this.prop[i].SetItemNum((int)rnk_awd["itm"][i]["cnt"] * (int)modatt["nobpt"]);
                }
                else if (modatt.ContainsKey("exp"))
                {
                    this.prop[i].SetItemNum((int)rnk_awd["itm"][i]["cnt"] * (int)modatt["exp"][0]["expmin"]);
                }
            }
        }
        // Hides the unused trailing slots; with 5 slots and 3 items, indices 4 and 3 are hidden.
        for (int i = 0; i < this.prop.Length - rnk_awd["itm"].Length; i++)
        {
            this.prop[this.prop.Length - 1 - i].SetActive(false);
        }

    }
    #endregion
}
