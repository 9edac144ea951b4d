/*
 * Fills one row for a pending request to join the player's team, and sends the player's answer to
 * that request. SetData copies the request's cid, class and sex into fields, then fills the name,
 * class, level and head icon. Start wires the two buttons to _yes and _no, which send the stored
 * cid to the team data with true or false.
 */
using UnityEngine;

public class applyItem : MonoBehaviour
{
    public UILabel lableCarr;
    public UISprite headIcon;
    public UILabel teamName;
    public UILabel teamNum;
    public UILabel teamMuBiao;
    public UILabel lableLevel;
    public GameObject noBtn;
    public GameObject yesBtn;

    team_join_reqs _data;
    uint cid;
    uint ltpid;
    uint carr;
    uint sex;

    // Use this for initialization
    void Start()
    {
        // Handlers are bound at Start, so a click before SetData sends the field's default cid of
        // 0.
        UIEventListener.Get(yesBtn.gameObject).onClick = _yes;
        UIEventListener.Get(noBtn.gameObject).onClick = _no;
    }
    /// <summary>
    /// 绑定属性
    /// </summary>
    /// <param name="data"></param>
    public void SetData(team_join_reqs data)
    {
        // A null request is ignored, and the row keeps what it showed before.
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
        // Runs last because it reads _data, carr and sex, which are stored above.
        _sethead();
    }
    /// <summary>
    /// 设置头像
    /// </summary>
    private void _sethead()
    {
        if (teamName != null)
        {
            // Camp 0 uses a sprite keyed by sex only, so sex 1 gives "head_1". Any other camp adds
            // class and camp, so class 3, sex 1 and camp 2 give "head_3_1_2".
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
            // Class values outside 1 to 4 leave _carr empty, and the check below then keeps the
            // label's previous text.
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
                    _carr = "yi";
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
            // Appends a level suffix, so 30 shows as "30级".
            lableLevel.text = lvl + "级";
        }
    }
    /// <summary>
    /// 同意申请
    /// </summary>
    /// <param name="go"></param>
    public void _yes(GameObject go)
    {
        // Accepts the request, then asks the apply tip panel to reload its request data.
        GameDataManager.teamData.cofirm_join_team_req(cid, true);
        UIToolTipManager.Instance.ToolApplyPanelTip.SetApplyData();
    }
    /// <summary>
    /// 拒绝
    /// </summary>
    /// <param name="go"></param>
    public void _no(GameObject go)
    {
        // Refusing sends false and refreshes no panel.
        GameDataManager.teamData.cofirm_join_team_req(cid, false);
    }
}
