/*
 * Team dungeon confirmation pad. It holds the member list given by Set_Team_Confirm and each
 * member's answer keyed by cid, and redraws one label line per member whenever either changes. The
 * local player answers through teamData.AskTeamBack.
 */
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 组队进副本确认: 列出队员和他们的确认状态, 同意/拒绝
/// </summary>
public class TeamConfirm : PadBase
{
    public UILabel memberLabel;
    public GameObject btnAgree;
    public GameObject btnRefuse;

    private List<team_teammate> _teammates = new List<team_teammate>();
    //cid -> 是否同意
    private Dictionary<uint, bool> _answers = new Dictionary<uint, bool>();

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            // Answers recorded before the pad is shown are discarded, so the pad must be open
            // before answers arrive for them to display.
            _answers.Clear();
            bool isLeader = GameDataManager.teamData.team_leader == PlayerManager.characterInfo.cid;
            // The leader gets no answer buttons.
            btnAgree.SetActive(!isLeader);
            btnRefuse.SetActive(!isLeader);
            _refresh();
        }
    }

    public void Set_Team_Confirm(List<team_teammate> teammates)
    {
        _teammates = teammates ?? new List<team_teammate>();
        _refresh();
    }

    /// <summary>
    /// 一个队员回答了
    /// </summary>
    public void SendSvreCentPly(s2c_create_team_res data)
    {
        // A later answer from the same cid replaces the earlier one.
        _answers[data.cid] = System.Convert.ToBoolean(data.res);
        _refresh();
    }

    public bool IsAgreed(uint cid)
    {
        bool res;
        // Returns false both for a refusal and for no answer yet.
        return _answers.TryGetValue(cid, out res) && res;
    }

    private void _refresh()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < _teammates.Count; i++)
        {
            team_teammate tm = _teammates[i];
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append(tm.name);
            bool res;
            if (_answers.TryGetValue(tm.cid, out res))
            {
                // NGUI colour markup: a green tick for agreed, a red cross for refused. Members
                // who have not answered show only their name.
                sb.Append(res ? " [00ff00]√[-]" : " [ff0000]×[-]");
            }
        }
        memberLabel.text = sb.ToString();
    }

    public void OnClickAgree()
    {
        GameDataManager.teamData.AskTeamBack(true);
        // Agreeing keeps the pad open so the player can watch the others answer; refusing closes
        // it.
        btnAgree.SetActive(false);
        btnRefuse.SetActive(false);
    }

    public void OnClickRefuse()
    {
        GameDataManager.teamData.AskTeamBack(false);
        ShowPad(false);
    }
}
