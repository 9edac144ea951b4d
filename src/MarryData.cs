/*
 * Builds c2s_marry requests, each tagged with one of the TP_ codes, and sends replies from
 * s2c_marry_res to MarryPanel by the same code. _applyDivorce marks that this client proposed a
 * divorce, so its own application reply doesn't open the reply prompt. A reply or forced divorce
 * result clears the flag.
 */
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 结婚数据: 送花, 记录, 离婚
/// </summary>
public class MarryData
{
    /// <summary>
    /// Type codes shared by requests and replies; OnMarryInfo branches on them.
    /// </summary>
    public const uint TP_MARRY = 2;
    public const uint TP_GET_LOG = 3;
    public const uint TP_SEND_FLOWERS = 5;
    public const uint TP_APPLY_DIVORCE = 6;
    public const uint TP_REPLY_DIVORCE = 7;
    public const uint TP_FORCE_DIVORCE = 8;

    /// <summary>
    /// 送花给配偶 autobuy: 道具不足时自动购买
    /// </summary>
    public void SendFlowers(uint tpid, uint cnt, bool autobuy, uint tocid)
    {
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_SEND_FLOWERS;
        msg.tpid = tpid;
        msg.cnt = cnt;
        msg.autobuy = autobuy;
        msg.cid = tocid;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 夫妻互动记录
    /// </summary>
    public void GetMarryLog()
    {
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_GET_LOG;
        NetworkManager.ClientHandle.Send(msg);
    }

    //自己提出了协议离婚
    private bool _applyDivorce;

    /// <summary>
    /// 协议离婚
    /// </summary>
    public void ApplyDivorce()
    {
        // Set before sending, so the server's TP_APPLY_DIVORCE reply to this client's own request
        // is ignored.
        _applyDivorce = true;
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_APPLY_DIVORCE;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 回应对方的协议离婚
    /// </summary>
    public void ReplyDivorce(bool agree)
    {
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_REPLY_DIVORCE;
        msg.agree = agree;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 强制离婚 force: true 花费强制离婚, false 对方消失解除
    /// </summary>
    public void ForceDivorce(bool force)
    {
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_FORCE_DIVORCE;
        msg.force = force;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 婚姻操作的结果: 配偶, 记录; 对方提出离婚时询问
    /// </summary>
    public void OnMarryInfo(s2c_marry_res data)
    {
        // The spouse id is copied from every reply before branching, so a divorce result with no
        // mate is picked up here too.
        PlayerManager.characterInfo.mate_cid = data.mate_cid;
        MarryPanel panel = GUIManager.MarryPanel;
        if (data.tp == TP_MARRY && data.res == 1)
        {
            panel.ShowPad(true, 1);
        }
        else if (data.tp == TP_GET_LOG || data.tp == TP_SEND_FLOWERS)
        {
            // Only a log request opens the log page; a flower reply just refreshes the entries
            // shown.
            if (data.tp == TP_GET_LOG)
            {
                panel.logPage.OpenLog();
            }
            panel.logPage.SetLog(data.logs);
        }
        else if (data.tp == TP_APPLY_DIVORCE && !_applyDivorce)
        {
            panel.toDivorce.OpenDivorceSelect();
        }
        else if (data.tp == TP_REPLY_DIVORCE || data.tp == TP_FORCE_DIVORCE)
        {
            // The divorce round is over either way, so a later application from the partner will
            // prompt again.
            _applyDivorce = false;
            if (data.res == 1)
            {
                panel.toDivorce.DivorForceSucess();
                panel.CloseMarry();
            }
            else
            {
                panel.toDivorce.DivorForceDefeated();
            }
        }
    }
}
