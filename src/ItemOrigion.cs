/*
 * Builds an item-source popup. SetOriData turns the item template's "source" config entry into a
 * list of keys and passes it with the item id to SetData, or hides the panel when isShow is false.
 * SetData fills the name and trimmed description, shows one row per source from that source's
 * language entry, sizes the backgrounds to the row count, sets the item icon and activates the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// 物品来源面板脚本
/// </summary>
[Hotfix]
public class ItemOrigion : MonoBehaviour {

    /// <summary>
    /// Height step per extra row, used for both backgrounds; the constructor default of 93 is
    /// replaced by any value serialized on the component.
    /// </summary>
    public int eachheigh;
    public GameObject BG;
    public UISprite bg2;
    public GuiBagItem ShowItem;
    public Transform List;
    public UILabel name;
    public UILabel ItemDesc;
    
    public ItemOrigion()
    {
        this.eachheigh = 0x5d;
    }

    [DoNotGen]
    public void SetData(List<string> source, int id, string color)
    {
        // Rows left on from an earlier item are hidden first, even when the input is then
        // rejected.
        for (int i = 0; i < this.List.childCount; i++)
        {
            this.List.GetChild(i).gameObject.SetActive(false);
        }
        if ((source != null) && (id > 0))
        {
            this.name.text = SystemManager.database.GetLanguagePark("itemname", id.ToString());
            this.getItemDesc(id);
            for (int j = 0; j < source.Count; j++)
            {
                this.List.GetChild(j).gameObject.SetActive(true);
                // Parts 2 and 0 become the text of the first and second children, part 3 the third
                // child's sprite, and part 1 the link run when the fourth child is clicked.
                string[] descAndFun = SystemManager.database.GetLanguagePark("source", source[j]).split("and");
                // Row j must exist under List; an entry with fewer than four parts leaves its row
                // shown without new content.
                if (descAndFun.Length >= 4)
                {
                    this.List.GetChild(j).GetChild(0).GetComponent<RichText>().text = descAndFun[2].Trim();
                    this.List.GetChild(j).GetChild(1).GetComponent<RichText>().text = descAndFun[0].Trim();
                    this.List.GetChild(j).GetChild(2).GetComponent<UISprite>().spriteName = descAndFun[3].Trim();
                    // descAndFun is declared inside the loop, so each click handler keeps its own
                    // row's parts.
                    UIEventListener.Get(this.List.GetChild(j).GetChild(3).gameObject).onClick = delegate (GameObject go) {
                        UrlTrigger.Linkfun(descAndFun[1].Trim());
                    };
                }
            }
            this._setBG(source.Count);
            this._setitem(id);
            base.gameObject.SetActive(true);
        }
    }

    [DoNotGen]
    private void getItemDesc(int id)
    {
        // Both markers must be present, with the first not after the second; the span between them
        // is kept, then newlines, the first marker, and ASCII and full-width colons are stripped.
        string text = SystemManager.database.GetLanguagePark("itemname", "desc_" + id.ToString());
        string str2 = SystemManager.database.GetLanguagePark("cut_out", "1");
        string str3 = SystemManager.database.GetLanguagePark("cut_out_1", "2");
        int startIndex = text.IndexOf(str2);
        int num3 = text.IndexOf(str3);
        string str4 = text.Substring(startIndex, num3 - startIndex).Trim();
        str4 = str4.Replace("\n", string.Empty);
        str4 = str4.Replace(str2, string.Empty);
        str4 = str4.Replace(":", string.Empty);
        str4 = str4.Replace("：", string.Empty);
        this.ItemDesc.text = str4;
    }

    [DoNotGen]
    public void SetOriData(BagItem item, bool isShow)
    {
        if (isShow)
        {
            if (item.baseItemTemp["conf"].ContainsKey("source"))
            {
                List<string> source = new List<string>();
                // An entry with no array elements is read as one string; otherwise its elements
                // are added in order. Without a source key, nothing changes.
                if (item.baseItemTemp["conf"]["source"].Count == 0)
                {
                    source.Add(item.baseItemTemp["conf"]["source"]._str);
                }
                else
                {
                    for (int i = 0; i < item.baseItemTemp["conf"]["source"].Count; i++)
                    {
                        source.Add(item.baseItemTemp["conf"]["source"][i]._str);
                    }
                }
                string itemColorbyQual = UIUtility.GetItemColorbyQual(item.baseItemTemp["conf"]["qual"]._int, false);
                this.SetData(source, (int) item.info.tpid, itemColorbyQual);
            }
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }

    [DoNotGen]
    private void _setBG(int count)
    {
        if (count > 0)
        {
            this.List.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
            // Height follows the last loop index, 288 + eachheigh × (count − 1): with 93 and three
            // rows, BG is 474 and bg2 is 323. Four or more rows keep the three-row size.
            if (count <= 3)
            {
                for (int i = 0; i < count; i++)
                {
                    this.BG.GetComponent<UISprite>().height = 0x120 + (this.eachheigh * i);
                    this.bg2.height = 0x89 + (this.eachheigh * i);
                }
            }
            else if (count >= 4)
            {
                for (int j = 0; j < count; j++)
                {
                    this.BG.GetComponent<UISprite>().height = 0x120 + (this.eachheigh * 2);
                    this.bg2.height = 0x89 + (this.eachheigh * 2);
                }
            }
        }
    }

    [DoNotGen]
    private void _setitem(int id)
    {
        if (this.ShowItem != null)
        {
            this.ShowItem.SetValue(id);
        }
    }

    [DoNotGen]
    private void _resetData()
    {
        this.ShowItem.SetValue((BagItem) null);
        if (this.List != null)
        {
            for (int i = 0; i < this.List.childCount; i++)
            {
                this.List.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
