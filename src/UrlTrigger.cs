/*
 * Turns a link string into a game action by splitting it on underscores. The first segment picks
 * the action, and the later segments carry a panel name or numeric ids. Linkfun sends 'openui'
 * links to _openUI, which picks a panel by the second segment and an index by the third; every
 * other action calls the mission, dungeon, guide or team systems directly.
 */
using System;
using UnityEngine;

/// <summary>
/// 富文本链接 [url=xxx] 的处理: 打开界面, 自动做任务, 进副本, 申请入队, 打怪
/// </summary>
public class UrlTrigger
{
    public static void Linkfun(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        // Example: 'enterlvl_1005' splits into ['enterlvl', '1005'], so EnterScript(1005, 0) runs;
        // an unknown first segment matches no case and does nothing.
        string[] par = url.Split('_');
        switch (par[0])
        {
            case "openui":
                _openUI(par);
                break;
            case "AutoMis":
            case "transMis":
                if (par.Length > 1 && PlayerManager.Instance != null && PlayerManager.Instance.mission != null)
                {
                    PlayerManager.Instance.mission.AutoMis(uint.Parse(par[1]));
                }
                break;
            // This case reads the third segment, not the second: 'transnpc_7_2001' calls
            // AutoMis(2001).
            case "transnpc":
                if (par.Length > 2 && PlayerManager.Instance != null && PlayerManager.Instance.mission != null)
                {
                    PlayerManager.Instance.mission.AutoMis(uint.Parse(par[2]));
                }
                break;
            case "enterlvl":
                if (par.Length > 1)
                {
                    GUIManager.ScriptEnter.EnterScript(uint.Parse(par[1]), 0);
                }
                break;
            case "autokillmon":
                // Needs at least four segments; 'autokillmon_1_2_3' passes 1, 2 and 3 in that
                // order.
                if (par.Length > 3)
                {
                    GUIManager.CopyGuidePanel.autokillmon(uint.Parse(par[1]), uint.Parse(par[2]), uint.Parse(par[3]));
                }
                break;
            case "ApplyTeam":
                //ApplyTeam_队伍id_直接加入_副本_难度
                if (par.Length > 4)
                {
                    GameDataManager.teamData.join_team_req(uint.Parse(par[1]), uint.Parse(par[3]), 0, uint.Parse(par[4]));
                }
                break;
        }
    }

    private static void _openUI(string[] par)
    {
        if (par.Length < 2)
        {
            return;
        }
        // idx stays 1 when there is no third segment; when there is one but it is not an integer,
        // int.TryParse sets idx to 0, so 'openui_shop_x' selects toggle 0 while 'openui_shop'
        // selects toggle 1.
        int idx = 1;
        if (par.Length > 2)
        {
            int.TryParse(par[2], out idx);
        }
        switch (par[1])
        {
            case "shop":
                GUIManager.PadShop.SetCurrentToggle(idx);
                GUIManager.PadShop.ShowPad(true);
                break;
            case "skill":
                GUIManager.SkillPanel.OpenShowPad(true, idx);
                break;
            case "CopyMap":
                GUIManager.pad_CopyMap.ShowPad(true);
                GUIManager.pad_CopyMap.reflushPageData(idx);
                break;
            case "clan":
                GUIManager.ClanPanel.ShowPad(true);
                GUIManager.ClanPanel.SetTog("ClanTask");
                break;
            case "welfare":
                GUIManager.PadGiftBad.openPanel(true, (uint)idx);
                break;
            case "smithy":
                GUIManager.ForgePanel.ShowPad(true, 1);
                break;
            case "firstCharge":
                GUIManager.OpenWindow(open_window_type.ShopPanel, true);
                break;
            case "qa":
                GUIManager.PadGiftBad.openPanel(true, 0);
                break;
        }
    }
}
