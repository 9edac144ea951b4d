/*
 * Fills the name, level, combat power and class labels from a player query reply, remembers the
 * queried cid, then shows the panel; closing only hides it.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 查看其他玩家信息
/// </summary>
public class RoleInfoPanel : PadBase
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel combptLabel;
    public UILabel carrLabel;

    public uint curCid;

    /// <summary>
    /// 查询玩家信息的回调
    /// </summary>
    public void setVlaue(uint cid, s2c_query_ply_info_res data)
    {
        curCid = cid;
        nameLabel.text = data.name;
        levelLabel.text = data.level.ToString();
        combptLabel.text = data.combpt.ToString();
        // The class text is looked up under key carr with an id like "2_1" for carr 2 and carrlvl
        // 1.
        carrLabel.text = SystemManager.database.GetLanguagePark("carr", data.carr + "_" + data.carrlvl);
        ShowPad(true);
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
