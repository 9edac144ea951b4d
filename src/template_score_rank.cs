using UnityEngine;

/// <summary>
/// 阵营战积分榜的一行: 名次, 名字, 积分, 阵营
/// </summary>
public class template_score_rank : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel ptLabel;
    public UISprite campSprite;

    /// <summary>
    /// idx and pt are shown as plain numbers. The camp icon is picked by name; for example, sideid
    /// 2 gives sprite "camp_2".
    /// </summary>
    public void InitRank(string name, long idx, long pt, long sideid)
    {
        rankLabel.text = idx.ToString();
        nameLabel.text = name;
        ptLabel.text = pt.ToString();
        campSprite.spriteName = "camp_" + sideid;
    }
}
