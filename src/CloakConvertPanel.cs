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

    public int curPage = 0;

    public override void ShowPad(bool isShow, int page)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            curPage = page;
            ScoreShop.SetActive(page == 0);
            CloakExchange.SetActive(page == 1);
            if (page == 1 && CloakExchange.GetComponent<Cloakexchange>() == null)
            {
                CloakExchange.AddComponent<Cloakexchange>();
            }
            if (page == 1)
            {
                //披风兑换配置: 兑换成的披风 itemid, 配方 recipe, 消耗 cost_itm
                List<Variant> infos = LoadConfigManager.clientGeneralConfig.GetCloakConvertInfo();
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

    public void OnClickClose()
    {
        ShowPad(false);
        if (GUIManager.pad_CopyMap._NineContent.flag)
        {
            GUIManager.pad_CopyMap._NineContent.ModelTrans.gameObject.SetActive(true);
        }
    }
}
