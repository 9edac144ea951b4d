// Stand-in for the YunVa voice SDK: there is no voice service; it only records the role that logs in.
using Mogo.Util;

/// <summary>
/// 云娃语音 SDK 的接入（PC 上没有语音服务）：记录登录语音服务的角色
/// </summary>
public class YunVaSDK_YuYin
{
    private static YunVaSDK_YuYin _instance;

    public static YunVaSDK_YuYin Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new YunVaSDK_YuYin();
            }
            return _instance;
        }
    }

    public string uid;

    public string nickName;

    public string serverId;

    /// <summary>
    /// 选定角色后以该角色登录语音服务
    /// </summary>
    public void YunVaOnLogin(string uid, string nickName, string serverId)
    {
        this.uid = uid;
        this.nickName = nickName;
        this.serverId = serverId;
        LoggerHelper.Info("voice login " + uid + " " + nickName + " server " + serverId);
    }
}
