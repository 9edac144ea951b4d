/*
 * Opens one of two pages: page 0 builds score-shop rows at runtime from the point-shop config, and
 * page 1 shows the first cloak-convert recipe. Both paths hand a new Variant to
 * Cloakexchange.SetConvrtInfo, flagged isLotexptConvert or isCloakConvert to mark which kind of
 * exchange it carries.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 积分兑换(披风兑换): 0 积分商店 1 披风兑换
/// </summary>
public class CloakConvertPanel : PadBase
{
    public GameObject ScoreShop;
    public GameObject CloakExchange;
    //积分商店的商品列表
    public UIGrid scoreGrid;

    public int curPage = 0;

    public override void ShowPad(bool isShow, int page)
    {
        // Base display runs before the page check, so ShowPad(false) only hides the panel.
        base.ShowPad(isShow);
        if (isShow)
        {
            curPage = page;
            ScoreShop.SetActive(page == 0);
            CloakExchange.SetActive(page == 1);
            // The exchange component is added on demand before SetConvrtInfo below needs it.
            if (page == 1 && CloakExchange.GetComponent<Cloakexchange>() == null)
            {
                CloakExchange.AddComponent<Cloakexchange>();
            }
            if (page == 0)
            {
                _showScoreShop();
            }
            if (page == 1)
            {
                //披风兑换配置: 兑换成的披风 itemid, 配方 recipe, 消耗 cost_itm
                List<Variant> infos = LoadConfigManager.clientGeneralConfig.GetCloakConvertInfo();
                // Only the first cloak-convert entry is used; recipeObj passes that whole entry
                // along with the picked fields.
                if (infos != null && infos.Count > 0)
                {
                    Variant data = new Variant();
                    data["isCloakConvert"] = true;
                    data["itemid"] = infos[0]["itemid"];
                    data["recipe"] = infos[0]["recipe"];
                    data["recipeObj"] = infos[0];
                    CloakExchange.GetComponent<Cloakexchange>().SetConvrtInfo(data);
                }
            }
        }
    }

    /// <summary>
    /// 积分商店: 积分配置里的每件物品一行(名字 积分), 点击后在兑换页用积分兑换
    /// </summary>
    private void _showScoreShop()
    {
        // Old rows are destroyed from the last child down before the grid is refilled.
        for (int i = scoreGrid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(scoreGrid.transform.GetChild(i).gameObject);
        }
        Variant shop = LoadConfigManager.clientGeneralConfig.GetpointShop();
        if (shop == null)
        {
            return;
        }
        // Rows come from the itm children of the first point-shop element.
        foreach (Variant itm in shop[0]["itm"]._arr)
        {
            Variant data = new Variant();
            data["isLotexptConvert"] = true;
            data["item_id"] = itm["item_id"];
            data["lotexpt"] = itm["lotexpt"];
            // Each row is a plain object named after its item id, with a label child reading item
            // name, a space, then the lotexpt score.
            GameObject row = new GameObject("item" + itm["item_id"]._str);
            row.transform.parent = scoreGrid.transform;
            GameObject label = new GameObject("Label");
            label.transform.parent = row.transform;
            label.AddComponent<UILabel>().text = SystemManager.database.GetLanguagePark("itemname", itm["item_id"]._str) + " " + itm["lotexpt"]._str;
            // data is declared inside the loop, so each button's closure opens the exchange page
            // with its own item.
            EventDelegate.Add(row.AddComponent<UIButton>().onClick, () =>
            {
                CloakExchange.SetActive(true);
                CloakExchange.GetComponent<Cloakexchange>().SetConvrtInfo(data);
            });
        }
        scoreGrid.Reposition();
    }

    public void OnClickClose()
    {
        ShowPad(false);
        // On close, the nine-content model is shown again when its flag is set.
        if (GUIManager.pad_CopyMap._NineContent.flag)
        {
            GUIManager.pad_CopyMap._NineContent.ModelTrans.gameObject.SetActive(true);
        }
    }
}
