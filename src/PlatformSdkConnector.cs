/*
 * Base class for platform SDK connectors. It keeps login state, such as tokens, flags and the last
 * login notice, and stores the caller's login and logout callbacks. Login saves a success and a
 * failure callback. When the platform reports back through OnLogin, the matching callback runs
 * once and both are cleared. Logout(call) stores a callback that OnLogout(string) later runs. Most
 * other methods are empty virtual hooks for platform subclasses. QuitGame's default shows an exit
 * dialog when one exists and otherwise quits the application.
 */
#pragma warning disable 1591
public class PlatformSdkConnector
{
	public const bool enablePfSdk = true;

    public delegate void LoginCallback();
    public delegate void LogoutCallback();

    /// <summary>
    /// Set to true only by OnDylibLoadSucceed; no shown code resets it.
    /// </summary>
    protected bool DylibLoadSucceed = false;
    /// <summary>
    /// Token is the only state with a public setter. The other tokens and flags have getters only,
    /// so only this class or a subclass can change them.
    /// </summary>
    protected string token = "";
    protected string payToken = "";
    protected string sdkPf = "";
    protected string sdkPfKey = "";
    protected string refreshToken = "";
    /// <summary>
    /// Defaults: isAdult is 1 and isqq is "-1" until a subclass assigns other values.
    /// </summary>
    protected int isAdult = 1;
    protected string isqq = "-1";
    protected string paramLogin = "";
    protected LoginCallback loginSuccCallback;
    protected LoginCallback loginFailCallback;
    protected LogoutCallback logoutCallback;

    public bool IsDylibLoadSucceed
    {
        get
        {
            return DylibLoadSucceed;
        }
    }

    public string Token
    {
       
        get
        {
            return token;
        }

        set
        {
            token = value;
        }
    }

    public string PayToken
    {
        get
        {
            return payToken;
        }
    }
    public string SdkPf
    {
        get
        {
            return sdkPf;
        }
    }

    public string SdkPfKey
    {
        get
        {
            return sdkPfKey;
        }
    }

    public string RefreshToken
    {
        get
        {
            return refreshToken;
        }
    }

    public int IsAdult
    {
        get
        {
            return isAdult;
        }
    }

    public string Isqq
    {
        get
        {
            return isqq;
        }
    }

    public string ParamLogin
    {
        get
        {
            return paramLogin;
        }
    }

    private string platformSrc;
    private int priceExchange = 0;
    private string billNoExchange = "";
    private string titleExchange = "";
    /// <summary>
    /// Write-only property; platformSrc can be read only inside this class.
    /// </summary>
    public string PlatformSource
    {
        set
        {
            this.platformSrc = value;
        }
    }

    public virtual void Init(int appId, string appIdStr, string appKey, string sendMsgNotiClass)
    {

    }

    public virtual void UidCallBack(string uid)
    {

    }

    /// <summary>
    /// Only stores the callback. It runs later, when OnLogout(string) is called.
    /// </summary>
    public virtual void Logout(LogoutCallback call)
    {
		logoutCallback = call;
    }

    /// <summary>
    /// Stores the callbacks and overwrites any pair still pending. Subclasses start the actual SDK
    /// login.
    /// </summary>
    public virtual void Login(LoginCallback cbSucc, LoginCallback cbFail)
    {		
        this.loginSuccCallback = cbSucc;
        this.loginFailCallback = cbFail;
    }

	public virtual void GetLoginInfor()
	{

	}

	public virtual void CreateRole(string para)
	{

	}

	public virtual void ResponseEscape()
	{

	}

	public virtual void Logout()
	{

	}

    /// <summary>
    /// 平台下单接口
    /// </summary>
    /// <param name="payJson"></param>
    public virtual void ExchangeGoods(string payJson)
	{

	}

    /// <summary>
    /// 角色信息更新上报
    /// </summary>
    public virtual void UpdateRoleInfo(string roleJson)
	{

	}

    public virtual void OnDylibLoadSucceed()
    {
        this.DylibLoadSucceed = true;
		Mogo.Util.LoggerHelper.Info("sdk dylib load");
    }

	/// <summary>
	/// The login notice is saved before any callback runs, so a callback can read ParamLogin.
	/// </summary>
	public virtual void OnLogin(bool succ, string paramNoti)
    {
		UnityEngine.Debug.Log("============do base" + succ);
        this.paramLogin = paramNoti;
        UnityEngine.Debug.Log("OnLogin    paramLogin  -->" + paramLogin);
        if (succ)
        {
            if (this.loginSuccCallback != null)
                this.loginSuccCallback();
        }
        else
        {
            if (this.loginFailCallback != null)
                this.loginFailCallback();
        }
        // Cleared after the callback runs, so each Login gets at most one answer. If a callback
        // calls Login again, the new callbacks it stores are wiped here.
        this.loginSuccCallback = null;
        this.loginFailCallback = null;

        if (succ)
        {

			Mogo.Util.LoggerHelper.Info("sdk OnLogin succ");
        }
        else
        {
            
			Mogo.Util.LoggerHelper.Info("sdk OnLogin fail");
        }
    }

    /// <summary>
    /// Clears the pending login callbacks, token and paramLogin. It leaves payToken and the other
    /// fields unchanged and does not run logoutCallback.
    /// </summary>
    public virtual void OnLogout()
    {
        this.loginSuccCallback = null;
        this.loginFailCallback = null;
        token = "";
        paramLogin = "";
        
		Mogo.Util.LoggerHelper.Info("sdk OnLogout");
    }	

	/// <summary>
	/// The suc argument is ignored. logoutCallback is not cleared, so it runs on every call until
	/// Logout(call) replaces it.
	/// </summary>
	public virtual void OnLogout(string suc)
    {
		if (this.logoutCallback != null)
			logoutCallback();
	}

    /// <summary>
    /// 平台下单结果回调成功，value值为 ｛"idx":"商品ID"，"goodsid":"商品ID","title":"商品名","desc":"商品描述" ,"count":"商品数量",
    /// "price":"单价，单位：人民币分","bill_no":"订单ID"｝
    /// </summary>
    /// <param name="value"></param>
    public virtual void OnPayResultSuccess(string value)
	{

	}

    /// <summary>
    /// 平台下单结果回调失败，value值为 ｛"res_code":"错误码"，"desc":"错误描述"｝
    /// </summary>
    /// <param name="value"></param>
    public virtual void OnPayResultFailed(string value)
	{

	}

    /// <summary>
    /// 获取用户身份信息
    /// </summary>
    /// <param name="arr_roleInfor"></param>
    public virtual void InitRoleInfor(string[] arr_roleInfor)
	{

	}

	public virtual void CreateRoleInfor(string[] arr_roleInfor)
    {

    }

    /// <summary>
    /// 显示平台客服Bar（gameconfig配置一般都为TRUE）
    /// </summary>
    public virtual void ShowSDKToolBar()
	{

	}

    /// <summary>
    /// 设置界面上报服务器接口
    /// </summary>
    public virtual void SDKEventPoint(string eventType)
    {

    }

    /// <summary>
    /// 游戏退出平台
    /// </summary>
    public virtual void QuitGame()
	{
		// Defers to exit_control.instance.ShowExit when an instance exists; otherwise it quits
		// immediately.
		if (exit_control.instance != null)
			exit_control.instance.ShowExit();
		else 
			UnityEngine.Application.Quit();
	}

	/// <summary>
	/// 游戏开始锁屏
	/// </summary>
	public virtual void NoLockScreen()
	{
        // The base version only logs; subclasses supply the platform call.
        UnityEngine.Debug.Log("PlatformSdkConnector-->NoLockScreen() ");
	}

	/// <summary>
	/// 进入游戏开始上报
	/// </summary>
	public virtual void RoleEnterGame(string roleInfo)
	{

	}

	/// <summary>
	/// 角色等级上报
	/// </summary>
	public virtual void RoleLevelReport(string roleInfo)
	{

	}

    /// <summary>
    /// 点击个人中心（进入平台设置界面）
    /// </summary>
    public virtual void OnClickUserCenter()
    {

    }

    /// <summary>
    /// ItunesInit and ItunesPay are empty here and do nothing unless a subclass overrides them.
    /// </summary>
    public virtual void ItunesInit()
    {

    }

    public virtual void ItunesPay(string payInfo)
    {

    }
}
#pragma warning restore 1591
