/*
 * Runs the NPC dialog panel in one of two modes. OpenNpcMission shows the mission text and one
 * button, labelled accept or commit depending on whether the mission is already accepted.
 * OpenNPCFun shows the NPC's talk text and shows the function button only when the config has
 * function data for that NPC. curNpc, curMisid and curType hold the open dialog so that
 * OnClickMission can act on it later.
 */
using Cross;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// NPC对话: 任务对话(接任务/交任务)和NPC功能
/// </summary>
public class NpcPanel : PadBase
{
    public UILabel npcName;
    public UILabel dialog;
    public GameObject btnMission;
    public UILabel btnMissionLabel;
    public GameObject btnFun;

    public uint curNpc;
    public uint curMisid;
    public string curType = string.Empty;

    /// <summary>
    /// 打开NPC的任务对话
    /// </summary>
    public void OpenNpcMission(uint npcid, uint misid, string type)
    {
        curNpc = npcid;
        curMisid = misid;
        curType = type;
        ShowPad(true);
        // Names and texts are looked up in the language tables by the id as a string.
        npcName.text = SystemManager.database.GetLanguagePark("npcName", npcid.ToString());
        dialog.text = SystemManager.database.GetLanguagePark("misdesc", misid.ToString());
        btnFun.SetActive(false);
        btnMission.SetActive(true);
        // The label is chosen when the dialog opens; OnClickMission checks acceptance again at
        // click time.
        if (GameDataManager.missionData.is_accepted_mis(misid))
        {
            btnMissionLabel.text = SystemManager.database.GetLanguagePark("mission", "commit_mis");
        }
        else
        {
            btnMissionLabel.text = SystemManager.database.GetLanguagePark("mission", "accept_mis");
        }
    }

    /// <summary>
    /// 打开NPC的功能对话
    /// </summary>
    public void OpenNPCFun(uint npcid)
    {
        curNpc = npcid;
        // A curMisid of 0 marks function mode, which makes OnClickMission do nothing.
        curMisid = 0;
        curType = "fun";
        ShowPad(true);
        npcName.text = SystemManager.database.GetLanguagePark("npcName", npcid.ToString());
        Variant fun = LoadConfigManager.clientGeneralConfig.GetNpcFunData(npcid);
        dialog.text = SystemManager.database.GetLanguagePark("npctalk", npcid.ToString());
        btnMission.SetActive(false);
        btnFun.SetActive(fun != null);
    }

    /// <summary>
    /// 接任务 / 交任务
    /// </summary>
    public void OnClickMission()
    {
        if (curMisid == 0)
        {
            return;
        }
        // An accepted mission is committed through missionData; otherwise an accept request is
        // sent directly. The panel closes either way without waiting for a reply.
        if (GameDataManager.missionData.is_accepted_mis(curMisid))
        {
            GameDataManager.missionData.comit_mis(curMisid, false, false);
        }
        else
        {
            c2s_accept_mis msg = new c2s_accept_mis();
            msg.misid = curMisid;
            NetworkManager.ClientHandle.Send(msg);
        }
        ShowPad(false);
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
