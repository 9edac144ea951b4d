/*
 * Drives one member slot of the team panel. A null member blanks the labels, shows the empty
 * marker and hides the kick button. SetData and SetIsClick both show kickBtn only when clicking is
 * allowed, the slot is filled and the member is not the local character. SetPlyState shows
 * localized text keyed "state" plus the number, and OnClickKick sends a kick for the stored cid.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 队伍面板里的一个队员格子: 名字, 等级, 状态(0 在身边 1 不在身边 2 离线)
/// </summary>
public class teamprefab : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel stateLabel;
    public GameObject kickBtn;
    public GameObject emptyObj;

    public uint cid;
    public bool online;
    public int plyState;
    public bool isClick;
    public team_teammate data;

    public void SetData(team_teammate tm)
    {
        data = tm;
        if (tm == null)
        {
            cid = 0;
            online = false;
            nameLabel.text = string.Empty;
            levelLabel.text = string.Empty;
            stateLabel.text = string.Empty;
            emptyObj.SetActive(true);
            kickBtn.SetActive(false);
            return;
        }
        cid = tm.cid;
        online = tm.online;
        nameLabel.text = tm.name;
        levelLabel.text = "Lv." + tm.level;
        emptyObj.SetActive(false);
        kickBtn.SetActive(isClick && cid != PlayerManager.characterInfo.cid);
    }

    /// <summary>
    /// 队长可以点队员(踢人/转让)
    /// </summary>
    public void SetIsClick(bool isClick)
    {
        this.isClick = isClick;
        kickBtn.SetActive(isClick && data != null && cid != PlayerManager.characterInfo.cid);
    }

    public void SetPlyState(int state)
    {
        plyState = state;
        stateLabel.text = SystemManager.database.GetLanguagePark("UIMUTeaminfo", "state" + state);
    }

    public void OnClickKick()
    {
        // An empty slot has cid 0, so this skips the kick request there.
        if (cid > 0)
        {
            GameDataManager.teamData.kick_team_member(cid);
        }
    }
}
