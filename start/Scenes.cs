// The scenes the game loads by name. Each builder creates that scene's root objects from the game's
// own classes with the settings the scene would hold.
using System;
using AssetBundles;
using Audio;
using GameServer;
using UnityEngine;

public static class Scenes
{
    public const string CharBuildLevel = "CharBuild";
    public const string MapLevel = "MapLevel";

    // The servers the scenes point at (the stand-in server's settings).
    public static ServerSettings Server;

    public static void Register()
    {
        if (Server == null)
        {
            Server = ServerSettings.FromEnvironment(System.IO.Path.GetDirectoryName(Application.dataPath));
        }
        Engine.RegisterScene("UpdateStep", BuildUpdateStep);
        Engine.RegisterScene("LoginStep", BuildLoginStep);
        Engine.RegisterScene(CharBuildLevel, BuildCharBuild);
        Engine.RegisterScene(MapLevel, BuildMapLevel);
    }

    // A root made inactive, so that the fields a scene sets are in place before Awake.
    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // A button: its OnClick runs the handler, with UIButton.current set to it.
    static GameObject Button(GameObject parent, string name, EventDelegate.Callback handler)
    {
        Transform t = parent.transform.Find(name);
        GameObject go = t != null ? t.gameObject : Child(parent, name);
        UIButton b = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
        EventDelegate.Set(b.onClick, handler);
        if (go.GetComponentInChildren<UILabel>(true) == null)
        {
            Child(go, "Label").AddComponent<UILabel>();
        }
        return go;
    }

    // A toggle of a group: a click turns it on and runs the handler, with UIToggle.current set to it.
    static UIToggle Toggle(GameObject parent, string name, int group, EventDelegate.Callback handler)
    {
        Transform t = parent.transform.Find(name);
        GameObject go = t != null ? t.gameObject : Child(parent, name);
        UIToggle tog = go.GetComponent<UIToggle>() ?? go.AddComponent<UIToggle>();
        tog.group = group;
        if (handler != null)
        {
            EventDelegate.Set(tog.onChange, handler);
        }
        return tog;
    }

    static void LoadingPad()
    {
        GameObject pad = new GameObject("LoadingPad");
        pad.AddComponent<Loading>();
        pad.SetActive(false);
    }

    static void BuildUpdateStep()
    {
        LoadingPad();

        GameObject preload = Root("PreloadObjectManager");
        preload.AddComponent<ObjectCacheManager>();
        preload.AddComponent<AssetBundleManagerNew>();
        preload.AddComponent<PreloadObjectManager>();
        preload.SetActive(true);

        GameObject dialog = Root("ConfirmDialogUpdate");
        ConfirmDialogUpdate confirm = dialog.AddComponent<ConfirmDialogUpdate>();
        dialog.SetActive(true);
        Button(dialog, "btn_confirm", confirm.OnConfirm);
        Button(dialog, "btn_cancel", confirm.OnCancel);

        GameObject hotfix = Root("HotfixManager");
        hotfix.AddComponent<HotfixManager>();
        hotfix.SetActive(true);

        GameObject update = Root("UpdateStep");
        UpdateManager um = update.AddComponent<UpdateManager>();
        um.assetPaths = new string[] { Server.HttpUrl + "update/" };
        um.anounceMentUrl = Server.HttpUrl + "announcement";
        um.apkUrl = Server.ApkUrl;
        um.nextLevel = "LoginStep";
        update.SetActive(true);
    }

    static void BuildLoginStep()
    {
        LoadingPad();

        GameObject mc = Root("ManagerControl");
        mc.AddComponent<AudioManager>();
        mc.AddComponent<ParticleManager>();
        mc.AddComponent<MovieUgui>();
        mc.AddComponent<CutSceneManager>();
        mc.AddComponent<LuaPanelManager>();
        mc.AddComponent<PreLoadUIManager>();
        GameManager gm = mc.AddComponent<GameManager>();
        // the terrain of the maps
        SetField(gm, "_terrainWorldManager", mc.AddComponent<TerrainWorldManager>());
        SystemManager sm = mc.AddComponent<SystemManager>();
        if (sm._loading != null && sm._loading != Loading.Instance)
        {
            UnityEngine.Object.DestroyImmediate(sm._loading.gameObject);
        }
        sm._loading = Loading.Instance;
        if (sm.m_database != null)
        {
            UnityEngine.Object.DestroyImmediate(sm.m_database.gameObject);
        }
        GameObject database = DatabasePrefab();
        sm.m_database = database.GetComponent<DataBase>();
        sm.Login_url = Server.HttpUrl + "login";
        sm.Reg_url = Server.HttpUrl + "reg";
        sm.Sdk_login_url = Server.HttpUrl + "login";
        sm.Securitykey = Server.SecurityKey;
        sm.Securitytype = Server.SecurityType;
        sm.isLoginSDK = false;
        SetField(sm, "m_charCreateLevel", CharBuildLevel);
        SetField(sm, "m_charChoseLevel", CharBuildLevel);
        SetField(sm, "m_mapLevel", MapLevel);
        SetField(sm, "m_siginLevel", "LoginStep");
        mc.AddComponent<LoadConfigManager>();
        mc.AddComponent<MapManager>();
        mc.AddComponent<MonsterManager>();
        mc.AddComponent<NpcManager>();
        mc.AddComponent<PlayerManager>();
        // the other players in view, kept while maps change as the monsters are
        RemotePlayerManager rpm = mc.AddComponent<RemotePlayerManager>();
        // one parent for the other players, as the scene holds it for both managers
        UnityEngine.Object.DestroyImmediate(rpm.remotePlayerParent);
        rpm.remotePlayerParent = mc.GetComponent<PlayerManager>().remotePlayerParent;
        mc.AddComponent<DropItemManager>();
        // the head texts (hp bars, damage) of the characters and monsters on the map
        mc.AddComponent<HeadTextEffectManager>();
        mc.SetActive(true);
        UnityEngine.Object.Destroy(database);

        GameObject ui = Root("LoginPanel");
        LoginPanel lp = ui.AddComponent<LoginPanel>();
        // the announcement tabs are named by their number (ClickAnounceButton parses it)
        GameObject tab = Child(lp.notice, "1");
        UIEventListener.Get(tab).onClick = lp.ClickAnounceButton;
        lp.ButtonLable = new UILabel[] { Child(tab, "Label").AddComponent<UILabel>() };
        lp.title = new string[0];
        lp.content = new string[0];
        lp.toggleParent.AddComponent<UIGrid>();
        lp.btnParent.AddComponent<UIGrid>();
        Child(lp.tips, "Label").AddComponent<UILabel>();
        Child(lp.toggle_tmp.gameObject, "Label").AddComponent<UILabel>();
        Child(lp.btn_lastLogin.gameObject, "Label").AddComponent<UILabel>();
        Child(lp.btn_tuijian.gameObject, "Label").AddComponent<UILabel>();
        lp._username.transform.parent = lp.login.transform;
        lp._password.transform.parent = lp.login.transform;
        lp.btn_Login.transform.parent = lp.login.transform;
        lp._reg_username.transform.parent = lp.reg.transform;
        lp._reg_password.transform.parent = lp.reg.transform;
        lp._reg_rpassword.transform.parent = lp.reg.transform;
        Button(lp.login, "btn_Login", lp.DoLogin);
        Button(lp.reg, "btn_reg", lp.OnClickReg);
        // the login / register tabs over the two forms
        Toggle(lp.bg, "tog_login", 1, lp.OnToggleLogReg);
        Toggle(lp.bg, "tog_reg", 1, lp.OnToggleLogReg);
        Button(lp.btn_tmp.transform.parent.gameObject, lp.btn_tmp.name, lp.OnClickServers);
        lp.btn_tmp.gameObject.SetActive(false);
        Button(lp.waitPanel, "btn_quick", lp.OnClickQuickLogin);
        Button(lp.waitPanel, "btn_select", lp.OnClickSelectServer);
        Button(lp.waitPanel, "btn_notice", lp.OnClickNotice);
        Button(lp.notice, "btn_close", lp.OnClickCloseNotice);
        // the server list: a server button picks it, the pages are toggles, the last and the recommended server enter
        EventDelegate.Add(lp.btn_tmp.onClick, lp.OnClickServer);
        lp.toggle_tmp.group = 2;
        EventDelegate.Set(lp.toggle_tmp.onChange, lp.OnClickServerList);
        foreach (Component c in new Component[] { lp.toggleParent.transform, lp.btnParent.transform, lp.toggle_tmp, lp.btn_tmp, lp.btn_lastLogin, lp.btn_tuijian })
        {
            c.transform.parent = lp.server.transform;
        }
        Button(lp.server, "btn_lastLogin", lp.OnClickLastLogin);
        Button(lp.server, "btn_tuijian", lp.OnClickTuijian);
        Button(lp.server, "btn_close", lp.OnClickServerListClose);
        Button(ui, "ReturnBtn", lp.OnClickRetrun);
        Child(lp.diaglog, "Label").AddComponent<UILabel>();
        Button(lp.diaglog, "btn_ok", lp.OnClickDiaglogOk);
        // signing out of the platform account brings the login form back
        PlatformSdkManager.Instance.Connector.Logout(() =>
        {
            SystemManager.serverList.Clear();
            lp.waitPanel.SetActive(false);
            lp.server.SetActive(false);
            lp.bg.SetActive(true);
            lp.login.SetActive(true);
        });
        lp.server.SetActive(false);
        lp.reg.SetActive(false);
        lp.waitPanel.SetActive(false);
        lp.notice.SetActive(false);
        lp.tips.SetActive(false);
        lp.diaglog.SetActive(false);
        ui.SetActive(true);
    }

    static void BuildCharBuild()
    {
        GameObject mgr = Root("CharbuilderManager");
        CharbuilderManager cm = mgr.AddComponent<CharbuilderManager>();
        mgr.SetActive(true);

        GameObject binds = Root("charbuildBinds");
        CharBuildSceneBinds sb = binds.AddComponent<CharBuildSceneBinds>();
        // the showcase models play their animators; the camera boxes are cameras the main camera copies
        sb.MainCamera.AddComponent<Camera>();
        for (int carr = 1; carr <= 4; carr++)
        {
            for (int sex = 1; sex <= 2; sex++)
            {
                ((GameObject)typeof(CharBuildSceneBinds).GetField("char_" + carr + "_" + sex).GetValue(sb)).AddComponent<Animator>();
                ((Transform)typeof(CharBuildSceneBinds).GetField("cameraboxinitial_" + carr + "_" + sex).GetValue(sb)).gameObject.AddComponent<Camera>();
            }
        }
        sb.standCharCameraInitialBox.gameObject.AddComponent<Camera>();
        binds.SetActive(true);

        GameObject root = Root("CharacterBuilder");
        CharacterBuilder cb = root.AddComponent<CharacterBuilder>();
        // the showcase the chosen role stands in
        cb.standCharParent = Child(root, "standCharParent").AddComponent<CharBuilderModelBag>();
        cb.mChar_c_blk = new UILabel[] { Child(root, "mChar_c_blk_1").AddComponent<UILabel>(), Child(root, "mChar_c_blk_2").AddComponent<UILabel>(), Child(root, "mChar_c_blk_3").AddComponent<UILabel>() };
        // the job descriptions are named by their job (setCurCarrAndDesc matches the name)
        cb.Carrdesc = new GameObject[] { Child(root, "1"), Child(root, "2"), Child(root, "3"), Child(root, "4") };
        // the role heads share the char scene's reference atlas (replaced by the downloaded one)
        UIAtlas heads = Child(root, "CharBuilder_Atlas").AddComponent<UIAtlas>();
        cb.mChar_c_1_head.atlas = heads;
        cb.mChar_c_2_head.atlas = heads;
        cb.mChar_c_3_head.atlas = heads;
        // the role toggles are named by their index in the list (OnClickChar parses it)
        GameObject[] roles = { cb.mChar_c_1, cb.mChar_c_2, cb.mChar_c_3 };
        for (int i = 0; i < roles.Length; i++)
        {
            roles[i].name = "char_c_" + i;
            UIToggle t = roles[i].AddComponent<UIToggle>();
            t.group = 1;
            EventDelegate.Set(t.onChange, cb.OnClickChar);
        }
        // sex (btn_sex0 man, btn_sex1 woman), job and camp toggles, named as their handlers parse them
        Toggle(cb.sexToggleParent, "btn_sex0", 2, cb.OnToggleSex);
        Toggle(cb.sexToggleParent, "btn_sex1", 2, cb.OnToggleSex);
        for (int carr = 1; carr <= 3; carr++)
        {
            Toggle(cb.carrToggleParent, "btn_job" + carr, 3, null);
            Button(cb.carrToggleParent, "btn_job" + carr, cb.OnClickJob);
        }
        foreach (string camp in new string[] { "btn_good", "btn_evil", "btn_random" })
        {
            Toggle(cb.campToggleParent, camp, 4, cb.OnToggleCamp);
        }
        Button(cb.campToggleParent, "btn_randomcamp", cb.OnClickRandomCamp);
        Button(cb.delTip.gameObject, "btn_cancel", cb.OnClickCancelDel);
        cb.delTip.gameObject.SetActive(false);
        cb.playerName.transform.parent = cb.mCharBuilderPanel.transform;
        Button(cb.mCharBuilderPanel, "btn_creat", cb.OnClickCreat);
        Button(cb.mCharBuilderPanel, "btn_random", cb.OnClickRandomName);
        Button(cb.mCharChoosePanel, "btn_enter", cm.OnClickEnterGame);
        Button(cb.mCharChoosePanel, "btn_new", cb.OnClickCreatChar);
        Button(cb.mCharChoosePanel, "btn_del", cb.OnClickDel);
        Button(cb.delTip.gameObject, "btn_sure", cb.OnClickSureDel);
        Button(root, "btn_back", cb.OnClickBack);
        root.SetActive(true);
    }

    static void BuildMapLevel()
    {
        GameObject world = Root("WorldManager");
        world.AddComponent<WorldManager>();
        // the joystick at the bottom left (keys WASD / arrows push it)
        Child(world, "Joystick").AddComponent<ETCJoystick>();
        world.SetActive(true);

        GameObject graves = Root("BossGraveManager");
        graves.AddComponent<BossGraveManager>();
        graves.SetActive(true);

        // the camera rig: the pivot, kept clear of walls, carries the main camera
        GameObject cam = Root("FreeLookCam");
        GameObject pivot = Child(cam, "Pivot");
        Child(pivot, "MainCamera").AddComponent<Camera>();
        FreeLookCam rig = cam.AddComponent<FreeLookCam>();
        rig.protectWall = pivot.AddComponent<ProtectCameraFromWallClip>();
        cam.SetActive(true);

        GameObject player = Root("PlayController");
        player.AddComponent<PlayController>();
        player.SetActive(true);
        // the rig follows the player
        rig.SetTarget(player.transform);
    }

    // The "database" prefab: each table field is a TextAsset named after the field (on desktop the
    // tables are read from StreamingAssets/DataBase by that name).
    public static GameObject DatabasePrefab()
    {
        GameObject go = Root("database");
        DataBase db = go.AddComponent<DataBase>();
        foreach (System.Reflection.FieldInfo f in typeof(DataBase).GetFields())
        {
            if (f.FieldType != typeof(TextAsset))
            {
                continue;
            }
            string txt = System.IO.Path.Combine(Application.streamingAssetsPath, "DataBase", f.Name + ".txt");
            TextAsset asset = new TextAsset(System.IO.File.Exists(txt) ? System.IO.File.ReadAllText(txt) : string.Empty);
            asset.name = f.Name;
            f.SetValue(db, asset);
        }
        db.skilldata = new SkillsData();
        db.cameraCurveData = new CameraCurveData();
        return go;
    }

    // A [SerializeField] private string the scene sets.
    static void SetField(object target, string name, object value)
    {
        System.Reflection.FieldInfo f = target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        if (f == null)
        {
            throw new MissingFieldException(target.GetType().Name, name);
        }
        f.SetValue(target, value);
    }
}
