/*
 * Fills a row for a nearby team with its name, captain level and member count. It also stores the
 * team id, ltpid and difficulty, which joinTeam later sends in a join request.
 */
using UnityEngine;

public class nearteamprefab : MonoBehaviour
{
    public UILabel teamName;
    public UILabel teamCaplevel;
    public UILabel teamNumber;
    uint Tid;
    uint ltpid;
    uint diff;

    /// <summary>
    /// 绑定属性
    /// </summary>
    /// <param name="data"></param>
    public void SetData(team_info data)
    {
        // data is read with no null check, so it must not be null.
        Tid = data.tid;
        ltpid = data.ltpid;
        diff = data.ldiff;
        _setteamName(data.lname);
        _setteamCaplevel(data.llevel);
        _setteamNumber(data.curcnt);
    }
    /// <summary>
    /// 设置Teamname
    /// </summary>
    /// <param name="txt"></param>
    private void _setteamName(string txt)
    {
        if (teamName != null)
        {
            teamName.text = txt;
        }
    }
    /// <summary>
    /// 设置teamCaplvl
    /// </summary>
    /// <param name="lvl"></param>
    private void _setteamCaplevel(uint lvl)
    {
        if (teamCaplevel != null)
        {
            teamCaplevel.text = lvl.ToString();
        }
    }
    /// <summary>
    /// 设置人数
    /// </summary>
    /// <param name="text"></param>
    private void _setteamNumber(uint text)
    {
        if (teamNumber != null)
        {
            string colorstring = string.Empty;
            // Counts below 5 get a color tag that is closed by [-]. So 3 gives "[f90808]3[-]/5",
            // while 5 gives "5[-]/5".
            if (text < 5)
            {
                colorstring = "[f90808]";
            }
            teamNumber.text = colorstring + text.ToString() + "[-]/5";
        }
    }
    /// <summary>
    /// 加入队伍
    /// </summary>
    public void joinTeam()
    {
        // Sends the stored id, target and difficulty as they are, with no check on Tid, then plays
        // the click sound.
        GameDataManager.teamData.join_team_req(Tid, ltpid, 0, diff, false);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }
}
