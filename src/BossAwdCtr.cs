/*
 * Fills three fixed sets of reward slots from server data arrays: boss drops, last-hit rewards and
 * ranked reward tiers. Each Init method walks its own slot array by index. It shows and fills one
 * slot per data entry and hides the slots beyond the data length, so data entries past the slot
 * count are not shown. The methods share no state and can be called in any order.
 */
using Cross;
using UnityEngine;
using XLua;

[Hotfix]
public class BossAwdCtr : MonoBehaviour
{
    /// <summary>
    /// Boss drop slots; the number shown follows the data length, e.g. 3 entries over 5 slots shows
    /// slots 0 to 2 and hides slots 3 and 4.
    /// </summary>
    public GuiBagItem[] BossDrop;
    public GuiBagItem[] LastHitAwd;
    public awdItemData[] rankItems;

    public BossAwdCtr()
    {
    }

    /// <summary>
    /// Expects data to be an array of entries, each carrying "tpid" and "cnt" integers.
    /// </summary>
    public void InitBossDrop(Variant data)
    {
        for (int i = 0; i < this.BossDrop.Length; i++)
        {
            if (i < data.Length)
            {
                this.BossDrop[i].gameObject.SetActive(true);
                this.BossDrop[i].SetValue(data._arr[i]["tpid"]._int);
                this.BossDrop[i].SetItemNum(data._arr[i]["cnt"]._int, 0);
            }
            else
            {
                this.BossDrop[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike boss drops, only the item template id is set here; the slot's item count is left as
    /// it was.
    /// </summary>
    public void InitLastHit(Variant data)
    {
        for (int i = 0; i < this.LastHitAwd.Length; i++)
        {
            if (i < data.Length)
            {
                this.LastHitAwd[i].gameObject.SetActive(true);
                this.LastHitAwd[i].SetValue(data._arr[i]["tpid"]._int);
            }
            else
            {
                this.LastHitAwd[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each tier entry needs "minidx" and "maxidx" strings for the title and an "awd" array of
    /// tpid/cnt entries; a null argument leaves every tier untouched.
    /// </summary>
    public void InitRankItems(Variant awditems)
    {
        if (awditems != null)
        {
            for (int i = 0; i < this.rankItems.Length; i++)
            {
                if (i < awditems.Length)
                {
                    this.rankItems[i].obj.SetActive(true);
                    this.rankItems[i].title.text = string.Format(SystemManager.database.GetLanguagePark("newpanel", "ranklab"), awditems._arr[i]["minidx"]._str, awditems._arr[i]["maxidx"]._str);
                    // Number of rewards in this tier, compared against this tier's own slot count
                    // to show or hide each slot.
                    int length = awditems._arr[i]["awd"].Length;
                    for (int j = 0; j < this.rankItems[i].items.Length; j++)
                    {
                        if (j < length)
                        {
                            this.rankItems[i].items[j].SetActive(true);
                            this.rankItems[i].items[j].SetValue(awditems._arr[i]["awd"]._arr[j]["tpid"]._int);
                            this.rankItems[i].items[j].SetItemNum(awditems._arr[i]["awd"]._arr[j]["cnt"]._int, 0);
                        }
                        else
                        {
                            this.rankItems[i].items[j].SetActive(false);
                        }
                    }
                }
                else
                {
                    this.rankItems[i].obj.SetActive(false);
                }
            }
        }
    }
}
