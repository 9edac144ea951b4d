/*
 * Fills a row for a team the player may join, and handles the join click. SetData stores the
 * team's id, target ltpid, difficulty and the leader's class and sex, then fills the name, member
 * count, target, class, level and head icon. On a click, joinTeam runs SvrLevelDataCondition on
 * the target, which checks the player's level against the target's minimum, the free entry count
 * and a top level. Failed checks show a tip or a confirm dialog. Only a true result sends the join
 * request directly; the confirm dialog sends it through _yesGo instead.
 */
using UnityEngine;
using Cross;

public class teamItem : MonoBehaviour
{
    public UILabel lableCarr;
    public UISprite headIcon;
    public UILabel teamName;
    public UILabel teamNum;
    public UILabel teamMuBiao;
    public UILabel lableLevel;
    public GameObject addBtn;

    team_info _data;
    uint Tid;
    uint ltpid;
    uint carr;
    uint sex;
    uint diff;
    /// <summary>
    /// ginfo1/lvlids1 and ginfo2/lvlids2 are filled the first time SvrLevelDataCondition needs
    /// them, then reused for later clicks on this row.
    /// </summary>
    Variant ginfo1;
    string[] lvlids1;
    Variant ginfo2;
    string[] lvlids2;
    void Start()
    {
        UIEventListener.Get(addBtn.gameObject).onClick = joinTeam;
    }
    /// <summary>
    /// 绑定属性
    /// </summary>
    /// <param name="data"></param>
    public void SetData(team_info data)
    {
        if (data == null)
        {
            return;
        }
        _data = data;
        Tid = data.tid;
        ltpid = data.ltpid;
        diff = data.ldiff;
        carr = data.lcarr;
        sex = data.lsex;
        _setteamName(data.lname);
        _setteamNumber(data.curcnt);
        _setteamMuBiao((int)ltpid);
        _setCarr(carr);
        _setLevel(data.llevel);
        _sethead();
    }
    /// <summary>
    /// 设置头像
    /// </summary>
    private void _sethead()
    {
        if (teamName != null)
        {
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
    /// 设置队伍名字
    /// </summary>
    /// <param name="txt"></param>
    private void _setteamName(string txt)
    {
        if (teamName != null)
        {
            // The leader's name gets one color tag and the suffix 的队伍 ("'s team") gets another.
            teamName.text = "[823801]" + txt + "[-][ff0000]的队伍[-]";
        }
    }

    private void _setLevel(uint level)
    {
        if (lableLevel != null)
        {
            lableLevel.text = level + "级";
        }
    }

    private void _setCarr(uint _carr)
    {
        if (lableCarr != null)
        {
            string carr = string.Empty;
            // Unlike the other class setters, an unknown class writes the empty string and clears
            // the label.
            switch (_carr)
            {
                /// 刀客
                case 1:
                    carr = "dao";
                    break;
                /// 剑客
                case 2:
                    carr = "jian";
                    break;
                /// 枪客
                case 3:
                    carr = "qiang";
                    break;
                /// 弓手
                case 4:
                    carr = "gong";
                    break;
            }
            lableCarr.text = carr;
        }
    }

    /// <summary>
    /// 设置副本目标
    /// </summary>
    /// <param name="text"></param>
    private void _setteamMuBiao(int text)
    {
        if (teamMuBiao != null)
        {
            // Target 0 shows 无 (none). Other ids read "zuduifuben_" plus the id, so 12 reads the
            // key "zuduifuben_12".
            if (text == 0)
            {
                teamMuBiao.text = "目标：[e9c793]无[-]";
            }
            else
            {
                teamMuBiao.text = "目标：[e9c793]" + SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + text) + "[-]";
            }
        }
    }
    /// <summary>
    /// 设置人数
    /// </summary>
    /// <param name="text"></param>
    private void _setteamNumber(uint text)
    {
        if (teamNum != null)
        {
            string colorstring = string.Empty;
            if (text < 5)
            {
                colorstring = "[f90808]";
            }
            // 3 members give "队伍人数：[f90808]3[-]/5", while a team of 5 gets no opening tag.
            teamNum.text = "队伍人数："+colorstring + text.ToString() + "[-]/5";
        }
    }

    private bool SvrLevelDataCondition(uint tpid)
    {
        #region 小怪副本

        // No target means no dungeon rules apply, so joining is allowed.
        if (tpid == 0)
        {
            return true;
        }
        if (ginfo1 == null)
        {
            ginfo1 = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(1);
            lvlids1 = ginfo1[0]["ltpid"]._str.split(",");
        }
        if (ginfo2 == null)
        {
            ginfo2 = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(2);
            lvlids2 = ginfo2[1]["ltpid"]._str.split(",");
        }
        Variant curginfo = null;
        string[] curlvlids = null;
        // Looks up tpid as a string, first in the first list and then in the second. An id found
        // in neither leaves curlvlids null, and the method returns false at the end.
        if (System.Array.IndexOf(lvlids1, tpid.ToString()) > -1)
        {
            curginfo = ginfo1;
            curlvlids = lvlids1;
        }
        else if (System.Array.IndexOf(lvlids2, tpid.ToString()) > -1)
        {
            curginfo = ginfo2;
            curlvlids = lvlids2;
        }
        if (curlvlids != null && curlvlids.Length > 0 && System.Array.IndexOf(curlvlids, tpid.ToString()) > -1)
        {
            var tmpinfo = LoadConfigManager.svrLevelConfig.get_level_data(tpid);
            // The minimum level comes from the first difficulty's first attribute check.
            int lvl_min = tmpinfo["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
            // 副本识别用的最高等级
            Variant checkdata = LoadConfigManager.clientGeneralConfig.GetAutoToLevel(tpid);
            uint keyvalue = tmpinfo["diff_lvl"]._arr[0]["lv"]._uint;
            Variant infodata = GameDataManager.playerEnterData.GetLevelCntInfo(tpid, (int)keyvalue);
            int curcnt = infodata["free_cnt"]._int;
            uint selflvl = PlayerManager.characterInfo.level;
            Variant levelinfo = checks.ChkToObj(tmpinfo["diff_lvl"]._arr[0]["attchk"]._arr[0]);
            // When that check has a carrlvl key, the player's carrlvl is compared instead of the
            // character level.
            if (levelinfo.ContainsKey("carrlvl"))
            {
                selflvl = (uint)PlayerManager.characterInfo.carrlvl;
            }
            if (selflvl < lvl_min)
            {
                string lvlminvalue = lvl_min.ToString();
                // Minimums below 20 are shown as a language text from the "transfer" section
                // rather than as a number.
                if (lvl_min < 20)
                {
                    lvlminvalue = SystemManager.database.GetLanguagePark("transfer", "transfar_" + lvl_min);
                }
                UIToolTipManager.Instance.ShowPopTipMessage("目标副本等级要求最小" + lvlminvalue, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
                return false;
            }
            else
            {
                if (curcnt <= 0)
                {
                    UIToolTipManager.Instance.ShowPopTipMessage("您的目标副本次数已用完过，请明天再来参加哦~！", PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
                    return false;
                }
                // Above the target's top level, the method returns false and opens a dialog; the
                // join is sent only if the player confirms through _yesGo.
                if (selflvl > (uint)checkdata["maxlvl"])
                {
                    UIToolTipManager.Instance.ShowDialogTip("目标副本等级低于您的实际等级，确认要加入吗？", _yesGo, null, true, "确 定", "取 消");
                    return false;
                }
                return true;
            }
        }
        #endregion
        return false;
    }

    private void _yesGo()
    {
        // Like joinTeam, this passes 0 for ltpid rather than the stored value.
        GameDataManager.teamData.join_team_req(Tid, 0, 0, diff, false);
    }
    /// <summary>
    /// 加入队伍
    /// </summary>
    public void joinTeam(GameObject go)
    {
        if (Tid > 0)
        {
            // The click sound plays whenever Tid is nonzero, whether or not the request is sent.
            if (SvrLevelDataCondition(ltpid))
            {
                GameDataManager.teamData.join_team_req(Tid, 0, 0, diff, false);
            }
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
    }
}
