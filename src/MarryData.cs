using NetSocket;
using NetSocket.Request;

/// <summary>
/// 结婚数据: 送花, 离婚
/// </summary>
public class MarryData
{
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
    /// 协议离婚
    /// </summary>
    public void ApplyDivorce()
    {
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
}
