/*
 * Runs the login screen. Start waits for the asset bundle system, loads a backdrop scene and
 * music, then either starts an SDK login through SystemManager or builds the cipher pair on
 * ClientHandle and, if servers are already listed, shows the wait view. A server is picked through
 * GetServerByType, which reads the "lastLogin" PlayerPrefs id and falls back to the last entry of
 * SystemManager.serverData. The picked id goes into SystemManager.sid, and its URL from
 * SystemManager.serverList goes to DoEnter. When the server accepts the login, OnLoginResOk sorts
 * the characters and StartLogin plays a CG and loads the character-creation scene.
 */
using AssetBundles;
using LitJson;
using Mogo.Util;
using NetSocket;
using NetSocket.Request;
using NetworkManager;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginPanel : MonoBehaviour
{
    public UIInput _username;

	public UIInput _password;

	public UIInput _reg_username;

	public UIInput _reg_password;

	public UIInput _reg_rpassword;

	public UITexture background;

	public GameObject bg;

	public GameObject login;

	public GameObject server;

	public GameObject reg;

	public GameObject waitPanel;

	public GameObject notice;

	public GameObject tips;

	public GameObject diaglog;

	public UIToggle toggle_tmp;

	public UIButton btn_tmp;

	public UIToggle btn_lastLogin;

	public UIToggle btn_tuijian;

	public UILabel quick_label;

	public GameObject toggleParent;

	public GameObject btnParent;

	public GameObject btn_Login;

	/// <summary>
	/// Number of ten-server page toggles. ShowServerArea sets it to the ceiling of serverData.Count
	/// / 10; the value 1 holds only until then.
	/// </summary>
	private int serverArea = 1;

	public GameObject ReturnBtn;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before this panel wakes and after
	/// it is destroyed.
	/// </summary>
	private static LoginPanel _instance;

	/// <summary>
	/// Static, so it keeps its value when the panel is rebuilt: only the first ShowWait in a run
	/// opens the announcement, and later calls show waitPanel directly.
	/// </summary>
	public static bool AnouncementShowed;

	/// <summary>
	/// realtimeSinceStartup of the last accepted enter click. OnClickServers, OnClickQuickLogin,
	/// OnClickLastLogin and OnClickTuijian all share it, so any accepted click blocks all four for
	/// one second.
	/// </summary>
	private float cacheServer;

	/// <summary>
	/// Seconds left before Update hides tips; zero means no countdown is running.
	/// </summary>
	private float tipsRemain;

	public UILabel AnounceMentContent;

	/// <summary>
	/// One label per announcement tab. ClickAnounceButton parses each label's parent GameObject
	/// name as a 1-based index into content.
	/// </summary>
	public UILabel[] ButtonLable;

	/// <summary>
	/// Filled together with content from the announcement JSON. While both arrays are non-empty,
	/// ShowAnouncement skips the download and reuses them.
	/// </summary>
	public string[] title;

	public string[] content;

	private string channelDir = "Channels/normal";

	/// <summary>
	/// Movie name that PlayCgInternal passes to PlayCgWithName.
	/// </summary>
	public string path;

	public LoginPanel()
	{
	}

	public static LoginPanel Instance
	{
		get
		{
			return LoginPanel._instance;
		}
	}

	private void Awake()
	{
		LoginPanel._instance = this;
	}

	private void Start()
	{
		PlatformSdkManager.Instance.SDKEventPoint("Game_Login_Start");
		base.StartCoroutine(this.LoadScene("loginland"));
		base.StartCoroutine(this.PlayMusic());
		this.ReturnBtn.SetActive(true);
		// In SDK mode no cipher pair is built here; the login runs through SystemManager instead.
		if (SystemManager.instance.isLoginSDK)
		{
			// With no stored username and no connector parameter, the sentinel "getlist" goes in
			// all three JSON fields. The click handlers test for this same pair, and OnClickRetrun
			// writes it back.
			if (SystemManager.Username.IsNullOrEmpty<string>())
			{
				if (PlatformSdkManager.Instance.Connector.ParamLogin.IsNullOrEmpty<string>())
				{
					base.StartCoroutine(SystemManager.instance._SDKDoLogin("{\"uid\":\"getlist\",\"token\":\"getlist\",\"channelid\":\"getlist\"}"));
				}
				else
				{
					SystemManager.instance.SDKDoLogin();
				}
			}
			else if (PlatformSdkManager.Instance.Connector.ParamLogin.IsNullOrEmpty<string>())
			{
				base.StartCoroutine(SystemManager.instance._SDKDoLogin(string.Concat(new string[]
				{
					"{\"uid\":\"",
					SystemManager.Username,
					"\",\"token\":\"",
					SystemManager.Password,
					"\",\"channelid\":\"",
					SystemManager.SDKCID,
					"\"}"
				})));
			}
			else
			{
				SystemManager.instance.SDKDoLogin();
			}
		}
		else
		{
			// ShowWait rebuilds serverList from serverData, so it runs here only when the list
			// already has entries; securitySet runs either way.
			if (SystemManager.serverList != null && SystemManager.serverList.Count > 0)
			{
				this.ShowWait();
			}
			this.securitySet();
		}
	}

	/// <summary>
	/// Polls each frame until the bundle system is ready, then creates the scene and waits for
	/// IsDone. Afterwards it asks terrainWorldManager, if present, to unload the same scene name.
	/// </summary>
	private IEnumerator LoadScene(string sceneName)
	{
		while (!GameManager.AssetbundleNewInitialized)
		{
			yield return null;
		}
		if (string.IsNullOrEmpty(sceneName))
		{
			Debug.Log(sceneName + " obj is empty");
		}
		else
		{
			AssetBundles.ABLoadInfo operation = GameManager.assetBundleNew.CreatScene(sceneName, true, true, false, true);
			while (!operation.IsDone)
			{
				yield return null;
			}
			if (GameManager.terrainWorldManager != null)
			{
				GameManager.terrainWorldManager.UnloadScene(sceneName);
			}
		}
		yield break;
	}

	/// <summary>
	/// Waits on the same readiness flag before starting the persistent "loginmusic" sound, which
	/// StartLogin later stops by that name.
	/// </summary>
	private IEnumerator PlayMusic()
	{
		while (!GameManager.AssetbundleNewInitialized)
		{
			yield return null;
		}
		GameManager.audioManager.PlayPeristSoundWithName("loginmusic", "mx_login", true, false);
		yield break;
	}

	/// <summary>
	/// NGUI calls this for the toggle turning off as well as the one turning on. Only the one whose
	/// value is true acts, and names other than the two shown are ignored.
	/// </summary>
	public void OnToggleLogReg()
	{
		if (UIToggle.current.value)
		{
			if (UIToggle.current.name == "tog_login")
			{
				this.reg.SetActive(false);
				this.login.SetActive(true);
			}
			else if (UIToggle.current.name == "tog_reg")
			{
				this.reg.SetActive(true);
				this.login.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Builds two separate Crypt objects from the same key and type, each from its own MsgStream,
	/// so encrypt and decrypt never share a stream.
	/// </summary>
	private void securitySet()
	{
		MsgStream msgStream = new MsgStream();
		msgStream.WriteBytesText(SystemManager.instance.Securitykey);
		Crypt encrypt = this.createCrypt(SystemManager.instance.Securitytype, msgStream, msgStream.OutByte());
		ClientHandle.encrypt = encrypt;
		MsgStream msgStream2 = new MsgStream();
		msgStream2.WriteBytesText(SystemManager.instance.Securitykey);
		Crypt decrypt = this.createCrypt(SystemManager.instance.Securitytype, msgStream2, msgStream2.OutByte());
		ClientHandle.decrypt = decrypt;
	}

	/// <summary>
	/// Returns null when Init reports failure, so a caller gets either a ready Crypt or null.
	/// </summary>
	public Crypt createCrypt(int type, MsgStream data, byte[] b)
	{
		Crypt result = new Crypt();
		if (!result.Init(type, data, b))
		{
			result = null;
		}
		return result;
	}

	public void OnClickServer()
	{
		// ShowServerList names buttons "Btn_" + sid, so stripping the prefix yields the id; for
		// example "Btn_12" gives 12. Convert.ToInt32 throws on a non-numeric rest.
		int num = Convert.ToInt32(UIButton.current.name.Replace("Btn_", string.Empty));
		PlayerPrefs.SetInt("lastLogin", num);
		SystemManager.sid = num;
		if (this.server.activeSelf)
		{
			this.server.SetActive(false);
		}
		// GetServerByType reads back the id just saved, so the label shows the chosen server's
		// name when that sid is in serverData. This handler only records the choice; it does not
		// enter the server.
		this.quick_label.text = this.GetServerByType("lastLogin")["srv_name"].Value;
		PlatformSdkManager.Instance.SDKEventPoint("Game_OnClick_Chose_Server");
	}

	public void OnClickServers()
	{
		// With the sentinel credentials, no server is entered and DoJoinGameEx runs again.
		if (SystemManager.Username == "getlist" && SystemManager.Password == "getlist")
		{
			SystemManager.instance.DoJoinGameEx();
		}
		else if (Time.realtimeSinceStartup - this.cacheServer > 1f)
		{
			this.cacheServer = Time.realtimeSinceStartup;
			int num = Convert.ToInt32(UIButton.current.name.Replace("Btn_", string.Empty));
			// An id not in serverList is ignored, but the analytics event is still sent.
			if (SystemManager.serverList.ContainsKey(num))
			{
				SystemManager.sid = num;
				PlayerPrefs.SetInt("lastLogin", num);
				base.StartCoroutine(SystemManager.instance.DoEnter(SystemManager.serverList[num]));
			}
			PlatformSdkManager.Instance.SDKEventPoint("Game_OnClick_Enter_Server");
		}
	}

	public void OnClickServerListClose()
	{
		this.server.SetActive(false);
	}

	public void OnClickClose()
	{
		base.gameObject.SetActive(false);
	}

	public void DoLogin()
	{
		// Both fields must be non-empty; empty input does nothing and shows no tip.
		if (!string.IsNullOrEmpty(this._username.value) && !string.IsNullOrEmpty(this._password.value))
		{
			base.StartCoroutine(SystemManager.instance._DoLogin());
		}
	}

	public void OnClickSelectServer()
	{
		NGUITools.SetActive(this.server, true);
		NGUITools.SetActive(this.login, false);
		NGUITools.SetActive(this.reg, false);
		this.ShowServerArea();
	}

	public void ShowWait()
	{
		// The announcement opens only the first time; otherwise the wait panel shows at once. The
		// notice close handlers show waitPanel later.
		if (!LoginPanel.AnouncementShowed)
		{
			LoginPanel.AnouncementShowed = true;
			base.StartCoroutine(this.ShowAnouncement(true));
		}
		else
		{
			this.waitPanel.SetActive(true);
		}
		NGUITools.SetActive(this.bg, false);
		NGUITools.SetActive(this.login, false);
		NGUITools.SetActive(this.reg, false);
		this.quick_label.text = this.GetServerByType("lastLogin")["srv_name"].Value;
		// Cleared and refilled on each call, so serverList maps every sid in serverData to its
		// url.
		SystemManager.serverList.Clear();
		for (int i = 0; i < SystemManager.serverData.Count; i++)
		{
			SystemManager.serverList.Add(SystemManager.serverData[i]["sid"].AsInt, SystemManager.serverData[i]["url"].Value);
		}
		SystemManager.instance.DoJoinGameEx();
	}

	public void OnClickQuickLogin()
	{
		if (Time.realtimeSinceStartup - this.cacheServer > 1f)
		{
			this.cacheServer = Time.realtimeSinceStartup;
			PlatformSdkManager.Instance.SDKEventPoint("Game_OnClick_Quick_Login");
			if (SystemManager.Username == "getlist" && SystemManager.Password == "getlist")
			{
				SystemManager.instance.DoJoinGameEx();
			}
			else
			{
				// GetServerByType is called twice. If the first call has to write the fallback id,
				// the second finds that id. The sid must also be a key of serverList.
				SystemManager.sid = this.GetServerByType("lastLogin")["sid"].AsInt;
				SystemManager.server_name = this.GetServerByType("lastLogin")["srv_name"].Value;
				DebugTrace.Log("Login:  sid:" + SystemManager.sid + " serverName:" + SystemManager.server_name);
				base.StartCoroutine(SystemManager.instance.DoEnter(SystemManager.serverList[SystemManager.sid]));
			}
		}
	}

	private void ShowServerArea()
	{
		for (int i = 0; i < this.toggleParent.transform.childCount; i++)
		{
			// Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
			// stable during this loop.
			UnityEngine.Object.DestroyObject(this.toggleParent.transform.GetChild(i).gameObject);
		}
		// For example, 23 servers give ceil(2.3) = 3 toggles. They are created from k = 3 down to
		// 1, named Toggle_3 to Toggle_1, with ranges 21-30, 11-20 and 1-10.
		this.serverArea = (int)Math.Ceiling((double)SystemManager.serverData.Count / 10.0);
		for (int k = this.serverArea; k > 0; k--)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.toggle_tmp.gameObject);
			NGUITools.SetActive(gameObject, true);
			gameObject.name = "Toggle_" + k;
			gameObject.transform.parent = this.toggleParent.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.GetComponentInChildren<UILabel>().text = string.Concat(new object[]
			{
				"双线",
				(k - 1) * 10 + 1,
				"-",
				k * 10,
                "服"
			});
		}
		// Asks the grid to lay out the new children on its next update.
		this.toggleParent.GetComponent<UIGrid>().repositionNow = true;
		this.ShowServerList(0);
		this.btn_lastLogin.GetComponentInChildren<UILabel>().text = this.GetServerByType("lastLogin")["srv_name"].Value;
	}

	/// <summary>
	/// type is a PlayerPrefs key holding a sid. When the key is missing, not positive, or matches
	/// no sid, the last serverData entry's sid is saved under "lastLogin" whatever type was, and
	/// that entry is returned. The fallback needs serverData to be non-empty.
	/// </summary>
	public JSONNode GetServerByType(string type)
	{
		if (PlayerPrefs.HasKey(type) && PlayerPrefs.GetInt(type) > 0)
		{
			for (int i = 0; i < SystemManager.serverData.Count; i++)
			{
				if (SystemManager.serverData[i]["sid"].AsInt == PlayerPrefs.GetInt(type))
				{
					return SystemManager.serverData[i];
				}
			}
		}
		PlayerPrefs.SetInt("lastLogin", SystemManager.serverData[SystemManager.serverData.Count - 1]["sid"].AsInt);
		return SystemManager.serverData[SystemManager.serverData.Count - 1];
	}

	public void OnClickServerList()
	{
		if (UIToggle.current.value)
		{
			// "Toggle_k" maps to page k - 1; for example, Toggle_2 gives page 1.
			string text = UIToggle.current.name.Replace("Toggle_", string.Empty);
			int page = text.ToInt() - 1;
			this.ShowServerList(page);
		}
	}

	public void OnClickLastLogin()
	{
		if (Time.realtimeSinceStartup - this.cacheServer > 1f)
		{
			this.cacheServer = Time.realtimeSinceStartup;
			PlatformSdkManager.Instance.SDKEventPoint("Game_OnClick_Last_Login");
			if (SystemManager.Username == "getlist" && SystemManager.Password == "getlist")
			{
				SystemManager.instance.DoJoinGameEx();
			}
			else
			{
				SystemManager.sid = this.GetServerByType("lastLogin")["sid"].AsInt;
				SystemManager.server_name = this.GetServerByType("lastLogin")["srv_name"].Value;
				base.StartCoroutine(SystemManager.instance.DoEnter(SystemManager.serverList[SystemManager.sid]));
			}
		}
	}

	public void OnClickCloseNotice()
	{
		this.notice.SetActive(false);
		// The wait panel comes back only when neither the login nor the register form is open.
		if (!this.login.gameObject.activeSelf && !this.reg.gameObject.activeSelf)
		{
			this.waitPanel.SetActive(true);
		}
	}

	private void ShowServerList(int page)
	{
		for (int i = 0; i < this.btnParent.transform.childCount; i++)
		{
			UnityEngine.Object.DestroyObject(this.btnParent.transform.GetChild(i).gameObject);
		}
		// Starts at Count - 1 - page * 10 and lists every entry down to index 0, newest first.
		// With 23 servers, page 0 builds 23 buttons and page 1 builds 13 (indices 12 to 0).
		for (int k = SystemManager.serverData.Count - 1 - page * 10; k >= 0; k--)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.btn_tmp.gameObject);
			gameObject.transform.parent = this.btnParent.transform;
			NGUITools.SetActive(gameObject, true);
			gameObject.name = "Btn_" + SystemManager.serverData[k]["sid"].Value;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.GetComponentInChildren<UILabel>().text = SystemManager.serverData[k]["srv_name"].Value;
		}
		this.btnParent.GetComponent<UIGrid>().repositionNow = true;
		this.InitTuijian();
	}

	private void InitTuijian()
	{
		// The recommended server is the last entry of serverData, the same entry GetServerByType
		// falls back to.
		this.btn_tuijian.GetComponentInChildren<UILabel>().text = SystemManager.serverData[SystemManager.serverData.Count - 1]["srv_name"].Value;
	}

	public void OnClickTuijian()
	{
		if (Time.realtimeSinceStartup - this.cacheServer > 1f)
		{
			this.cacheServer = Time.realtimeSinceStartup;
			PlatformSdkManager.Instance.SDKEventPoint("Game_OnClick_TuiJian_Login");
			if (SystemManager.Username == "getlist" && SystemManager.Password == "getlist")
			{
				SystemManager.instance.DoJoinGameEx();
			}
			else
			{
				SystemManager.sid = SystemManager.serverData[SystemManager.serverData.Count - 1]["sid"].AsInt;
				SystemManager.server_name = SystemManager.serverData[SystemManager.serverData.Count - 1]["srv_name"].Value;
				base.StartCoroutine(SystemManager.instance.DoEnter(SystemManager.serverList[SystemManager.sid]));
			}
		}
	}

	public void OnLoginResOk(s2c_ret_login msg)
	{
		// Characters are stored and StartLogin runs only when the reply carries a list; the server
		// version is requested either way.
		if (msg.chas != null)
		{
			SystemManager.instance.mCharList = msg.chas;
			SystemManager.instance.mCharList.Sort(delegate(CharInfo small, CharInfo big)
			{
				// Sorts newest first by last: values 5, 9, 2 become 9, 5, 2.
				return big.last.CompareTo(small.last);
			});
			NGUITools.SetActive(this.server, false);
			MsgManager.instance.Requie_WorldCount();
			if (Instance != null)
			{
				// Started by name, so StopCoroutine("StartLogin") can stop it.
				base.StartCoroutine("StartLogin");
			}
		}
		MsgManager.instance.Requie_ServerVer();
	}

	private IEnumerator StartLogin()
	{
		// Ends the login music and releases map bundles before the CG starts.
		GameManager.audioManager.StopPersistAudio("loginmusic");
		GameManager.audioManager.ClearAllPersistSound();
		AssetBundleManagerNew.ReleaseMapRelevantBundle();
		this.PlayCg(SystemManager.sid);
		// Waits until the CG view reports shown. land0 creation is then started without waiting
		// for it.
		while (!GameManager.MovieUgui.scrMedia.IsCgShown)
		{
			yield return null;
		}
		GameManager.assetBundleNew.CreatScene("land0", true, true, false, false);
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Start");
		SystemManager.Loading.UpadteStep(1, 8, false);
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_1");
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_2");
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_3");
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_4");
		SystemManager.Loading.UpadteStep(2, 8, false);
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_5");
		// Waits for the CG to end, plus one more frame, then until the character-creation level
		// can be loaded, before loading it asynchronously.
		while (!GameManager.MovieUgui.cgEnd)
		{
			yield return null;
		}
		yield return null;
		while (!Application.CanStreamedLevelBeLoaded(SystemManager.charCreateLevel))
		{
			yield return null;
		}
		SystemManager.Loading.UpadteStep(6, 8, false);
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_6");
		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(SystemManager.charCreateLevel);
		yield return asyncOperation;
		PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_7");
		yield break;
	}

	public void OnClickReg()
	{
		// Any empty field aborts silently. Only the username's length is checked: fewer than 4
		// characters is rejected unless it is exactly "1".
		if (this._reg_username.value.IsNullOrEmpty<string>() || this._reg_password.value.IsNullOrEmpty<string>() || this._reg_rpassword.value.IsNullOrEmpty<string>())
		{
			return;
		}
		if (this._reg_password.value != this._reg_rpassword.value)
		{
			this.ShowTips("输入密码不一致", 3);
			return;
		}
		if (this._reg_username.value.Length < 4 && this._reg_username.value != "1")
		{
			this.ShowTips("密码或账号最短为4位", 3);
			return;
		}
		this.ShowTips("请稍后", 3);
		base.StartCoroutine(this.DoReg());
	}

	/// <summary>
	/// Posts the form to Reg_url. A network error shows nothing; any reply other than res "1" shows
	/// the other tip.
	/// </summary>
	private IEnumerator DoReg()
	{
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("passport", string.Empty);
		wwwForm.AddField("username", this._reg_username.value);
		wwwForm.AddField("name", this._reg_username.value);
		wwwForm.AddField("password", this._reg_password.value);
		WWW www = new WWW(SystemManager.instance.Reg_url, wwwForm);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			JSONNode jsonnode = JSONNode.Parse(www.text);
			if (jsonnode != null && jsonnode["res"].Value == "1")
			{
				// Copies the new credentials into the login fields, waits 3 seconds, then runs
				// _DoLogin and waits for it to finish.
				this._username.value = this._reg_username.value;
				this._password.value = this._reg_password.value;
				yield return new WaitForSeconds(3f);
				yield return base.StartCoroutine(SystemManager.instance._DoLogin());
				this.ShowTips("请稍后", 3);
			}
			else
			{
				this.ShowTips("账号重复", 3);
			}
		}
		yield break;
	}

	private void Update()
	{
		// Counts down only while positive; the tip hides once the remaining time drops below zero.
		if (this.tipsRemain > 0f)
		{
			this.tipsRemain -= Time.deltaTime;
			if (this.tipsRemain < 0f)
			{
				this.tips.SetActive(false);
				this.tipsRemain = 0f;
			}
		}
	}

	/// <summary>
	/// time is in whole seconds. An empty string changes nothing, leaving any current tip and its
	/// timer alone.
	/// </summary>
	public void ShowTips(string str, int time = 3)
	{
		if (!str.IsNullOrEmpty<string>())
		{
			this.tipsRemain = (float)time;
			this.tips.SetActive(true);
			this.tips.GetComponentInChildren<UILabel>().text = str;
		}
	}

	/// <summary>
	/// Unlike tips, the dialog has no timer; only OnClickDiaglogOk closes it.
	/// </summary>
	public void Showdiaglog(string str)
	{
		if (!str.IsNullOrEmpty<string>())
		{
			this.diaglog.SetActive(true);
			this.diaglog.GetComponentInChildren<UILabel>().text = str;
		}
	}

	public void OnClickDiaglogOk()
	{
		this.diaglog.SetActive(false);
	}

	public void OnClickNotice()
	{
		// Toggles the notice: closing it may show waitPanel, and opening it hides waitPanel.
		if (this.notice.activeSelf)
		{
			this.notice.SetActive(false);
			if (!this.login.gameObject.activeSelf && !this.reg.gameObject.activeSelf)
			{
				this.waitPanel.SetActive(true);
			}
		}
		else
		{
			base.StartCoroutine(this.ShowAnouncement(true));
			this.waitPanel.SetActive(false);
		}
	}

	public void OnClickRetrun()
	{
		// Clears the fields and restores the sentinel credentials, so later enter clicks take the
		// DoJoinGameEx path.
		PlatformSdkManager.Instance.LogOutCallBack();
		this._username.value = string.Empty;
		this._password.value = string.Empty;
		SystemManager.Username = "getlist";
		SystemManager.Password = "getlist";
		PlatformSdkManager.Instance.OnClickLogout();
	}

	/// <summary>
	/// Only reads and writes channelDir; nothing else in this class uses it.
	/// </summary>
	public string ChannelDir
	{
		set
		{
			this.channelDir = value;
		}
		get
		{
			return this.channelDir;
		}
	}

	private IEnumerator ShowAnouncement(bool isShow)
	{
		if (isShow)
		{
			// Downloads only while either array is empty. A download error, empty text or parse
			// exception shows waitPanel (unless a form is open) and ends without opening the
			// notice.
			if (this.title.Length == 0 || this.content.Length == 0)
			{
				string url = UpdateManager.anounceMentPath;
				WWW w = new WWW(url);
				while (!w.isDone)
				{
					yield return null;
				}
				if (w.error != null)
				{
					Debug.LogError("download announcement + " + w.error.ToString());
					w.Dispose();
					w = null;
					if (!this.login.gameObject.activeSelf && !this.reg.gameObject.activeSelf)
					{
						this.waitPanel.SetActive(true);
					}
					yield break;
				}
				string text = w.text;
				if (text == string.Empty)
				{
					if (w.assetBundle != null)
					{
						w.assetBundle.Unload(false);
					}
					this.notice.SetActive(false);
					if (!this.login.gameObject.activeSelf && !this.reg.gameObject.activeSelf)
					{
						this.waitPanel.SetActive(true);
					}
					yield break;
				}
				if (w.assetBundle != null)
				{
					w.assetBundle.Unload(false);
				}
				w.Dispose();
				w = null;
				try
				{
					// The reply must be a JSON array of objects with "type" and
					// "anouncement_content" strings, one per tab.
					JsonData jsonData = JsonMapper.ToObject(text);
					this.title = new string[jsonData.Count];
					this.content = new string[jsonData.Count];
					for (int i = 0; i < jsonData.Count; i++)
					{
						this.title[i] = (string)jsonData[i]["type"];
						this.content[i] = (string)jsonData[i]["anouncement_content"];
					}
				}
				catch (Exception e)
				{
					LoggerHelper.Except(e, null);
					if (!this.login.gameObject.activeSelf && !this.reg.gameObject.activeSelf)
					{
						this.waitPanel.SetActive(true);
					}
					yield break;
				}
			}
			// Hides every tab, then shows the first title.Length of them with their titles;
			// surplus titles get no tab.
			for (int j = 0; j < this.ButtonLable.Length; j++)
			{
				this.ButtonLable[j].transform.parent.gameObject.SetActive(false);
				if (j < this.title.Length)
				{
					this.ButtonLable[j].text = this.title[j];
					this.ButtonLable[j].transform.parent.gameObject.SetActive(true);
				}
			}
		}
		// The first tab is selected even when isShow is false.
		this.ClickAnounceButton(this.ButtonLable[0].transform.parent.gameObject);
		this.notice.SetActive(true);
		this.AnounceMentContent.ResizeCollider();
		yield break;
	}

	public void ClickAnounceButton(GameObject obj)
	{
		// The tab's name is a 1-based index; for example, "2" shows content[1]. The scroll view is
		// reset to the top first.
		int num = int.Parse(obj.name);
		UIScrollView uiscrollView = this.AnounceMentContent.transform.parent.GetComponent("UIScrollView") as UIScrollView;
		if (uiscrollView != null)
		{
			uiscrollView.SetDragAmount(0f, 0f, false);
		}
		this.AnounceMentContent.text = this.content[num - 1];
		this.AnounceMentContent.ResizeCollider();
		this.AnounceMentContent.autoResizeBoxCollider = true;
	}

	private void PlayCg(int sid)
	{
		if (GameManager.MovieUgui != null)
		{
			GameManager.MovieUgui.scrMedia.SetCgShow(true);
		}
		// SetCgShow is set on every call, while PlayCgInternal may skip the movie.
		this.PlayCgInternal(sid);
	}

	private void PlayCgInternal(int sid)
	{
		LoggerHelper.Info("play cg internal " + sid, true);
		string key = sid.ToString();
		// The sid string is used as a PlayerPrefs key, so the movie plays at most once per sid on
		// a device.
		if (PlayerPrefs.HasKey(key))
		{
			return;
		}
		PlayerPrefs.SetString(key, "1");
		if (GameManager.MovieUgui != null)
		{
			GameManager.MovieUgui.PlayCgWithName(this.path, null);
		}
	}

	private void OnDestroy()
	{
		LoginPanel._instance = null;
	}
}
