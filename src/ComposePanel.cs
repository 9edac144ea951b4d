/*
 * itm_merge records a recipe and its cost, shows them, and sends a merge request to the server;
 * OnItmMergeRes handles the reply. PlayerManager.bagPacks.cur_recipe links the two: it is set when
 * sending, reset to -1 on a failed reply or on close, and compared with the reply's recipe to
 * decide whether a cloak exchange continues.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 合成面板: 按配方合成物品
/// </summary>
public class ComposePanel : PadBase
{
    public UILabel recipeLabel;
    public UILabel costLabel;

    //正在合成的配方
    public uint curRecipe;
    public List<msg_modcnts> curCost;

    /// <summary>
    /// 用配方合成: recipe 配方id, cost 消耗的物品, cnt 合成数量; 向服务器发出合成请求
    /// </summary>
    public void itm_merge(uint recipe, Variant eqp, List<msg_modcnts> cost, Variant extra, int cnt)
    {
        curRecipe = recipe;
        curCost = cost;
        // Stored as int so that -1 can mark no merge in progress.
        PlayerManager.bagPacks.cur_recipe = (int)recipe;
        recipeLabel.text = SystemManager.database.GetLanguagePark("itemname", recipe.ToString());
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (cost != null)
        {
            for (int i = 0; i < cost.Count; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                // Each cost line reads as the item name followed by " x" and the count.
                sb.Append(SystemManager.database.GetLanguagePark("itemname", cost[i].id.ToString()));
                sb.Append(" x");
                sb.Append(cost[i].cnt);
            }
        }
        costLabel.text = sb.ToString();

        NetSocket.Request.c2s_itm_merge msg = new NetSocket.Request.c2s_itm_merge();
        msg.recipe = recipe;
        msg.cost_itms = cost;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 合成结果: 披风兑换一次合成一件, 还有要兑换的就接着合成下一件
    /// </summary>
    public void OnItmMergeRes(NetSocket.Request.s2c_itm_merge_res msg)
    {
        // Any res other than 1 is shown as a system error message and clears the pending recipe.
        if (msg.res != 1)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(msg.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            PlayerManager.bagPacks.cur_recipe = -1;
            return;
        }
        CloakConvertPanel cloak = GUIManager.CloakConvertPanel;
        // Continues only while the cloak panel and its exchange page are still open and the reply
        // matches the pending recipe; otherwise nothing further is sent and cur_recipe keeps its
        // value.
        if (cloak.gameObject.activeSelf && cloak.CloakExchange.activeSelf && PlayerManager.bagPacks.cur_recipe == (int)msg.recipe)
        {
            cloak.CloakExchange.GetComponent<Cloakexchange>().SendMSG();
        }
    }

    public void OnClickClose()
    {
        PlayerManager.bagPacks.cur_recipe = -1;
        ShowPad(false);
    }
}
