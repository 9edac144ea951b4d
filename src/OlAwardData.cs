/*
 * Sends offline-time and resource-recovery requests to the server and takes their replies, passing
 * them on to the gift panel when that panel exists. The recovery query and the recovery claim
 * share one message type, told apart by tp: 0 asks what can be recovered, and 1 claims it with the
 * chosen cost and type.
 */
using NetSocket;
using NetSocket.Request;
using LuaInterface;

/// <summary>
/// 在线/离线奖励数据: 离线经验, 资源找回
/// </summary>
public class OlAwardData
{
    /// <summary>
    /// Filled only by OnGetUndoExpRes, and each later reply replaces it.
    /// </summary>
    protected msg_data_lst _undoData = null;

    /// <summary>
    /// 请求离线时间
    /// </summary>
    public void GetChaOLTm()
    {
        c2s_get_ol_tm msg = new c2s_get_ol_tm();
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 领取离线经验 tp: 1 免费, 2 道具双倍, 3 元宝多倍
    /// </summary>
    public void GetChaOflTmAwd(int tp)
    {
        c2s_get_olawd msg = new c2s_get_olawd();
        msg.tp = (uint)tp;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnGetOlTmRes(s2c_get_ol_tm_res data)
    {
        if (GUIManager.PadGiftBad != null)
        {
            GUIManager.PadGiftBad.InitOffLine(data);
        }
    }

    /// <summary>
    /// 可找回的资源, 还没请求过返回null
    /// </summary>
    public msg_data_lst get_undo_data()
    {
        return _undoData;
    }

    /// <summary>
    /// 请求可找回的资源
    /// </summary>
    public void GetUndoExp()
    {
        c2s_get_undo_exp msg = new c2s_get_undo_exp();
        msg.tp = 0;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 找回资源 cost_tp: 花费方式, exp_tp: 找回的类型
    /// </summary>
    public void GetUndoExpAwd(int cost_tp, int exp_tp)
    {
        c2s_get_undo_exp msg = new c2s_get_undo_exp();
        msg.tp = 1;
        msg.cost_tp = (uint)cost_tp;
        msg.exp_tp = (uint)exp_tp;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnGetUndoExpRes(s2c_get_undo_exp_res data)
    {
        // Stored before the panel is told, so UndoExpRes can read the new list through
        // get_undo_data.
        _undoData = data.data_lst;
        if (GUIManager.PadGiftBad != null)
        {
            GUIManager.PadGiftBad.UndoExpRes();
        }
    }
}
