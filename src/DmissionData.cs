/*
 * Tracks daily-mission data and which activity chests have been claimed. GetDmis and GetDmisPrize
 * only send requests. Replies arrive in OnDmisRes, which either records a chest claim (nonzero id)
 * or stores the reply as the full mission data, then notifies the gift-bag panel. GetDmisPoint and
 * isAllComplete read the last full reply.
 */
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 每日任务(活跃度)数据
/// </summary>
public class DmissionData
{
    protected s2c_dmis_res _dmisData = null;
    protected List<int> _gotPrize = new List<int>();        //已领取的活跃度宝箱

    /// <summary>
    /// 请求每日任务数据
    /// </summary>
    public void GetDmis()
    {
        c2s_get_dmis msg = new c2s_get_dmis();
        NetworkManager.ClientHandle.Send(msg);
    }

    public s2c_dmis_res GetDmisData()
    {
        return _dmisData;
    }

    /// <summary>
    /// 领取活跃度宝箱
    /// </summary>
    public void GetDmisPrize(int id)
    {
        c2s_get_dmis_prize msg = new c2s_get_dmis_prize();
        msg.id = (uint)id;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnDmisRes(s2c_dmis_res data)
    {
        // A reply that carries a claimed list replaces the local list wholesale; a reply without
        // one keeps the old list.
        if (data.got_awd != null)
        {
            _gotPrize.Clear();
            for (int i = 0; i < data.got_awd.Count; i++)
            {
                _gotPrize.Add((int)data.got_awd[i]);
            }
        }
        // A nonzero id marks the reply to a chest claim. The id is added at most once, _dmisData
        // is left unchanged, and the panel is told only which chest was claimed.
        if (data.id > 0)
        {
            //领取宝箱的回复
            if (!_gotPrize.Contains((int)data.id))
            {
                _gotPrize.Add((int)data.id);
            }
            if (GUIManager.PadGiftBad != null)
            {
                GUIManager.PadGiftBad.GetDmisRes((int)data.id);
            }
            return;
        }
        else
        {
            _dmisData = data;
        }
        if (GUIManager.PadGiftBad != null)
        {
            GUIManager.PadGiftBad.ToSetDmisInfo(data);
        }
    }

    public bool IsGetPrize(int id)
    {
        return _gotPrize.Contains(id);
    }

    /// <summary>
    /// 当前活跃度: 已完成的每日任务的活跃度之和
    /// </summary>
    public int GetDmisPoint()
    {
        // Sums the pt values of finished missions: finished ids with pt 10 and 20 give 30. Ids
        // missing from config, or config entries without pt, add nothing.
        if (_dmisData == null || _dmisData.fin_ids == null)
        {
            return 0;
        }
        int point = 0;
        for (int i = 0; i < _dmisData.fin_ids.Count; i++)
        {
            Variant conf = LoadConfigManager.svrMissionConfig.GetDmisById((int)_dmisData.fin_ids[i]);
            if (conf != null && conf.ContainsKey("pt"))
            {
                point += conf["pt"]._int;
            }
        }
        return point;
    }

    /// <summary>
    /// 每日任务是否都完成了
    /// </summary>
    public bool isAllComplete
    {
        get
        {
            // Complete means at least one finished id, with both the accepted and the in-progress
            // lists empty or absent.
            if (_dmisData == null || _dmisData.fin_ids == null || _dmisData.fin_ids.Count == 0)
            {
                return false;
            }
            return (_dmisData.acp_ids == null || _dmisData.acp_ids.Count == 0)
                && (_dmisData.prog == null || _dmisData.prog.Count == 0);
        }
    }
}
