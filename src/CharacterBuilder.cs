/*
 * Runs the character select and character creation screen. It either lists the account's
 * characters or shows the creation form, loads the "land0" scene and a UI atlas, and moves a scene
 * camera to the model for the chosen class and sex. Scene objects are read by reflection from a
 * CharBuildSceneBinds component, using field names built from numbers such as "char_<carr>_<sex>";
 * that component is cached in charbuildBinds. The fields carr, sex, currPage and the last-toggle
 * names are shared by the UI handlers, and which panel is active decides how PlayCharacterAni
 * shows a model. Create and delete requests go through NetworkManager.ClientHandle; when
 * disconnected, each handler registers itself as EnterDo and starts a reconnect. DoBack leaves for
 * the login scene, and _DoEnterGame tears down the scene objects before entering the map.
 */
using UnityEngine;
using System.Collections;
using Mogo.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using AssetBundles;

public class CharacterBuilder : MonoBehaviour {
    public string maplevel = "FreedomStar";
    /// <summary>
    /// Scene name loaded asynchronously by DoBack when the player leaves this screen.
    /// </summary>
    public string loginlevel = "LoginStep";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so instance is null while no builder exists.
    /// </summary>
    private static CharacterBuilder _instance;

    public GameObject mCharBuilderPanel;

    public GameObject mCharChoosePanel;

    public GameObject mChar_1;
    public GameObject mChar_2;
    public GameObject mChar_3;
	/// <summary>
	/// Per-slot labels indexed by position in the sorted character list; ShowCharList turns one on
	/// when that character's blktm is still in the future, and checks the array length first.
	/// </summary>
	public UILabel[] mChar_c_blk;
    public UISprite ShareJob;
    public UILabel descLab1;
    /// <summary>
    /// Each entry is named by a class number as a string; setCurCarrAndDesc activates only the one
    /// whose name equals the selected carr.
    /// </summary>
    public GameObject[] Carrdesc;

    /// <summary>
    /// OnClickChar reads the list index from this toggle's name after the "char_c_" prefix, so slot
    /// names must end with the zero-based index into mCharList.
    /// </summary>
    public GameObject mChar_c_1;
    public UILabel mChar_c_1_job;
    public UILabel mChar_c_1_level;
    public UISprite mChar_c_1_head;
    public UILabel mChar_c_1_name;

    public UISprite mChar_c_1_camp;

    public GameObject mChar_c_2;
    public UILabel mChar_c_2_job;
    public UILabel mChar_c_2_level;
    public UISprite mChar_c_2_head;
    public UILabel mChar_c_2_name;

    public UISprite mChar_c_2_camp;

    public GameObject mChar_c_3;
    public UILabel mChar_c_3_job;
    public UILabel mChar_c_3_level;
    public UISprite mChar_c_3_head;
    public UILabel mChar_c_3_name;

    public UISprite mChar_c_3_camp;

    public UILabel mCharName;


    /// <summary>
    /// Child toggles here are named "btn_sex&lt;n&gt;"; the number after the prefix becomes sex.
    /// </summary>
    public GameObject sexToggleParent;
    /// <summary>
    /// Child toggles here are named "btn_job&lt;n&gt;"; the number after the prefix becomes carr.
    /// </summary>
    public GameObject carrToggleParent;
    /// <summary>
    /// Holds the "btn_good" and "btn_evil" toggles read by OnToggleCamp and OnClickRandomCamp.
    /// </summary>
    public GameObject campToggleParent;

    public UIInput playerName;

    public Camera UiCamera;

    public UIPanel mask;
    public UIPanel createBox;
    public UIPanel tipsPanel;
    public UILabel tipsText;
    public UIPanel delTip;

    float tipsTime = 0f;

    /// <summary>
    /// Scene fields use this value plus one, so sex 0 and 1 map to suffixes 1 and 2 in
    /// PlayCharacterAni.
    /// </summary>
    uint sex = 0;//M-0 W-1
    uint camp = 0;
    /// <summary>
    /// Parsed from the btn_job name; OnClickCreat refuses to send while it is 0.
    /// </summary>
    uint carr = 1;//1-4
    /// <summary>
    /// PlayCharacterAni also checks this value to decide whether to swap panels and play the class
    /// voice.
    /// </summary>
    uint currPage = 0;//1-chosePage 0-BuildPage

    public GameObject dragobj;
    public GameObject dragobj2;
    /// <summary>
    /// Enabled when PlayCameraAnim starts its 0.5 second tween and disabled again in
    /// StartPlayCameraAnim, so it is active only while the camera is moving.
    /// </summary>
    public BoxCollider CameraProcessMask;



    //站在展示区的角色
    public CharBuilderModelBag standCharParent;

    /// <summary>
    /// Gates OnDragObject; only OnJshowComplate2 sets it true, and onPlaycomplete resets it to
    /// false.
    /// </summary>
    private bool playdone = false;

    public static CharacterBuilder instance {
        get {
            return _instance; ;
        }
    }
    /// <summary>
    /// Set once a create request passes validation; _DoEnterGame then unloads models differently
    /// than when an existing character is entered.
    /// </summary>
    private bool isClickedCreat = false;
    private string charbuilderatlasname = "charbuilder_mx1_atlas";

    /// <summary>
    /// Id of the pending delayed FPS-check timer, with 0 meaning none; the callback and OnDestroy
    /// both reset it so the timer is never deleted twice.
    /// </summary>
    private uint fpsTimer;

    /// <summary>
    /// Filled lazily by FindGameBind; DoBack and DestroyChacterBuildScene set it back to null so no
    /// reference to a destroyed component is kept.
    /// </summary>
    private CharBuildSceneBinds charbuildBinds;

    void Awake() {
        // selectIndex is reset so the first entry of the sorted list is the default selection
        // until OnClickChar changes it.
        _instance = this.GetComponent<CharacterBuilder>();
        SystemManager.instance.selectIndex = 0;
    }

    /// <summary>
    /// Loads the builder atlas asynchronously. The callback points the head sprite atlas's
    /// replacement at the loaded atlas, which switches every sprite using that reference atlas. A
    /// null result is logged but still assigned.
    /// </summary>
    private void LoadCharBuildAtlas()
    {
        StartCoroutine(LuaPanelManager.Instance.LoadAtlas<UIAtlas>(charbuilderatlasname, (obj) => 
        {
            if (obj == null)
                UnityEngine.Debug.LogError("xiazai shibai==="+this.name.ToLower());
            LoggerHelper.Info("   download CharBuilder_Atlas over ");
            mChar_c_1_head.atlas.replacement = obj;
        }));
    }

    /// <summary>
    /// Clears the static instance, stops the FPS check and removes a still-pending delayed timer so
    /// its callback cannot run on a destroyed builder.
    /// </summary>
    void OnDestroy(){
        _instance = null;
        if (GameManager.Instance != null)
            GameManager.Instance.StopFpsCheck();
        if(fpsTimer != 0)
        {
            TimerHeap.DelTimer(fpsTimer);
            fpsTimer = 0;
        }
     }
	
	public void OnClickDel()
	{ 
		delTip.gameObject.SetActive(true);
	}

    /// <summary>
    /// Asks for confirmation first, then deletes the selected character. When disconnected, it sets
    /// the reconnect flags, registers itself as EnterDo so the delete is retried after DoEnter
    /// reconnects to the current server, and hides the dialog in both paths.
    /// </summary>
    public void OnClickSureDel()
    { 
		if (!NetworkManager.ClientHandle.IsConnected)
		{
	        NetworkManager.ClientHandle.needReConnect = true;
	        NetworkManager.ClientHandle.reChose = true;
			NetworkManager.ClientHandle.EnterDo = OnClickSureDel;
			
			StartCoroutine(SystemManager.instance.DoEnter(SystemManager.serverList[SystemManager.sid]));
		}
		else
		{
	    	NetSocket.Request.c2s_delete_char protoData = new NetSocket.Request.c2s_delete_char (); 
	        // selectIndex indexes the list as sorted by ShowCharList, so the cid belongs to the
	        // slot the player last chose.
	        protoData.cid = (uint)SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].cid;
	        NetworkManager.ClientHandle.Send ( protoData );
		}

		delTip.gameObject.SetActive(false);

    }
	public void OnClickCancelDel()
	{
		delTip.gameObject.SetActive(false);
	}

    /// <summary>
    /// Shows a tip text and sets tipsTime to 2.
    /// </summary>
    public void SetTips(string str)
    {
        tipsPanel.gameObject.SetActive(true);
        tipsText.text = str;
        tipsTime = 2f;
    }
    /// <summary>
    /// Starts the idle timer only when already connected, picks the page from the character count,
    /// resets audio, fills the slots, then starts the scene load, the atlas load and the UI preload
    /// in that order.
    /// </summary>
    void Start() {
		if (NetworkManager.ClientHandle.IsConnected)
		{
			StartCheckStayTime();
		}

        // With existing characters the choose page opens and currPage is 1; otherwise the creation
        // page opens with a random name.
        if (SystemManager.instance.mCharList.Count > 0)
        {
            NGUITools.SetActive(mCharChoosePanel, true);
            NGUITools.SetActive(mCharBuilderPanel, false);
            currPage = 1;
        }
        else
        {
            NGUITools.SetActive(mCharBuilderPanel, true);
            NGUITools.SetActive(mCharChoosePanel, false);
            currPage = 0;
            playerName.value = getPlayerName();
        }

        //背景音乐播放
        GameManager.audioManager.BlMusicStop = false;
        GameManager.audioManager.BlSoundStop = false;

        GameManager.audioManager.MusicVolume = 50;
        GameManager.audioManager.SoundVolume = 100;
        createBox.gameObject.SetActive(false);

        // Runs after currPage is set; with an empty list it also randomizes class and sex for the
        // creation form.
        ShowCharList();

        LoggerHelper.Info("  start down load CharBuilder_Atlas" + Time.realtimeSinceStartup);
        StartCoroutine(DoloadScene("land0"));

        LoadCharBuildAtlas();

        if(GameManager.Instance != null)
            GameManager.Instance.CacheShadow();

        if(PreLoadUIManager.Instance != null)
            PreLoadUIManager.Instance.StartPreloadUI();
    } 

    /// <summary>
    /// Advances the loading bar from step 7 to step 8 of 8 around the scene load, then shows a
    /// model once the scene objects exist. On the choose page that is the first listed character,
    /// otherwise the current carr and sex. The FPS check starts after a 2500 delay, and
    /// SetParticleUnshow is its callback.
    /// </summary>
    IEnumerator DoloadScene(string sceneName)
    {
        SystemManager.Loading.UpadteStep(7, 8, false);
        yield return StartCoroutine(LoadScene(sceneName));
        GameManager.audioManager.LoadMapMusics(0);
        SystemManager.Loading.UpadteStep(8, 8, false);

        PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_Step_8");
        if (currPage == 1)
        {

            // The list is already sorted by ShowCharList, so index 0 is the character with the
            // largest last value.
            StartCoroutine(PlayCharacterAni(SystemManager.instance.mCharList[0].carr, SystemManager.instance.mCharList[0].sex));
        }
        else
        {
            StartCoroutine(PlayCharacterAni((int)carr, (int)sex));
        }
        PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Load_End");
        
        fpsTimer = TimerHeap.AddTimer(2500, 0, () =>
        {
            GameManager.Instance.InitialFpsCheck(SetParticleUnshow, 10, 5, 10, true);
            this.fpsTimer = 0;
        });
    }

    /// <summary>
    /// Waits until the end of the frame, returns early on an empty name, then polls the scene
    /// handle every frame until IsDone before toggling the UI camera off and on.
    /// </summary>
    IEnumerator LoadScene(string sceneName)
    {
        yield return new WaitForEndOfFrame();
        if (string.IsNullOrEmpty(sceneName))
        {
            Debug.Log(sceneName + " obj is empty");
            yield break;
        }
        LoggerHelper.Info("begin load land" + sceneName + "" + Time.realtimeSinceStartup);
        var info = GameManager.assetBundleNew.CreatScene(sceneName, false, true);
        
        while (!info.IsDone)
            yield return null;
        UiCamera.enabled = false;
        UiCamera.enabled = true;

		if (GameManager.terrainWorldManager != null)
		{
			GameManager.terrainWorldManager.UnloadScene(sceneName);
			GameManager.terrainWorldManager.UnloadScene(sceneName);
		}
        LoggerHelper.Info("end load land" + sceneName + "" + Time.realtimeSinceStartup);
    }

    public void OnClickRandomName()
    { 
        playerName.value = getPlayerName();
        PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_RandName");
    }

    /// <summary>
    /// Builds a name by joining a random surname with a random given name; sex 0 draws from the boy
    /// list and any other value from the girl list.
    /// </summary>
    private string getPlayerName()
    {
        int index = 0;
        index = UnityEngine.Random.Range(0, SystemManager.database.Surname_surname_list.Count - 1);
        string surnameStr = SystemManager.database.Surname_surname_list[index];

        string nameStr = string.Empty;
        if (sex == 0)
        {
            index = UnityEngine.Random.Range(0, SystemManager.database.Surname_boyname_List.Count - 1);
            nameStr = SystemManager.database.Surname_boyname_List[index];
        }
        else
        {
            index = UnityEngine.Random.Range(0, SystemManager.database.Surname_girlname_List.Count - 1);
            nameStr = SystemManager.database.Surname_girlname_List[index];
        }
        return surnameStr + nameStr;
    }

    /// <summary>
    /// Adds a suffix only for positive values, so 2 gives "(2转)" and 0 gives an empty string.
    /// </summary>
    private string getCarrLvl(uint carrlvl)
    {
        string str = string.Empty;
        if (carrlvl > 0)
        {
            str = "(" + carrlvl + "转)";
        }
        return str;
    }
    /// <summary>
    /// Picks a random class and sex, then sets the toggles whose names match them and turns the
    /// others off. OnClickJob is a button-click handler that setting toggle values does not run, so
    /// the description is refreshed here directly. When the sex toggle was already on,
    /// InitialToggle syncs the fields and starts the animation, because the toggle's own handler is
    /// not relied on for that case.
    /// </summary>
    private void DoRandomCarr()
    {
        carr = (uint)UnityEngine.Random.Range(1, 4);
        // Integer Range excludes its upper bound, so this draws 1 to 999; values 1 to 499 set sex
        // to 1 and values 500 to 999 set sex to 0.
        int sexrandom = UnityEngine.Random.Range(1, 1000);
        if (sexrandom < 500) { sex=1; } else { sex=0; }
        bool bsame = false;
        UIToggle[] carrtoggles = carrToggleParent.GetComponentsInChildren<UIToggle>();
        UIToggle[] sextoggles = sexToggleParent.GetComponentsInChildren<UIToggle>();
        for (int i = 0; i < carrtoggles.Length; i++)
        {
            if (carrtoggles[i].name == "btn_job" + carr)
            {
                carrtoggles[i].value = true;
                carrtoggles[i].Set(true);
            }
            else
            {
                carrtoggles[i].value = false;
            }
        }
        for (int i = 0; i < sextoggles.Length; i++)
        {
            if (sextoggles[i].name == "btn_sex" + sex)
            {
                if (sextoggles[i].value == true)
                {
                    bsame = true;
                }
                sextoggles[i].value = true;
                sextoggles[i].Set(true);
            }
            else
            {
                sextoggles[i].value = false;
            }
        }
        setCurCarrAndDesc(carr);
        if (bsame)
            InitialToggle((int)carr, (int)sex);
    }


    /// <summary>
    /// Hides every slot, sorts the list, marks blocked characters, and then fills up to three slots
    /// by count. An empty list switches to the creation page with a random class. In the count
    /// branches, mChar_2 and mChar_3 are shown for the slots that have no character, and slot 1's
    /// toggle is forced on while the other two are turned off.
    /// </summary>
    public void ShowCharList(bool isdel=false)
    {
        LoggerHelper.Info("ShowCharList" + SystemManager.instance.mCharList.Count);
        mChar_1.SetActive(false);
        mChar_2.SetActive(false);
        mChar_3.SetActive(false);

        mChar_c_1.SetActive(false);
        mChar_c_2.SetActive(false);
        mChar_c_3.SetActive(false);

		// The comparison is reversed to sort in descending order: last values 5, 9, 7 become 9, 7,
		// 5.
		SystemManager.instance.mCharList.Sort((small, big) => { return big.last.CompareTo(small.last); });
		for (int i = 0;i < SystemManager.instance.mCharList.Count;i++){
			Mogo.Util.DebugTrace.Log("----------------bk" + SystemManager.instance.mCharList[i].blktm);
			Mogo.Util.DebugTrace.Log("----------------cu" + NetSocket.Connection.cur_server_tm);

			// Server time is divided by 1000 before the comparison: a server time of 5,000,000
			// becomes 5,000, so a blktm of 5,200 shows the label and 4,900 hides it.
			if(SystemManager.instance.mCharList[i].blktm > 0 && (long)SystemManager.instance.mCharList[i].blktm > NetSocket.Connection.cur_server_tm / 1000)//封號
			{
		       		if(mChar_c_blk != null && mChar_c_blk.Length > i)
					mChar_c_blk[i].gameObject.SetActive (true);
			}else
			{
		       		if(mChar_c_blk != null && mChar_c_blk.Length > i)
					mChar_c_blk[i].gameObject.SetActive (false);
			}
		}
        if (SystemManager.instance.mCharList.Count == 0)
        {
            NGUITools.SetActive(mCharChoosePanel, false);
            NGUITools.SetActive(mCharBuilderPanel, true);
            currPage = 0;
            DoRandomCarr();
        }
        else if (SystemManager.instance.mCharList.Count == 1)
        {
            mChar_2.SetActive(true);
            mChar_3.SetActive(true);

            mChar_c_1.SetActive(true);
            // If slot 1 is already on, the model is started here; otherwise only the toggle is
            // switched on and no animation is started in this method.
            if (mChar_c_1.GetComponent<UIToggle>().value)
            {
                StartCoroutine(PlayCharacterAni(SystemManager.instance.mCharList[0].carr, SystemManager.instance.mCharList[0].sex));
                mCharName.text = SystemManager.instance.mCharList[0].name;
            }
            else
            {
                mChar_c_1.GetComponent<UIToggle>().Set(true);
                mCharName.text = SystemManager.instance.mCharList[0].name;
            }
            mChar_c_2.GetComponent<UIToggle>().Set(false);
            mChar_c_3.GetComponent<UIToggle>().Set(false);

            mChar_c_1_job.text = SystemManager.database.GetLanguagePark("carr", "carr_" + SystemManager.instance.mCharList[0].carr);
            mChar_c_1_level.text = SystemManager.instance.mCharList[0].lvl + "级" + getCarrLvl(SystemManager.instance.mCharList[0].clvl);
            mChar_c_1_name.text = SystemManager.instance.mCharList[0].name;
            mChar_c_1_head.spriteName = "head_" + SystemManager.instance.mCharList[0].carr;

            // Camp 0 clears the icon; any other camp n uses the sprite "camp<n>".
            if (SystemManager.instance.mCharList[0].camp == 0) { mChar_c_1_camp.spriteName = ""; } else { mChar_c_1_camp.spriteName = "camp" + SystemManager.instance.mCharList[0].camp; }
        }
        else if (SystemManager.instance.mCharList.Count == 2)
        {
            mChar_3.SetActive(true);

            mChar_c_1.SetActive(true);
            if (mChar_c_1.GetComponent<UIToggle>().value)
            {
                StartCoroutine(PlayCharacterAni(SystemManager.instance.mCharList[0].carr, SystemManager.instance.mCharList[0].sex));
                mCharName.text = SystemManager.instance.mCharList[0].name;
            }
            else
            {
                mChar_c_1.GetComponent<UIToggle>().Set(true);
                mCharName.text = SystemManager.instance.mCharList[0].name;
            }
            mChar_c_2.GetComponent<UIToggle>().Set(false);
            mChar_c_3.GetComponent<UIToggle>().Set(false);

            mChar_c_1_job.text = SystemManager.database.GetLanguagePark("carr", "carr_" + SystemManager.instance.mCharList[0].carr);
            mChar_c_1_level.text = SystemManager.instance.mCharList[0].lvl + "级" + getCarrLvl(SystemManager.instance.mCharList[0].clvl);
            mChar_c_1_name.text = SystemManager.instance.mCharList[0].name;
            mChar_c_1_head.spriteName = "head_" + SystemManager.instance.mCharList[0].carr;

            if (SystemManager.instance.mCharList[0].camp == 0) { mChar_c_1_camp.spriteName = ""; } else { mChar_c_1_camp.spriteName = "camp" + SystemManager.instance.mCharList[0].camp; }

            mChar_c_2.SetActive(true);
            mChar_c_2_job.text = SystemManager.database.GetLanguagePark("carr", "carr_" + SystemManager.instance.mCharList[1].carr);
            mChar_c_2_level.text = SystemManager.instance.mCharList[1].lvl + "级" + getCarrLvl(SystemManager.instance.mCharList[1].clvl);
            mChar_c_2_name.text = SystemManager.instance.mCharList[1].name;
            mChar_c_2_head.spriteName = "head_" + SystemManager.instance.mCharList[1].carr;

            if (SystemManager.instance.mCharList[1].camp == 0) { mChar_c_2_camp.spriteName = ""; } else { mChar_c_2_camp.spriteName = "camp" + SystemManager.instance.mCharList[1].camp; }
        }
        else if (SystemManager.instance.mCharList.Count >= 3)
        {
            // Only the first three entries are displayed; a longer list is just logged.
            if (SystemManager.instance.mCharList.Count > 3)
            {
                LoggerHelper.Info("mCharList .count is not correct " + SystemManager.instance.mCharList.Count);
            }
            mChar_c_1.SetActive(true);
            if (mChar_c_1.GetComponent<UIToggle>().value)
            {
                StartCoroutine(PlayCharacterAni(SystemManager.instance.mCharList[0].carr, SystemManager.instance.mCharList[0].sex));
                mCharName.text = SystemManager.instance.mCharList[0].name;
            }
            else
            {
                mChar_c_1.GetComponent<UIToggle>().Set(true);
                mCharName.text = SystemManager.instance.mCharList[0].name;
            }
            mChar_c_2.GetComponent<UIToggle>().Set(false);
            mChar_c_3.GetComponent<UIToggle>().Set(false);

            mChar_c_1_job.text = SystemManager.database.GetLanguagePark("carr", "carr_" + SystemManager.instance.mCharList[0].carr);
            mChar_c_1_level.text = SystemManager.instance.mCharList[0].lvl + "级" + getCarrLvl(SystemManager.instance.mCharList[0].clvl);
            mChar_c_1_name.text = SystemManager.instance.mCharList[0].name;
            mChar_c_1_head.spriteName = "head_" + SystemManager.instance.mCharList[0].carr;
            if (SystemManager.instance.mCharList[0].camp == 0)
            {
                mChar_c_1_camp.spriteName = "";
            }
            else
            {
                mChar_c_1_camp.spriteName = "camp" + SystemManager.instance.mCharList[0].camp;
            }

            mChar_c_2.SetActive(true);
            mChar_c_2_job.text = SystemManager.database.GetLanguagePark("carr", "carr_" + SystemManager.instance.mCharList[1].carr);
            mChar_c_2_level.text = SystemManager.instance.mCharList[1].lvl + "级" + getCarrLvl(SystemManager.instance.mCharList[1].clvl);
            mChar_c_2_name.text = SystemManager.instance.mCharList[1].name;
            mChar_c_2_head.spriteName = "head_" + SystemManager.instance.mCharList[1].carr;
            if (SystemManager.instance.mCharList[1].camp == 0)
            {
                mChar_c_2_camp.spriteName = "";
            }
            else
            {
                mChar_c_2_camp.spriteName = "camp" + SystemManager.instance.mCharList[1].camp;
            }

            mChar_c_3.SetActive(true);
            mChar_c_3_job.text = SystemManager.database.GetLanguagePark("carr", "carr_" + SystemManager.instance.mCharList[2].carr);
            mChar_c_3_level.text = SystemManager.instance.mCharList[2].lvl + "级" + getCarrLvl(SystemManager.instance.mCharList[2].clvl);
            mChar_c_3_name.text = SystemManager.instance.mCharList[2].name;
            mChar_c_3_head.spriteName = "head_" + SystemManager.instance.mCharList[2].carr;
            if (SystemManager.instance.mCharList[2].camp == 0)
            {
                mChar_c_3_camp.spriteName = "";
            }
            else
            {
                mChar_c_3_camp.spriteName = "camp" + SystemManager.instance.mCharList[2].camp;
            }
        }
    }

    /// <summary>
    /// Remembers the last sex toggle handled so that repeated events for the same toggle do not
    /// restart the animation; page switches reset it.
    /// </summary>
    string lastSexName = string.Empty;
    /// <summary>
    /// Changes sex and replays the model only when a different toggle turns on. The random name is
    /// rerolled on every call, even when the guard fails.
    /// </summary>
    public void OnToggleSex()
    {
        if (UIToggle.current.value && lastSexName != UIToggle.current.name)
        {
            // For example, "btn_sex1" becomes sex 1.
            sex = UIToggle.current.name.Replace("btn_sex", string.Empty).ToUint();
            lastSexName = UIToggle.current.name;
            StartCoroutine(PlayCharacterAni((int)carr, (int)sex));
        }
        OnClickRandomName();
    }

    /// <summary>
    /// Copies the toggle states into carr, sex and the last-name guards, then plays the animation
    /// with the passed arguments rather than with the values just read.
    /// </summary>
    private void InitialToggle(int _carr, int _sex)
    {
        UIToggle[] carrtoggles = carrToggleParent.GetComponentsInChildren<UIToggle>();
        UIToggle[] sextoggles = sexToggleParent.GetComponentsInChildren<UIToggle>();

        for (int i = 0; i < carrtoggles.Length; i++)
        {
            if (carrtoggles[i].value == true)
            {
                carr = carrtoggles[i].name.Replace("btn_job", string.Empty).ToUint();
                lastJobName = carrtoggles[i].name;
            }
        }
        for (int i = 0; i < sextoggles.Length; i++)
        {
            if (sextoggles[i].value == true)
            {
                sex = sextoggles[i].name.Replace("btn_sex", string.Empty).ToUint();
                lastSexName = sextoggles[i].name;
            }
        }
        StartCoroutine(PlayCharacterAni(_carr, _sex));
    }

    /// <summary>
    /// Guard for OnClickJob that works like lastSexName; OnClickBack sets it to null and the
    /// creation page to empty, so either way the next click is not ignored.
    /// </summary>
    string lastJobName = string.Empty;
    /// <summary>
    /// Reads the class from the clicked button's name, for example "btn_job3" gives 3, and ignores
    /// a repeat click on the same button.
    /// </summary>
    public void OnClickJob()
    { 
        if (lastJobName != UIButton.current.name)
        {
            carr = UIButton.current.name.Replace("btn_job", string.Empty).ToUint();
            lastJobName = UIButton.current.name;
            setCurCarrAndDesc(carr);
            StartCoroutine(PlayCharacterAni((int)carr, (int)sex));
        }
    }

    /// <summary>
    /// Sets the class sprite, the description text and the visible detail block. For class 2 the
    /// language key is "carrlvl_2_1" and only the Carrdesc entry named "2" stays active.
    /// </summary>
    private void setCurCarrAndDesc(uint Selectcarr)
    {
        ShareJob.spriteName = Selectcarr.ToString();
        descLab1.text = SystemManager.database.GetLanguagePark("carrlvl", "carrlvl_"+Selectcarr.ToString()+"_1");
        for (var i = 0; i < Carrdesc.Length; i++)
        {
            if (Selectcarr.ToString() == Carrdesc[i].name)
            {
                Carrdesc[i].gameObject.SetActive(true);
            }
            else
            {
                Carrdesc[i].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Runs synchronously and yields once at the end. With only the choose panel open it spawns the
    /// equipped stand model; with only the builder panel open it flies the camera to the class
    /// model. With both or neither open it does nothing.
    /// </summary>
    IEnumerator PlayCharacterAni(int _carr, int _sex)
    {
        if (mCharChoosePanel.activeSelf && !mCharBuilderPanel.activeSelf)
        {
            if (standCharParent == null)
            {
                yield break;
            }
            SpawnStandChar();
        }
        else if (!mCharChoosePanel.activeSelf && mCharBuilderPanel.activeSelf)
        {
            // Converts sex 0 or 1 to the 1 or 2 used in the scene field names.
            _sex = _sex + 1;
            if (FindGameBind() != null)
            {
                playdone = false;
                // On the creation page the camera simply moves; otherwise the choose panel is
                // restored and the class voice "cj_cj_<carr>_<sex>" plays as well.
                if (currPage == 0)
                {
                    PlayCameraAnim(_carr, _sex);
                }
                else
                {
                    mCharChoosePanel.SetActive(true);
                    mCharBuilderPanel.SetActive(false);
                    PlayCameraAnim(_carr, _sex);
                    GameManager.audioManager.PlayPeristSoundWithName("charcreat", "cj_cj_" + _carr + "_" + _sex);
                }
            }

        }
        yield return null;
    }

    /// <summary>
    /// Detaches the scene camera, hides every class model, shows the stand object and copies the
    /// field of view, position and rotation from standCharCameraInitialBox. It then builds the
    /// selected character's model with its equipped appearance ids.
    /// </summary>
    public void SpawnStandChar()
    {
        standCharParent.gameObject.SetActive(true);
        if (FindGameBind() == null)
        {
            return;
        }

        GameObject camera = FindGameBind().MainCamera;
        camera.transform.SetParent(null);

        DisableAllChar();
        if (camera != null && camera.activeSelf)
        {

            GameObject go = FindGameBind().GetType().GetField("standchar").GetValue(FindGameBind()) as GameObject;
            if (go != null)
            {
                go.SetActive(true);
            }
            Transform tf = FindGameBind().GetType().GetField("standCharCameraInitialBox").GetValue(FindGameBind()) as Transform;
            Camera cm = tf.GetComponent<Camera>();

            camera.GetComponent<Camera>().fieldOfView = cm.fieldOfView;
            camera.transform.position = tf.position;
            camera.transform.eulerAngles = tf.transform.eulerAngles;

            // An empty list stops here after the camera is placed, because there is no character
            // to dress.
            if (SystemManager.instance.mCharList.Count <=0) { return; }
            CharInfo charinfo = SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex];
            uint awid = 0;
            bool _bIsEduW = false;
            uint kzid = 0;
            bool _bIsEduC = false;
            // Takes the ava of entries with pos 3 and pos 6; a later entry with the same pos
            // overwrites an earlier one.
            if (charinfo.eqp != null)
            {
                for (int i = 0; i < charinfo.eqp.Count; i++)
                {
                    if (charinfo.eqp[i].pos == 3)
                    {
                        kzid = charinfo.eqp[i].ava;
                        _bIsEduC = false;
                    }
                    if (charinfo.eqp[i].pos == 6)
                    {
                        awid = charinfo.eqp[i].ava;
                        _bIsEduW = false;
                    }
                }
            }
            // An active entry with a non-zero tpid replaces the equipment id with the one from
            // GetEduTpid, and the matching flag is set true.
            if (charinfo.edue != null && charinfo.edue.tpid != 0 && charinfo.edue.act)
            {
                kzid = LoadConfigManager.clientGeneralConfig.GetEduTpid(charinfo.edue.tpid,charinfo.edue.line);
                _bIsEduC = true;
            }
            if (charinfo.eduw != null && charinfo.eduw.tpid != 0 && charinfo.eduw.act)
            {
                awid = LoadConfigManager.clientGeneralConfig.GetEduTpid(charinfo.eduw.tpid, charinfo.eduw.line);
                _bIsEduW = true;
            }
            standCharParent.SpawnCharModel(standCharParent.transform, charinfo.carr, charinfo.sex, (int)kzid, (int)awid, 0.6f, _bIsEduC, _bIsEduW);
        }
    }

    public void AddDragRotate()
    {
    }

    /// <summary>
    /// _curcarr and _cursex remember which model PlayCameraAnim chose, so that StartPlayCameraAnim,
    /// called later by iTween, enables the same Animator.
    /// </summary>
    int _curcarr = 0;
    int _cursex = 0;
    UIDragRotation _dragRotate;
    /// <summary>
    /// Local rotation the camera gets once it is parented under a camerabox transform.
    /// </summary>
    Vector3 cameraAngle = new Vector3(-90, 180, 0);
    /// <summary>
    /// Requires public fields char_, cameraboxinitial_ and camerabox_ for the given suffix; if a
    /// field is missing, GetField returns null and GetValue throws. The model is shown with its
    /// Animator off, and the camera tweens for 0.5 seconds to the initial box, taking its field of
    /// view.
    /// </summary>
    public void PlayCameraAnim(int _carr, int _sex)
    {
        standCharParent.gameObject.SetActive(false);
        _curcarr = _carr;
        _cursex = _sex;
        GameObject camera = FindGameBind().MainCamera;
        camera.transform.SetParent(null);

        DisableAllChar();
        if (camera != null && camera.activeSelf)
        {

            GameObject go = FindGameBind().GetType().GetField("char_" + _carr + "_" + _sex).GetValue(FindGameBind()) as GameObject;
            go.GetComponent<Animator>().enabled = false;
            go.SetActive(true);

            Transform tf = FindGameBind().GetType().GetField("cameraboxinitial_" + _carr + "_" + _sex).GetValue(FindGameBind()) as Transform;
            Transform tf2 = FindGameBind().GetType().GetField("camerabox_" + _carr + "_" + _sex).GetValue(FindGameBind()) as Transform;
            Camera cm = tf.GetComponent<Camera>();

            camera.GetComponent<Camera>().fieldOfView = cm.fieldOfView;
            Vector3 pos = tf.position;
            Vector3 rot = tf.transform.eulerAngles;

            if (CameraProcessMask != null)
                CameraProcessMask.enabled = true;

            // iTween calls the oncomplete method by name on the oncompletetarget object, so
            // renaming StartPlayCameraAnim would silently drop the second stage.
            iTween.RotateTo(camera, rot, .5f);
            iTween.MoveTo(camera, iTween.Hash("position", pos, "time", .5f,
            "oncomplete", "StartPlayCameraAnim",
            "oncompleteparams", tf2, "oncompletetarget", this.gameObject, "delay", 0f));
        }
    }
    /// <summary>
    /// Second stage of the fly-in. It parents the camera to the camerabox with zero offset and the
    /// fixed cameraAngle, so the camera follows that transform from then on. It also enables the
    /// model's Animator, which was kept off during the tween.
    /// </summary>
    public void StartPlayCameraAnim(Transform tf)
    {
        if (CameraProcessMask != null)
            CameraProcessMask.enabled = false;

        GameObject camera = FindGameBind().MainCamera;
        if (camera != null && camera.activeSelf)
        {
            if (tf == null)
                return;
            tf.gameObject.SetActive(true);
            camera.transform.SetParent(tf);

            camera.transform.localPosition = Vector3.zero;
            camera.transform.localEulerAngles = cameraAngle;
            camera.transform.localScale = Vector3.one;

            GameObject go = FindGameBind().GetType().GetField("char_" + _curcarr + "_" + _cursex).GetValue(FindGameBind()) as GameObject;
            go.GetComponent<Animator>().enabled = true;
        }

    }

    /// <summary>
    /// Forwards drag deltas only when a rotation helper exists and playdone is true.
    /// </summary>
    void OnDragObject(GameObject go, Vector2 deltaPos)
    {
        if (_dragRotate != null && playdone == true)
        {
            _dragRotate.OnDragObject(deltaPos);
        }
    }

    /// <summary>
    /// Loops i over 1 to 4 and j over 1 to 2, giving the eight fields char_1_1 to char_4_2, and
    /// also hides standchar.
    /// </summary>
    private void DisableAllChar()
    {
        for (int i = 1; i < 5; i++)
        {
            for (int j = 1; j < 3; j++)
            {
                GameObject go = FindGameBind().GetType().GetField("char_" + i + "_" + j).GetValue(FindGameBind()) as GameObject;

                if (go != null && go.activeSelf)
                {
                    go.SetActive(false);
                }
            }
        }

        GameObject goStand = FindGameBind().GetType().GetField("standchar").GetValue(FindGameBind()) as GameObject;
        if (goStand != null)
        {
            goStand.SetActive(false);
        }
    }

    /// <summary>
    /// Visits the same eight suffixes as DisableAllChar, but for the camerabox transforms.
    /// </summary>
    private void DisableAllCameraBox()
    {
        //描点
        for (int i = 1; i < 5; i++)
        {
            for (int j = 1; j < 3; j++)
            {
                GameObject go = (FindGameBind().GetType().GetField("camerabox_" + i + "_" + j).GetValue(FindGameBind()) as Transform).gameObject;

                if (go != null && go.activeSelf)
                {
                    go.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called with a suffix such as "2_1", which it looks up as field "char_2_1", and fires that
    /// model's "Yshow" trigger.
    /// </summary>
    void onSelectcomplete(string par)
    {
        GameObject briefmodel = FindGameBind().GetType().GetField("char_" + par).GetValue(FindGameBind()) as GameObject;
        if (briefmodel != null)
        {
            briefmodel.GetComponent<Animator>().SetTrigger("Yshow");
        }
    }

    /// <summary>
    /// Moves go to charPos_0_0 while it is hidden. It then tweens the camera for 0.9 seconds to
    /// cameraPos_0_0, and onPlaycomplete receives go when the rotation finishes.
    /// </summary>
    public void onMovecomplete(GameObject go)
    {
        Transform charcameraPos = FindGameBind().GetType().GetField("cameraPos_0_0").GetValue(FindGameBind()) as Transform; ;
        Transform charPos = FindGameBind().GetType().GetField("charPos_0_0").GetValue(FindGameBind()) as Transform; ;
        GameObject camera = FindGameBind().MainCamera;
        if (charcameraPos != null && camera != null)
        {
            go.SetActive(false);
            go.transform.position = charPos.position;

            Vector3 pos2 = charcameraPos.position;
            Vector3 rot = charcameraPos.eulerAngles;

            iTween.RotateTo(camera, iTween.Hash("rotation", rot, "time", .9f,
                "oncomplete", "onPlaycomplete",
                "oncompleteparams", go, "oncompletetarget", this.gameObject));
            iTween.MoveTo(camera, iTween.Hash("position", pos2, "time", .9f));
        }
    }

    /// <summary>
    /// Reactivates the panel that matches currPage: 0 for the builder and anything else for the
    /// chooser.
    /// </summary>
    public void OnJshowComplate()
    {
        if (currPage == 0)
        {
            mCharBuilderPanel.SetActive(true);
        }
        else
        {
            mCharChoosePanel.SetActive(true);
        }
    }

    public void OnJshowComplate2()
    {
        playdone = true;
    }

    /// <summary>
    /// Uses go's name as the suffix for the sound and for the showeffect_ field, so the object must
    /// be named like "&lt;carr&gt;_&lt;sex&gt;". It resets playdone, and turns the model to face
    /// -180 degrees of yaw before the particle starts.
    /// </summary>
    void onPlaycomplete(GameObject go)
    {
        GameManager.audioManager.PlayPeristSoundWithName("charcreat", "cj_cj_" + go.name);
        OnJshowComplate();
        go.SetActive(true);
        go.GetComponent<Animator>().SetTrigger("Jshow");
        playdone = false;
        go.transform.localEulerAngles = new Vector3(0, -180, 0);
        PlayParticle(go.name);
    }

    /// <summary>
    /// Caches the binds component after the first successful Find; while "charbuildBinds" does not
    /// exist it returns null and searches again on the next call.
    /// </summary>
    private CharBuildSceneBinds FindGameBind()
    {
        if (charbuildBinds == null)
        {
            GameObject charbuildBindsObj = GameObject.Find("charbuildBinds");
            if (charbuildBindsObj != null)
            {
                charbuildBinds = charbuildBindsObj.GetComponent<CharBuildSceneBinds>();
            }
        }
        return charbuildBinds;
    }

    /// <summary>
    /// Hides the eight showeffect_ objects for the same 1 to 4 by 1 to 2 suffix grid as
    /// DisableAllChar.
    /// </summary>
    private void CloseAllParticle()
    {
        if (FindGameBind() != null)
        {
            for (int i = 1; i < 5; i++)
            {
                for (int j = 1; j < 3; j++)
                {
                    GameObject go = FindGameBind().GetType().GetField("showeffect_" + i + "_" + j).GetValue(FindGameBind()) as GameObject;
                    if (go != null)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callback from the FPS check that DoloadScene sets up; it clears canPlayParticle, so
    /// PlayParticle stays off for the rest of this screen.
    /// </summary>
    private void SetParticleUnshow(int arg)
    {
        LoggerHelper.Info(" average fps is too lower auto close particle" + arg);
        canPlayParticle = false;
        CloseAllParticle();
    }

    private void PlayParticle(string str)
    {
        if (!canPlayParticle)
        {
            return;
        }
        GameObject go = FindGameBind().GetType().GetField("showeffect_" + str).GetValue(FindGameBind()) as GameObject;
        if (go != null)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Starts true; only SetParticleUnshow clears it.
    /// </summary>
    bool canPlayParticle = true;

    /// <summary>
    /// Acts only when a toggle turns on: "btn_good" gives camp 2, "btn_evil" gives camp 1, and any
    /// other toggle gives 3.
    /// </summary>
    public void OnToggleCamp()
    {
        if (UIToggle.current.value)
        {
            if (UIToggle.current.name == "btn_good")
            {
                camp = 2;
            }
            else if (UIToggle.current.name == "btn_evil")
            {
                camp = 1;
            }
            else
            {
                //随机阵营
                camp = 3;
            }

        }
    }
	float starttime=0;
	/// <summary>
	/// Idle limit in realtime seconds: with starttime 100 and maxstaytime 600, CheckStayTime
	/// disconnects once realtime passes 700.
	/// </summary>
	public float maxstaytime=600;
	bool needcheckstaytime=false;
	float cacheTime=0;
    public bool DoCheckConfig;

    public void OnClickSure()
    {

    }

    /// <summary>
    /// When s is 0, switches the "btn_good" toggle on and every other camp toggle off.
    /// </summary>
    public void OnClickRandomCamp()
    {
        int s = UnityEngine.Random.Range(0, 1);
        if (s == 0)
        {
            UIToggle[] toggles = campToggleParent.GetComponentsInChildren<UIToggle>();
            foreach (UIToggle toggle in toggles)
            {
                if (toggle.transform.name == "btn_good")
                {
                    toggle.value = true;
                }
                else
                {
                    toggle.value = false;
                }
            }
        }
    }
    /// <summary>
    /// Checks, in order, for an empty name, more than 6 characters, a name the shield filter
    /// changes or that contains spaces, and a missing class. Only then does it mark the create
    /// click. When disconnected it registers itself as EnterDo and reconnects; otherwise it sends
    /// the request and shows createBox.
    /// </summary>
    public void OnClickCreat()
    {
        if (playerName.value.IsNullOrEmpty())
        {
            SetTips("请输入角色名称");
            return;
        }
        if (playerName.value.Length > 6)
        {
            SetTips("输入6位以内的名称");
            return;
        }

        string namestr = playerName.value;
        // Comparing lengths catches spaces: "ab c" has length 4 but 3 without spaces, so it is
        // rejected.
        if (SystemManager.database.ShieldString(playerName.value) != playerName.value || namestr.Replace(" ", string.Empty).Length != playerName.value.Length)
        {
            SetTips("输入名称非法");
            return;
        }
        if (carr == 0)
        {
            SetTips("请选择职业");
            return;
        }
        isClickedCreat = true;
        if (!NetworkManager.ClientHandle.IsConnected)
        {
            NetworkManager.ClientHandle.needReConnect = true;
            NetworkManager.ClientHandle.reChose = true;
            NetworkManager.ClientHandle.EnterDo = OnClickCreat;

            StartCoroutine(SystemManager.instance.DoEnter(SystemManager.serverList[SystemManager.sid]));
        }
        else if (!playerName.value.IsNullOrEmpty() && carr > 0)
        {
            Debug.Log("name:" + playerName.value + " carr:" + carr + " sex:" + sex + " camp:" + camp);
            NetSocket.Request.c2s_creat_char protoData = new NetSocket.Request.c2s_creat_char();
            protoData.name = playerName.value;
            protoData.carr = carr;
            protoData.sex = sex;
            protoData.camp = 0;
            NetworkManager.ClientHandle.Send(protoData);
            createBox.gameObject.SetActive(true);
            PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_Creat_" + carr + "_" + sex);
        }
    }

    /// <summary>
    /// On the creation page with existing characters, returns to the choose page and replays slot
    /// 1; in every other case it stops the idle check and leaves for login.
    /// </summary>
    public void OnClickBack()
    {
        if (mCharBuilderPanel.activeSelf && SystemManager.instance.mCharList.Count > 0)
        {
            lastSexName = string.Empty;
            lastJobName = null;
            NGUITools.SetActive(mCharChoosePanel, true);
            NGUITools.SetActive(mCharBuilderPanel, false);
            currPage = 1;
            if (mChar_c_1.GetComponent<UIToggle>().value)
            {
                
            	// OnClickChar reads UIToggle.current, so it is pointed at slot 1 for this call and
            	// cleared afterwards.
            	UIToggle.current = mChar_c_1.GetComponent<UIToggle>();
                OnClickChar();
            	UIToggle.current = null;

            }
            else
            {
                mChar_c_1.GetComponent<UIToggle>().Set(true);
            }
        }
        else
        {
			StopCheckStayTime();

            StartCoroutine(DoBack());
        }
    }

	/// <summary>
	/// Disconnects only while the check is armed, the limit has passed and the socket is still
	/// connected.
	/// </summary>
	void CheckStayTime()
	{
		if (needcheckstaytime && (starttime + maxstaytime) < Time.realtimeSinceStartup && NetworkManager.ClientHandle.IsConnected)
		{
			NetworkManager.ClientHandle.Disconnect(false);
		}
	}
	void StartCheckStayTime()
	{
		starttime = Time.realtimeSinceStartup;
		needcheckstaytime = true;
	}
	void StopCheckStayTime()
	{
		needcheckstaytime = false;
	}

    /// <summary>
    /// Shows a tip and waits 1 second, then disconnects and clears the list. It drops the cached
    /// binds and destroys the loading and manager objects before the aggressive collection, then
    /// loads the login scene and waits for it.
    /// </summary>
    IEnumerator DoBack()
    {
        SetTips("正在返回，请稍后");
        yield return new WaitForSeconds(1f);
        NetworkManager.ClientHandle.Disconnect(false);
        SystemManager.instance.mCharList.Clear();

        charbuildBinds = null;
        Destroy(SystemManager.Loading);
        CharbuilderManager.Instance.DoBack();
        Destroy(CharbuilderManager.Instance.gameObject);
        Destroy(CharbuilderManager.Instance);
        GameObject go=Loading.Instance.gameObject;
        DestroyImmediate(go);
        DestroyImmediate(GameObject.Find("ManagerControl"));
		UtilityTools.GarbageCollect(CleanMode.AGGRESSIVE);
        AsyncOperation async = SceneManager.LoadSceneAsync(loginlevel);

        yield return async;
    }

    /// <summary>
    /// Clears both guards so the first toggle or job click on the fresh form is not ignored, then
    /// rolls a new name, class and sex.
    /// </summary>
    public void OnClickCreatChar()
    {
        lastJobName = string.Empty;
        lastSexName = string.Empty;
        NGUITools.SetActive(mCharChoosePanel, false);
        NGUITools.SetActive(mCharBuilderPanel, true);
        currPage = 0;
        playerName.value = getPlayerName();
        DoRandomCarr();
    }

    /// <summary>
    /// Acts only when the toggle turns on. The slot name gives the index, for example "char_c_2"
    /// gives 2, which updates selectIndex, cid, selChaCamp, the name label, the description and the
    /// model.
    /// </summary>
    public void OnClickChar()
    {
        if (UIToggle.current.value)
        {
            SystemManager.instance.selectIndex = (uint)UIToggle.current.name.Replace("char_c_", string.Empty).ToUint();
            SystemManager.instance.cid = (uint)SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].cid;
            SystemManager.instance.selChaCamp = SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].camp;
            mCharName.text = SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].name;
            setCurCarrAndDesc(SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].carr);
            StartCoroutine(PlayCharacterAni(SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].carr, SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex].sex));
            PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_OnClick_Char");
        }
    }

    /// <summary>
    /// After a create, it unloads models with a true flag; otherwise it passes the selected
    /// character's carr and sex to keep that model. It then stops the idle check, moves the loading
    /// bar to steps 2 and 3 of 30 around the scene teardown, and enters the map.
    /// </summary>
    IEnumerator _DoEnterGame()
    {
		if (isClickedCreat)
		{
			standCharParent.UnloadModelAssetExcepSelected(true);
		}
		else if (SystemManager.instance.mCharList.Count >0)
		{
			
			var chara = SystemManager.instance.mCharList[(int)SystemManager.instance.selectIndex];
			standCharParent.UnloadModelAssetExcepSelected(false, chara.carr, chara.sex);
		}
		StopCheckStayTime();


        SystemManager.Loading.UpadteStep(2, 30, false);
        yield return StartCoroutine(DestroyChacterBuildScene());
        yield return null;
        SystemManager.Loading.UpadteStep(3, 30, false);

        if(CharbuilderManager.Instance != null)
            CharbuilderManager.Instance.EnterMapLevel();
    }

    /// <summary>
    /// Turns the scene camera off and drops the cached binds before destroying the three named
    /// roots. It also unloads the atlas and clears the persistent sounds; the final yield gives the
    /// deferred Destroy calls a frame to finish before the caller continues.
    /// </summary>
    IEnumerator DestroyChacterBuildScene()
    {
        if (FindGameBind() != null)
        {
            GameObject camera = FindGameBind().MainCamera;
            if (camera != null)
            {
                camera.SetActive(false);
            }
        }

        charbuildBinds = null;
        GameObject AllCharacterNew = GameObject.Find("AllCharacterNew");
        GameObject charbuildBindsObj = GameObject.Find("charbuildBinds");
        GameObject beijing = GameObject.Find("beijing");

        if (charbuildBindsObj != null)
        {
            Destroy(charbuildBindsObj);
        }
        if (AllCharacterNew != null)
        {
            Destroy(AllCharacterNew);
        }
        if (beijing != null)
        {
            Destroy(beijing);
        }
        LuaHelper.UnloadObject(charbuilderatlasname);
		GameManager.audioManager.ClearAllPersistSound();
        yield return null;
        LoggerHelper.Info("DestroyChacterBuildScene end " + Time.realtimeSinceStartup);
    }
}
