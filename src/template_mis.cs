/*
 * Fills one mission-type group of the task panel. UpdateMis keeps only entries whose "tp" maps to
 * the given type and joins their "str" texts with newlines into content. It remembers the first
 * matching tp as _misid. For timed groups, and for daily groups depending on rmisType, it then
 * opens a bounty list on the task panel. OnClick passes _misid to the task panel and loads its
 * awards, and does nothing when no mission matched.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 任务面板的一组任务: 标题和这一类的任务列表
/// </summary>
public class template_mis : MonoBehaviour
{
    public new UILabel name;
    public UILabel content;

    public int misType;

    //这一类里的第一个任务
    private uint _misid;

    /// <summary>
    /// 列出content(任务追踪)里任务线为type的任务; 支线和日常两类还显示它们的悬赏任务
    /// </summary>
    public void UpdateMis(List<Variant> data, int type, int rmisType = 0)
    {
        misType = type;
        // Resetting here means a call with no matching entries leaves OnClick inert instead of
        // pointing at an earlier mission.
        _misid = 0;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                //任务线按任务id查(还没接的任务没有 linetp)
                if (data[i] == null || !data[i].ContainsKey("tp") || GameDataManager.missionData.get_mis_type(data[i]["tp"]._int) != type)
                {
                    continue;
                }
                // Only the first match is kept for selection; later matches appear only in the
                // text.
                if (_misid == 0)
                {
                    _misid = data[i]["tp"]._uint;
                }
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(data[i]["str"]._str);
            }
        }
        content.text = sb.ToString();
        //悬赏任务: 支线页签是支线悬赏(dalyrep tp 1); 日常页签按打开方式(rmisType 2 支线悬赏)是它或日常环任务(dalyrep tp 2)
        if (type == (int)MISSION_TYPE.MIS_TYPE_TIME || (type == (int)MISSION_TYPE.MIS_TYPE_DAILY && rmisType == Mission.NORMAL_RMISSION))
        {
            GUIManager.TaskPanel.onOpenRmis();
        }
        else if (type == (int)MISSION_TYPE.MIS_TYPE_DAILY)
        {
            GUIManager.TaskPanel.onOpenRjRmis();
        }
    }

    /// <summary>
    /// 选中这一类的任务: 面板显示它的奖励和目标, 前往按钮去做它
    /// </summary>
    void OnClick()
    {
        if (_misid == 0)
        {
            return;
        }
        GUIManager.TaskPanel.misId = _misid;
        GUIManager.TaskPanel.SetAwardData(_misid);
    }
}
