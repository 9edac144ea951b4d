/*
 * SetData stores a team_join_reqs and fills the two labels. A click passes that stored request to
 * the team tooltip's SelectTeamTip. It does nothing before SetData or when no UIToolTipManager
 * exists.
 */
using NetSocket.Request;
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// 入队申请提示里的一条申请: 名字, 等级; 点中后成为要处理的申请
    /// </summary>
    public class temp_add_join : MonoBehaviour
    {
        public UILabel nameLabel;
        public UILabel levelLabel;

        public team_join_reqs data;

        public void SetData(team_join_reqs req)
        {
            data = req;
            nameLabel.text = req.name;
            levelLabel.text = "Lv." + req.level;
        }

        public void OnClickSelect()
        {
            if (UIToolTipManager.Instance != null && data != null)
            {
                UIToolTipManager.Instance.ToolTeamTip.SelectTeamTip(data);
            }
        }
    }
}
