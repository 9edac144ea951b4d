/*
 * Shop panel with numbered pages: the page chosen by open type, toggle or click sets the title,
 * and then the rows are rebuilt. The recharge page lists recharge tiers from the database, and
 * every other page lists market-config goods whose tab matches. Clicking a goods row opens the buy
 * tip with that goods; clicking a tier sends its id, area and the player's cid to the platform
 * connector as JSON.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商城: 页签 1 热卖 2 充值 3 特权 4 金币(商城配置里商品的 tab)
/// </summary>
public class Pad_Shop : PadBase
{
    public UIToggle[] Toggles;
    public UILabel titleLabel;
    /// <summary>
    /// Kept between openings, so the pad reopens on the page last viewed unless a type is passed.
    /// </summary>
    public int currentToggle = 1;
    //当前页的商品(或充值档位)列表, 身上的钱
    public UIGrid goodsGrid;
    public UILabel moneyLabel;

    public void SetCurrentToggle(int index)
    {
        currentToggle = index;
        if (Toggles != null)
        {
            for (int i = 0; i < Toggles.Length; i++)
            {
                if (Toggles[i] != null)
                {
                    // The toggle at array index i stands for page i+1, so page 2 switches on
                    // Toggles[1] and off all the others.
                    Toggles[i].Set(i + 1 == index);
                }
            }
        }
        titleLabel.text = SystemManager.database.GetLanguagePark("shop", "tab" + index);
        _showGoods();
    }

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            SetCurrentToggle(currentToggle);
        }
    }

    public override void ShowPad(bool isShow, int type)
    {
        if (isShow)
        {
            // Set before ShowPad, whose override passes currentToggle to SetCurrentToggle; closing
            // leaves the page as it was.
            currentToggle = type;
        }
        ShowPad(isShow);
    }

    public void OnClickToggle()
    {
        if (UIToggle.current != null && UIToggle.current.value)
        {
            int index;
            // The page number comes from the toggle's name with "tab" removed, e.g. "tab3" gives
            // 3; a name that does not parse leaves the page unchanged.
            if (int.TryParse(UIToggle.current.name.Replace("tab", string.Empty), out index))
            {
                currentToggle = index;
                titleLabel.text = SystemManager.database.GetLanguagePark("shop", "tab" + index);
                _showGoods();
            }
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }

    private void Update()
    {
        if (PlayerManager.characterInfo != null)
        {
            // Rewritten every frame while the pad is active, as gold followed by yb.
            moneyLabel.text = PlayerManager.characterInfo.gold + " / " + PlayerManager.characterInfo.yb;
        }
    }

    /// <summary>
    /// 列出当前页: 充值页是各充值档位, 其他页是商城配置里这一页的商品(名字 价格)
    /// </summary>
    private void _showGoods()
    {
        for (int i = goodsGrid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(goodsGrid.transform.GetChild(i).gameObject);
        }
        if (currentToggle == 2)
        {
            foreach (Rechargeinfo info in SystemManager.database.Recharges)
            {
                int id = info.id;
                _addRow("recharge" + id, id + " " + info.area, () => OnClickRecharge(id));
            }
        }
        else
        {
            Cross.Variant conf = LoadConfigManager.svrMarketConfig.conf;
            if (conf != null && conf.ContainsKey("goods"))
            {
                foreach (Cross.Variant goods in conf["goods"]._arr)
                {
                    //没写页签的商品在热卖页
                    if ((goods.ContainsKey("tab") ? goods["tab"]._int : 1) != currentToggle)
                    {
                        continue;
                    }
                    // Copied to a local so each row's click passes its own goods entry.
                    Cross.Variant item = goods;
                    // Goods with a gold key are priced in gold; any other goods read the yb value.
                    string price = goods.ContainsKey("gold") ? goods["gold"]._str + "金币" : goods["yb"]._str + "元宝";
                    _addRow("goods" + goods["tpid"]._str, SystemManager.database.GetLanguagePark("itemname", goods["tpid"]._str) + " " + price, () => OnClickGoods(item));
                }
            }
        }
        goodsGrid.Reposition();
    }

    private void _addRow(string name, string text, EventDelegate.Callback onClick)
    {
        GameObject row = new GameObject(name);
        row.transform.parent = goodsGrid.transform;
        GameObject label = new GameObject("Label");
        label.transform.parent = row.transform;
        label.AddComponent<UILabel>().text = text;
        // Each row is a bare GameObject with a UILabel child and a UIButton whose onClick runs the
        // given callback.
        EventDelegate.Add(row.AddComponent<UIButton>().onClick, onClick);
    }

    /// <summary>
    /// 选中一件商品: 在购买提示里选数量购买
    /// </summary>
    public void OnClickGoods(Cross.Variant goods)
    {
        TempShop shop = new TempShop();
        shop.buyType = "shop";
        shop.tpid = goods["tpid"]._uint;
        shop.npcid = 0;
        shop.mktp = 1;
        // The buy tip starts at a count of 1.
        shop.cnt = 1;
        shop.gift_cid = -1;
        UIToolTipManager.Instance.ShowShopSecondPad(true, shop);
    }

    /// <summary>
    /// 选中一个充值档位: 交给平台下单
    /// </summary>
    public void OnClickRecharge(int id)
    {
        Rechargeinfo info = SystemManager.database.GetRechargeIndex(id);
        Dictionary<string, object> pay = new Dictionary<string, object>();
        pay["id"] = info.id;
        pay["area"] = info.area;
        pay["cid"] = PlayerManager.characterInfo.cid;
        PlatformSdkManager.Instance.Connector.ExchangeGoods(LitJson.JsonMapper.ToJson(pay));
    }
}
