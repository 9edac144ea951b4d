/*
 * Fills one row for a player who can be invited into the team, and sends the invitation. SetData
 * stores the player's cid, class and sex and fills the name, class, level and head icon. It also
 * uses the sameteam flag to pick which of two buttons shows. Start wires the add button to
 * inviteJoinTeam, which acts only once a nonzero cid has been stored.
 */
using UnityEngine;

public class inviteItem : MonoBehaviour
{
    public UILabel lableCarr;
    public UISprite headIcon;
    public UILabel teamName;
    public UILabel teamNum;
    public UILabel teamMuBiao;
    public UILabel lableLevel;
    public GameObject addBtn;
    public GameObject GreyBtn;

    team_join_reqs _data;
    uint cid;
    uint ltpid;
    uint carr;
    uint sex;

    // Use this for initialization
    void Start()
    {
        // Only addBtn gets a handler here; GreyBtn gets none.
        UIEventListener.Get(addBtn.gameObject).onClick = inviteJoinTeam;
    }
    /// <summary>
    /// 绑定属性
    /// </summary>
    /// <param name="data"></param>
    public void SetData(team_join_reqs data)
    {
        // Null data returns early, leaving the fields and labels as they were.
        if (data == null)
        {
            return;
        }
        _data = data;
        cid = data.cid;
        carr = data.carr;
        sex = data.sex;
        _setplayerName(data.name);
        _setplayerCarr(data.carr);
        _setplayerlevel(data.level);
        _setBtn(data.sameteam);
        _sethead();
    }
    /// <summary>
    /// 设置头像
    /// </summary>
    private void _sethead()
    {
        if (teamName != null)
        {
            // Camp 0 picks "head_" plus sex, so sex 2 gives "head_2". Other camps use class, sex
            // and camp, so class 1, sex 2 and camp 1 give "head_1_2_1".
            if (_data.camp == 0)
            {
                headIcon.spriteName = "head_" + sex;
            }
            else
            {
                headIcon.spriteName = "head_" + carr + "_" + sex + "_" + _data.camp;
            }
        }
    }
    /// <summary>
    /// 设置名字
    /// </summary>
    /// <param name="txt"></param>
    private void _setplayerName(string txt)
    {
        if (teamName != null)
        {
            teamName.text = txt;
        }
    }
    /// <summary>
    /// 设置职业
    /// </summary>
    /// <param name="carr"></param>
    private void _setplayerCarr(uint carr)
    {
        if (lableCarr != null)
        {
            string _carr = string.Empty;
            // Class values other than 1 to 4 leave the string empty, and the label then keeps its
            // old text.
            switch (carr)
            {
                /// 刀客
                case 1:
                    _carr = "dao";
                    break;
                /// 剑客
                case 2:
                    _carr = "jian";
                    break;
                /// 枪客
                case 3:
                    _carr = "qiang";
                    break;
                /// 弓手
                case 4:
                    _carr = "gong";
                    break;
            }

            if (!string.IsNullOrEmpty(_carr))
            {
                lableCarr.text = _carr;
            }
        }
    }
    /// <summary>
    /// 设置等级
    /// </summary>
    /// <param name="lvl"></param>
    private void _setplayerlevel(uint lvl)
    {
        if (lableLevel != null)
        {
            lableLevel.text = lvl + "级";
        }
    }
    /// <summary>
    /// 设置可否邀请
    /// </summary>
    /// <param name="same"></param>
    private void _setBtn(uint same)
    {
        // Does nothing unless both buttons are assigned.
        if (GreyBtn != null && addBtn != null)
        {
            // Value 1 shows only the grey button and value 2 only the add button; any other value
            // leaves both as they are.
            if (same == 1)
            {
                addBtn.SetActive(false);
                GreyBtn.SetActive(true);
            }
            else if (same == 2)
            {
                addBtn.SetActive(true);
                GreyBtn.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 邀请好友入队
    /// </summary>
    /// <param name="go"></param>
    public void inviteJoinTeam(GameObject go)
    {
        // cid stays 0 until SetData stores a real one, so clicks before that send nothing.
        if (cid > 0)
        {
            // Shows the 已发送邀请 (invitation sent) tip first. It then sends the invitation with an
            // empty second argument and plays the click sound.
            UIToolTipManager.Instance.ShowPopTipMessage("已发送邀请", PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            GameDataManager.teamData.invite_join_team(cid, string.Empty);
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
    }
}
