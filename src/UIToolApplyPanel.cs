/*
 * Lists pending team join requests from teamData, one text line each, and forwards the leader's
 * accept or reject for a cid back to teamData.
 */
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 入队申请列表: 队长同意/拒绝申请
/// </summary>
public class UIToolApplyPanel : MonoBehaviour
{
    public UILabel listLabel;
    public GameObject noLabel;

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow)
        {
            // The list is refreshed on every open. While open, it redraws only when SetApplyData
            // is called.
            SetApplyData();
        }
    }

    /// <summary>
    /// 刷新申请列表
    /// </summary>
    public void SetApplyData()
    {
        List<team_join_reqs> reqs = GameDataManager.teamData.get_team_join_reqs();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (reqs != null)
        {
            for (int i = 0; i < reqs.Count; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(reqs[i].name);
                sb.Append(" Lv.");
                // Each line reads "name Lv.level".
                sb.Append(reqs[i].level);
            }
        }
        listLabel.text = sb.ToString();
        // The empty hint shows when the list is null or empty.
        noLabel.SetActive(reqs == null || reqs.Count == 0);
    }

    /// <summary>
    /// 同意第一个申请
    /// </summary>
    public void OnClickAgree(uint cid)
    {
        // This only sends the reply for the given cid; neither handler redraws the list.
        GameDataManager.teamData.cofirm_join_team_req(cid, true);
    }

    public void OnClickRefuse(uint cid)
    {
        GameDataManager.teamData.cofirm_join_team_req(cid, false);
    }

    public void OnClickClose()
    {
        Show(false);
    }
}
