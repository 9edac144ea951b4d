/*
 * Fills the cloak panel's name label and info tips from the player's current role when shown. On
 * close it brings back the copy-map nine content's model if that content's flag is set.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 披风面板: 从爬塔界面打开, 关闭时还原爬塔模型
/// </summary>
public class Pad_Cloak : PadBase
{
    public UILabel cloakName;
    //身上培养的外观: 衣服, 翅膀, 武器, 坐骑
    public ToolCloakInfoTips cloakInfo;

    public override void ShowPad(bool isShow)
    {
        // The base call comes first, so the pad is listed and active before its labels are filled.
        base.ShowPad(isShow);
        if (isShow)
        {
            cloakName.text = SystemManager.database.GetLanguagePark("newpanel", "cloak");
            RoleInfo role = PlayerManager.characterInfo;
            List<education> cloth = new List<education>();
            List<education> weapon = new List<education>();
            if (role.edu_equip != null)
            {
                cloth.Add(role.edu_equip);
            }
            if (role.edu_weapon != null)
            {
                weapon.Add(role.edu_weapon);
            }
            // Only equip and weapon come from the role; the second and fourth lists are passed
            // empty.
            cloakInfo.InitCloakInfos(role.name, cloth, new List<education>(), weapon, new List<education>());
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
