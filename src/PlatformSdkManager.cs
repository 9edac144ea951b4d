/*
 * Keeps one manager object, created on first access to Instance and kept across scene loads, which
 * forwards event points and logout to its connector. The connector is made on first use and is the
 * PC connector, the only one this code creates.
 */
using UnityEngine;

/// <summary>
/// 平台 SDK 的入口：持有当前平台的接入（Connector），上报事件点，处理平台账号的登出
/// </summary>
public class PlatformSdkManager : MonoBehaviour
{
    private static PlatformSdkManager _instance;

    private PlatformSdkConnector _connector;

    public static PlatformSdkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("PlatformSdkManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PlatformSdkManager>();
            }
            return _instance;
        }
    }

    public PlatformSdkConnector Connector
    {
        get
        {
            if (_connector == null)
            {
                _connector = new PlatformSdkConnector_PC();
            }
            return _connector;
        }
    }

    void Awake()
    {
        // An instance that already exists is kept; a later Awake does not replace it.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void OnDestroy()
    {
        // Only the current instance clears the static field, so destroying another copy leaves it
        // in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// 上报游戏流程的事件点
    /// </summary>
    public void SDKEventPoint(string eventType)
    {
        Connector.SDKEventPoint(eventType);
    }

    /// <summary>
    /// 平台账号已登出：清掉接入里的登录信息
    /// </summary>
    public void LogOutCallBack()
    {
        Connector.OnLogout();
    }

    /// <summary>
    /// 玩家点了登出：通知平台登出
    /// </summary>
    public void OnClickLogout()
    {
        Connector.Logout();
    }
}
