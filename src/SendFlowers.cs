/*
 * Drives the panel for sending flowers to the player's partner. OpenFlowerPanel resets the panel,
 * fills the popup with colored item names and selects the first. PopuplistChange maps the selected
 * text back to an item id, and SetItemCout then sets the count and gold cost. The add, minus and
 * max handlers change the count and reuse the stored price to refresh the cost label. OnClickSend
 * sends the current id, count and auto-buy flag. The background texture is loaded on enable and
 * unloaded on disable.
 */
using Cross;
using System.Collections.Generic;
using UnityEngine;

public class SendFlowers : MonoBehaviour
{
    //選中物品的id
    public GuiBagItem NeedItem;
    //爱人的名字
    public UILabel LoverName;
    //选择道具列表的值
    public UILabel CurItemName;
    //物品數量
    public UILabel Number;
    //自动购买toggle
    public UIToggle Autobuy;
    //物品选择菜单
    public UIPopupList PopupList;
    // 贴图
    public UITexture bg;
    //元宝需求
    public UILabel Yb;
    //是否自动购买
    private bool _autoBuy;
    //选中物品数量
    private int number;
    //选中物品价格
    private int price;
    //选中物品的tpid
    private int curTpid;
    //道具id列表
    private List<uint> flowers;

    /// <summary>
    /// 打开鲜花界面
    /// </summary>
    /// <param name="flowerid">道具id</param>
    /// <param name="name">恋人名字</param>
    public void OpenFlowerPanel(List<uint> flowerid, string name)
    {
        // Does nothing unless the id list is non-null and the name is non-empty.
        if (flowerid != null && !string.IsNullOrEmpty(name))
        {
            // Shows the panel, turns auto-buy on and sets the count back to 1.
            init();
            SetLoverName(name);
            flowers = flowerid;
            PopupList.items = new List<string>();
            for (int i = 0; i < flowerid.Count; i++)
            {
                //初始道具的文字颜色
                string color = UIUtility.GetItemColorbyQual(LoadConfigManager.svrItemConfig.get_item_conf(flowers[i])["conf"]["qual"]._int, false);
                string str = color + SystemManager.database.GetLanguagePark("itemname", flowerid[i].ToString());

                // Selects the first entry so that PopuplistChange has a value to resolve.
                if (i == 0)
                {
                    PopupList.value = str;
                }
                PopupList.items.Add(str);
            }
            // Must run after flowers is set, because it walks that list.
            PopuplistChange();
        }
    }

    //打开界面时的初始化
    private void init()
    {
        Autobuy.value = true;
        this.gameObject.SetActive(true);
        _autoBuy = Autobuy.value;
        number = 1;
    }

    //傳送恋人名字
    public void SetLoverName(string txt)
    {
        LoverName.text = txt;
    }

    //自动购买
    public void OnClickAutobuy()
    {
        if (Autobuy != null)
            _autoBuy = Autobuy.value;
    }

    //更换道具的时显示
    public void PopuplistChange()
    {
        CurItemName.text = PopupList.value;
        for (int i = 0; i < flowers.Count; i++)
        {
            var isDifferenceStr = SystemManager.database.GetLanguagePark("itemname", flowers[i].ToString());
            // Compares the four characters starting at index 8 of the selected text with each
            // localized name. The value must be at least 12 characters long or Substring throws.
            // If several names match, the last one wins. If none matches, curTpid keeps its old
            // value.
            if (PopupList.value.Substring(8, 4) == isDifferenceStr)
                curTpid = (int)flowers[i];//保存当前选择的花的tpid
        }
        NeedItem.SetValue(curTpid);
        SetItemCout();
    }

    //設置道具數量和价格
    public void SetItemCout()
    {
        int MyCout = PlayerManager.bagPacks.GetItemCount(curTpid);
        // Defaults to the owned count. For example, owning 3 gives 3, and owning 0 gives 1.
        number = (MyCout <= 0 ? 1 : MyCout);//如果拥有的道具少于1个的话自动买1个

        Number.text = number.ToString();
        //设置道具价格
        Variant datas = LoadConfigManager.svrItemConfig.get_item_conf((uint)curTpid);
        if (datas["conf"].ContainsKey("yb"))
            price = datas["conf"]["yb"]._int;
        else    //如果读不到元宝就设为零
            price = 0;
        // The cost is count times unit price. For example, 3 items at 20 each show 60.
        Yb.text = SystemManager.database.GetLanguagePark("newpanel", "need") + (number * price).ToString();
    }

    //道具送出
    public void OnClickSend()
    {
        GameDataManager.marryData.SendFlowers((uint)curTpid, (uint)number, _autoBuy, PlayerManager.characterInfo.mate_cid);
    }

    //道具数量增加
    public void OnClickAdd()
    {
        // There is no upper limit. The cost uses the price stored by the last SetItemCout.
        number++;
        Number.text = number.ToString();
        Yb.text = SystemManager.database.GetLanguagePark("newpanel", "need") + (number * price).ToString();
    }

    //道具数量减少
    public void OnClickMinus()
    {
        // Keeps the count at 1 or above.
        if (number > 1)
        {
            number--;
            Number.text = number.ToString();
            Yb.text = SystemManager.database.GetLanguagePark("newpanel", "need") + (number * price).ToString();
        }
    }

    //最大值
    public void OnClickMax()
    {
        // With auto-buy on, the count is what the player's gold can buy. Without it, the count
        // goes back to the owned amount.
        if (_autoBuy)
        {
            Variant datas = LoadConfigManager.svrItemConfig.get_item_conf((uint)curTpid);
            if (datas["conf"].ContainsKey("yb"))
            {
                // Uses integer division. For example, 250 gold at a price of 20 gives 12. The
                // result is 0 if the player has less gold than one item costs.
                number = (int)PlayerManager.characterInfo.yb / datas["conf"]["yb"]._int;
                Number.text = number.ToString();
                Yb.text = SystemManager.database.GetLanguagePark("newpanel", "need") + (number * price).ToString();
            }
        }
        else
            SetItemCout();
    }

    //点关闭按钮时的显示
    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }

    //花朵界面对授予的图片
    public void OnEnable()
    {
        LuaHelper.LoadTexture("axbj", _setTexture);
    }

    //关闭界面时隐藏贴图
    public void OnDisable()
    {
        LuaHelper.UnloadObject("axbj", false);
    }


    //替換設置圖片
    private void _setTexture(Texture2D texture)
    {
        // A null texture leaves the current background unchanged.
        if (texture != null)
        {
            bg.mainTexture = texture;
        }
    }
}
