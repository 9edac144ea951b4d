/*
 * Shows the player's consignment list. Opening the pad sends a list request for this character.
 * OnAucList rebuilds the grid from the reply, with one clickable row per item. OnBuyAucItmRes
 * removes the bought row, or shows the error text when the purchase fails. Rows are named "auc"
 * plus the item id, and a purchase result uses that name to find its row.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 商会(玩家寄售): 打开时向服务器要寄售列表, 点一件打开购买提示
/// </summary>
public class PlayerShopPanel : PadBase
{
    public UILabel titleLabel;
    //寄售中的物品(名字 数量 价格)
    public UIGrid aucGrid;

    public override void ShowPad(bool isShow)
    {
        // The base runs first, so the open-pad list and the joystick change before the request
        // goes out. Closing the pad sends nothing.
        base.ShowPad(isShow);
        if (isShow)
        {
            titleLabel.text = SystemManager.database.GetLanguagePark("newpanel", "playershop");
            c2s_get_ply_auc_list keyreq = new c2s_get_ply_auc_list();
            keyreq.auctp = 0;
            keyreq.cid = (int)(PlayerManager.characterInfo.cid);
            NetworkManager.ClientHandle.Send((Iclient_requst)keyreq);
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }

    /// <summary>
    /// 服务器给的寄售列表
    /// </summary>
    public void OnAucList(s2c_get_ply_auc_list_res data)
    {
        for (int i = aucGrid.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = aucGrid.transform.GetChild(i);
            // Each child is detached first because Destroy only takes effect at the end of the
            // frame. Without this, Reposition would still lay out the old rows.
            child.parent = null;
            Destroy(child.gameObject);
        }
        foreach (auc_itm auc in data.itms)
        {
            auc_itm item = auc;
            GameObject row = new GameObject("auc" + auc.id);
            row.transform.parent = aucGrid.transform;
            GameObject label = new GameObject("Label");
            label.transform.parent = row.transform;
            label.AddComponent<UILabel>().text = SystemManager.database.GetLanguagePark("itemname", auc.tpid.ToString()) + " x" + auc.cnt + " " + SystemManager.database.GetLanguagePark("newpanel", "need") + auc.yb;
            // Each button opens the buy tip for its own item.
            EventDelegate.Add(row.AddComponent<UIButton>().onClick, () => UIToolTipManager.Instance.ShowMarketBuy(true, item));
        }
        aucGrid.Reposition();
    }

    /// <summary>
    /// 购买结果: 买到的从列表里去掉, 买不成时提示原因
    /// </summary>
    public void OnBuyAucItmRes(s2c_buy_auc_itm_res data)
    {
        // Any res other than 1 is an error code, turned into a message for the player.
        if (data.res != 1)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(data.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }
        Transform row = aucGrid.transform.Find("auc" + data.id);
        if (row != null)
        {
            Destroy(row.gameObject);
        }
        UIToolTipManager.Instance.SetToolTipsHide();
        aucGrid.Reposition();
    }
}
