/*
 * Fills a row for a nearby player and sends a team invitation from it. SetData stores the cid and
 * fills the name, localized class and level, and shows either the invite button or the grey one.
 * inviteJoinTeam takes no arguments and uses the stored cid, so it works only after SetData has
 * stored a nonzero id.
 */
using UnityEngine;

public class nearplayerrefab : MonoBehaviour
{
    public UILabel playerName;
    public UILabel playerCarr;
    public UILabel playerLevel;
    public GameObject GreyBtn;
    public GameObject Btn;
    uint cid;

    /// <summary>
    /// 绑定属性
    /// </summary>
    /// <param name="data"></param>
    public void SetData(team_join_reqs data)
    {
        // data must not be null, because it is read here with no check.
        cid = data.cid;
        _setplayerName(data.name);
        _setplayerCarr(data.carr);
        _setplayerlevel(data.level);
        _setBtn(data.sameteam);
    }
    /// <summary>
    /// 设置名字
    /// </summary>
    /// <param name="txt"></param>
    private void _setplayerName(string txt)
    {
        if (playerName != null)
        {
            playerName.text = txt;
        }
    }
    /// <summary>
    /// 设置职业
    /// </summary>
    /// <param name="carr"></param>
    private void _setplayerCarr(uint carr)
    {
        if (playerCarr != null)
        {
            string str = string.Empty;
            // Each class from 1 to 4 reads its own "carr_N" entry from the "carr" language
            // section. Other values, or an empty entry, keep the label's previous text.
            if (carr == 1)
            {
                str = SystemManager.database.GetLanguagePark("carr", "carr_1");
            }
            if (carr == 2)
            {
                str = SystemManager.database.GetLanguagePark("carr", "carr_2");
            }
            if (carr == 3)
            {
                str = SystemManager.database.GetLanguagePark("carr", "carr_3");
            }
            if (carr == 4)
            {
                str = SystemManager.database.GetLanguagePark("carr", "carr_4");
            }
            if (!string.IsNullOrEmpty(str))
            {
                playerCarr.text = str;
            }
        }
    }
    /// <summary>
    /// 设置等级
    /// </summary>
    /// <param name="lvl"></param>
    private void _setplayerlevel(uint lvl)
    {
        if (playerLevel != null)
        {
            // Shows the bare number, with no level suffix.
            playerLevel.text = lvl.ToString();
        }
    }
    /// <summary>
    /// 设置可否邀请
    /// </summary>
    /// <param name="same"></param>
    private void _setBtn(uint same)
    {
        if (GreyBtn != null && Btn != null)
        {
            // Value 1 shows the grey button and value 2 the active one; other values change
            // nothing.
            if (same == 1)
            {
                Btn.SetActive(false);
                GreyBtn.SetActive(true);
            }
            else if (same == 2)
            {
                Btn.SetActive(true);
                GreyBtn.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 邀请好友入队
    /// </summary>
    public void inviteJoinTeam()
    {
        // Skipped while cid is still 0. Otherwise it sends the invitation and plays the click
        // sound, with no tip.
        if (cid > 0)
        {
            GameDataManager.teamData.invite_join_team(cid, string.Empty);
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
    }
}
