/*
 * Shows either incoming join requests or a team invitation, and sends the player's answer to
 * GameDataManager.teamData. SetData picks the mode with index 1 (join requests) or 2 (invite) and
 * remembers it in curIndex, which OnClickAgree and OnClickRefuse use to choose the reply call.
 * Join requests are drawn as temp_add_join rows under childParent, reused or instantiated from
 * _team_join_reqs. SelectTeamTip records the request that a join reply applies to. Closing hides
 * both pages but leaves this object active.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using Mogo.Util;

public class UIToolTeamTip : MonoBehaviour {


    public Transform childParent;
    public UIGrid _grid;
    public UIScrollView ScrollView;
    public GameObject JoinPage,InvitePage;
    public GameObject _team_join_reqs;
    public UILabel inviteLabel;


    private team_join_reqs cur_data;
    private int curIndex;
    private Dictionary<uint, team_join_reqs> _TeamJoins;

    private uint teamid;

    public void SetData(int index, List<team_join_reqs> teamJoins = null, NetSocket.Request.s2c_invite_join_team inviteJoin = null)
    {
        if (index == 1)
        {
            curIndex = 1;
            if (teamJoins != null && teamJoins.Count > 0)
            {
                // The join page is only switched on while ToolApplyPanelTip is hidden, but the
                // rows are filled either way.
                if (!UIToolTipManager.Instance.ToolApplyPanelTip.gameObject.activeSelf)
                {
                    JoinPage.SetActive(true);
                    InvitePage.SetActive(false);
                }
                _setJoinsData(teamJoins);
            }
            else
            {
                // With no requests, every row and the join page are hidden.
                for (int i = 0; i < childParent.childCount; i++)
                {
                    childParent.GetChild(i).gameObject.SetActive(false);
                }
                JoinPage.SetActive(false);
            }

        }
        else if (index == 2)
        {
            curIndex = 2;
            // A null invite sets the mode but leaves both pages as they were.
            if (inviteJoin != null)
            {
                JoinPage.SetActive(false);
                InvitePage.SetActive(true);
                SetInviteTip(inviteJoin);

              
            }
        }
    }
    private void _setJoinsData(List<team_join_reqs> data)
    {
        if (data.Count >= childParent.childCount)
        {
            // Example: 3 rows and 5 requests create 2 new rows; 5 rows and 2 requests hide the
            // last 3 (indices 4, 3, 2).
            for (int i = data.Count - childParent.childCount, j = 0; j < i; j++)
            {
                CreatPrefab();
            }
        }
        else
        {
            for (int i = childParent.childCount - data.Count, j = 0; j < i; j++)
            {
                childParent.GetChild(childParent.childCount - 1 - j).gameObject.SetActive(false);
            }
        }
        _TeamJoins = new Dictionary<uint, team_join_reqs>();
        for (int i = 0; i < data.Count; i++)
        {
            childParent.GetChild(i).GetComponent<temp_add_join>().SetData(data[i]);
            childParent.GetChild(i).gameObject.SetActive(true);
        }
        if (data.Count > 0)
        {
            // The first row is selected and its UIToggle turned on.
            childParent.GetChild(0).GetComponent<temp_add_join>().OnClickSelect();
            childParent.GetChild(0).GetComponent<UIToggle>().Set(true);
        }
        // After the row set changes, the grid is laid out again and the scroll view is moved back
        // to its start.
        _grid.repositionNow = true;
        ScrollView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// 创建容器
    /// </summary>
    private void CreatPrefab()
    {
        GameObject m_go = UnityEngine.Object.Instantiate(_team_join_reqs) as GameObject;
        m_go.transform.parent = childParent;
        m_go.transform.localPosition = Vector3.zero;
        m_go.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// 选择哪个容器
    /// </summary>
    public void SelectTeamTip(team_join_reqs select)
    {
        cur_data = select;
    }

    /// <summary>
    /// 设置是哪个队伍的邀请
    /// </summary>
    /// <param name="tip">邀请数据</param>
    private void SetInviteTip(NetSocket.Request.s2c_invite_join_team tip)
    {
        var str1 = SystemManager.database.GetLanguagePark("UIMdlgTeam", "inviteInTeam");
        // The inviter's name is wrapped in an NGUI green color tag before it is put into the
        // localized text.
        str1 = DebugTrace.Printf(str1, ("[00ff00]" + tip.name + "[-]"));
        inviteLabel.text = str1;

        // tip.cid is what the agree and refuse handlers send back as the invite's team id.
        teamid = tip.cid;
    }

    /// <summary>
    /// 点击同意
    /// </summary>
    public void OnClickAgree()
    {
        if (curIndex == 1)
        {
            // Reads cur_data, so a request must have been chosen through SelectTeamTip first.
            GameDataManager.teamData.cofirm_join_team_req(cur_data.cid, true);
            OnClickClose();
        }
        else if (curIndex == 2)
        {
            GameDataManager.teamData.cofirm_invite_join_team(teamid, true);
            OnClickClose();
        }
    }
    /// <summary>
    /// 点击拒绝
    /// </summary>
    public void OnClickRefuse()
    {
        if (curIndex == 1)
        {
            GameDataManager.teamData.cofirm_join_team_req(cur_data.cid, false);
        }
        else if (curIndex == 2)
        {
            GameDataManager.teamData.cofirm_invite_join_team(teamid, false);
        }
        // Refuse closes in every mode, while Agree closes only for modes 1 and 2.
        OnClickClose();
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClickClose()
    {
        JoinPage.SetActive(false);
        InvitePage.SetActive(false);
    }

}
