/*
 * Sends award requests and caches the server's replies. Type 1 fetches the full award info, and
 * type 16 covers both making up a missed sign-in day and claiming a cumulative sign-in reward.
 * OnAwardRes stores the full info, merges later sign-in replies into its lists and then refreshes
 * the gift panel.
 */
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 奖励数据: 签到, 补签, 累计签到奖励
/// </summary>
public class AwardData
{
    /// <summary>
    /// Type values shared with the server's tp field in both requests and replies.
    /// </summary>
    public const uint TP_AWARD_INFO = 1;
    public const uint TP_SIGNIN = 16;

    protected s2c_award_res _awardInfo = null;

    /// <summary>
    /// 取奖励信息, 还没有请求过返回null
    /// </summary>
    public s2c_award_res GetAwardInfo()
    {
        return _awardInfo;
    }

    public void SendGetAwardInfo()
    {
        c2s_get_award msg = new c2s_get_award();
        msg.tp = TP_AWARD_INFO;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 补签 day: 补签的日期(本月第几天)
    /// </summary>
    public void SendMendedRegist(int day)
    {
        c2s_get_award msg = new c2s_get_award();
        msg.tp = TP_SIGNIN;
        msg.signday = (uint)day;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 领取累计签到奖励 scnt: 累计签到次数
    /// </summary>
    public void SendGetRegistAward(int scnt)
    {
        c2s_get_award msg = new c2s_get_award();
        msg.tp = TP_SIGNIN;
        msg.fetch_scnt = (uint)scnt;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnAwardRes(s2c_award_res data)
    {
        if (data.tp == TP_AWARD_INFO)
        {
            _awardInfo = data;
        }
        else if (data.tp == TP_SIGNIN)
        {
            // A sign-in reply that arrives before the full info is not cached, but the panel is
            // still refreshed with it.
            if (_awardInfo != null && _awardInfo.signin_awd != null)
            {
                // Zero means the field was not set; already listed days or counts are skipped so
                // each appears once.
                if (data.signday > 0 && !_awardInfo.signin_awd.signday.Contains(data.signday))
                {
                    _awardInfo.signin_awd.signday.Add(data.signday);
                }
                if (data.fetch_scnt > 0 && !_awardInfo.signin_awd.fetched.Contains(data.fetch_scnt))
                {
                    _awardInfo.signin_awd.fetched.Add(data.fetch_scnt);
                }
            }
        }
        else
        {
            // Other reply types are ignored and do not refresh the panel.
            return;
        }
        if (GUIManager.PadGiftBad != null)
        {
            GUIManager.PadGiftBad.UpdateRegister(data);
        }
    }
}
