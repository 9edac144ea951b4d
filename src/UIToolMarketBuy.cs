using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 商会购买他人寄售的物品
/// </summary>
public class UIToolMarketBuy : MonoBehaviour
{
    public UILabel itemName;

    public auc_itm curAuc;

    public void Show(auc_itm auc, bool isShow)
    {
        curAuc = auc;
        gameObject.SetActive(isShow && auc != null);
    }

    public void OnClickClose()
    {
        Show(null, false);
    }
}
