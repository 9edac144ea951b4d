// Stand-in for the platform sign-in/payment SDK: no platform account; every payment answers "not paid".
using Mogo.Util;

/// <summary>
/// 没有平台 SDK 时（PC）的接入：不登录平台账号，支付一律回复未支付
/// </summary>
public class PlatformSdkConnector_PC : PlatformSdkConnector
{
    /// <summary>
    /// Passes the callbacks to the base Login, then calls OnLogin at once with false and an empty
    /// string.
    /// </summary>
    public override void Login(LoginCallback cbSucc, LoginCallback cbFail)
    {
        LoggerHelper.Info("sdk login without platform sdk");
        base.Login(cbSucc, cbFail);
        OnLogin(false, string.Empty);
    }

    public override void Logout()
    {
        LoggerHelper.Info("sdk logout without platform sdk");
        OnLogout();
        // Both OnLogout overloads run, the second with an empty string.
        OnLogout(string.Empty);
    }

    public override void ExchangeGoods(string payJson)
    {
        LoggerHelper.Info("pay request without platform sdk: " + payJson);
        // No order is placed: a failure result with res_code -1 and the localised not-paid text
        // goes straight to OnPayResultFailed.
        OnPayResultFailed("{\"res_code\":\"-1\",\"desc\":\"" + SystemManager.database.GetLanguagePark("shop", "notpaid") + "\"}");
    }

    /// <summary>
    /// 下单失败: 把原因显示给玩家
    /// </summary>
    public override void OnPayResultFailed(string value)
    {
        base.OnPayResultFailed(value);
        LitJson.JsonData res = LitJson.JsonMapper.ToObject(value);
        // The desc field of the result JSON is what the player sees as a middle pop tip.
        UIToolTipManager.Instance.ShowPopTipMessage(res["desc"].ToString(), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
    }

    public override void UpdateRoleInfo(string roleJson)
    {
        // Role reports and event points are only logged.
        LoggerHelper.Info("sdk role report: " + roleJson);
    }

    public override void SDKEventPoint(string eventType)
    {
        LoggerHelper.Debug("sdk event " + eventType);
    }
}
