/*
 * SetData stores the team_info and fills four labels: the leader name, "Lv." plus the level, the
 * dungeon name looked up under "levelName" by ltpid, and the member count. OnClickApply sends a
 * join request built from the stored data.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 附近队伍列表的一项: 队长, 副本, 人数, 申请加入
/// </summary>
public class teamTeamItem : MonoBehaviour
{
    public UILabel leaderName;
    public UILabel leaderLevel;
    public UILabel lvlName;
    public UILabel cntLabel;

    public team_info data;

    public void SetData(team_info info)
    {
        data = info;
        leaderName.text = info.lname;
        leaderLevel.text = "Lv." + info.llevel;
        lvlName.text = SystemManager.database.GetLanguagePark("levelName", info.ltpid.ToString());
        cntLabel.text = info.curcnt.ToString();
    }

    /// <summary>
    /// 申请加入这个队伍
    /// </summary>
    public void OnClickApply()
    {
        // Ignores clicks made before SetData has run.
        if (data == null)
        {
            return;
        }
        GameDataManager.teamData.join_team_req(data.tid, data.ltpid, 0, data.ldiff);
    }
}
