/*
 * Panel for buying one consignment entry. Show keeps the entry, writes its name with its count and
 * its price, and opens only when asked and the entry is non-null. OnClickBuy sends a buy request
 * with the entry's id, and closing goes through UIToolTipManager.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 商会购买他人寄售的物品
/// </summary>
public class UIToolMarketBuy : MonoBehaviour
{
    public UILabel itemName;
    public UILabel priceLabel;

    public auc_itm curAuc;

    public void Show(auc_itm auc, bool isShow)
    {
        curAuc = auc;
        // With a null entry the labels keep their old text, but the panel is hidden anyway.
        if (auc != null)
        {
            itemName.text = SystemManager.database.GetLanguagePark("itemname", auc.tpid.ToString()) + " x" + auc.cnt;
            priceLabel.text = SystemManager.database.GetLanguagePark("newpanel", "need") + auc.yb;
        }
        gameObject.SetActive(isShow && auc != null);
    }

    /// <summary>
    /// 购买: 服务器回购买结果
    /// </summary>
    public void OnClickBuy()
    {
        if (curAuc == null)
        {
            return;
        }
        c2s_buy_auc_itm msg = new c2s_buy_auc_itm();
        msg.id = curAuc.id;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnClickClose()
    {
        //关掉提示层(返回键不再停在它上面)
        UIToolTipManager.Instance.ShowMarketBuy(false, null);
    }
}
