/*
 * Routes server messages about visible characters to their controllers. Each target is looked up
 * by instance id in Recipients; when it is missing or not ready, states, state removals and
 * fashion equipment are parked in waiting collections that later calls replay. The skill pad is
 * rebuilt from learned skills by classifying each one through _get_skill_type and pushing it to
 * PlayerSkillUseController, with slot choices kept in PlayerPrefs and the quickbar sent to the
 * server. Selection markers load from asset bundles and are reparented onto targets. Update runs
 * delayed hp changes once they are due. Instance is set only once Awake has run.
 */
using System.Collections;
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using XLua;

public partial class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Static readonly, so the object is never replaced and every reader shares one RoleInfo whose
    /// fields change in place. Its iid is compared against message ids to tell the local character
    /// from others.
    /// </summary>
    public static readonly RoleInfo characterInfo = new RoleInfo();
    public PlayController PlayerController;
    public Mission mission;
    public static BagPacks bagPacks = new BagPacks();
    public static checks chks = new checks();

    //角色进入距离控制所用的npc和monster列表
    public Dictionary<uint, BaseController> Recipients;

    /// <summary>
    /// Keyed by cid, unlike Recipients, which is keyed by instance id.
    /// get_ply_base_controller_by_cid and get_ply_base_attr_by_cid read from it.
    /// </summary>
    public Dictionary<uint, BaseController> Recipients_ply;

    public CharacterGene characterGene = null;
    public Camera cameraCurrent;

    public bool isSpawned = false;

    [SerializeField]
    private GameObject HudTextPrefab = null;

    public GameObject npcParent, remotePlayerParent, petParent, trapParent, dropitemParent, mountParent;

    /// <summary>
    /// Set to true by refreshSkillList when it rebuilds the normal (non-Taitan) pad. That method
    /// never sets it back to false.
    /// </summary>
    public static bool SkillRefreshed = false;

    private GameObject SelectRootParticle = null;
    private GameObject ClickSign = null;
    /// <summary>
    /// GUID of the character currently carrying SelectRootParticle, or 0 while the marker is parked
    /// under this manager. AddSelectRoot compares against it to skip re-attaching to the same
    /// target.
    /// </summary>
    private uint _selectRootGuid = 0;
    public uint SelectRootGuid { get { return _selectRootGuid; } }

    private GameObject ClickSelectRootParticle = null;
    /// <summary>
    /// Same role as _selectRootGuid, but for ClickSelectRootParticle (kind 1).
    /// </summary>
    private uint _clickselectRootGuid = 0;
    public uint ClickSelectRootGuid { get { return _clickselectRootGuid; } }

    /// <summary>
    /// Holds the component registered in Awake. It is null before Awake and again after OnDestroy.
    /// </summary>
    private static PlayerManager _instance = null;

    public static PlayerManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public Shader remotePlayerSkinShader;

    public Shader mainRoleSkinShader;

    public Shader remotePlayerWeaponShader;

    public Shader mainRoleWeaponShader;

    public Shader remotePlayerMountShader;

    public Shader mainRoleMountShader;

    //缓存s2c_add_state消息，等角色出现在视野范围后添加
    public Dictionary<uint, List<msg_state_par>> WaitingStates;

    /// <summary>
    /// State-removal messages whose iid was not in Recipients when they arrived, kept in arrival
    /// order. RemoveWaitingRmStates replays and clears them.
    /// </summary>
    public List<s2c_rmv_state> WaitingRemoveStates;

    /// <summary>
    /// Fashion equipment adds per iid, kept while the controller is missing or not initialised.
    /// AddWaitingEquip applies them and empties the list.
    /// </summary>
    public Dictionary<uint, List<FashionEquip>> waitingAddEquip;

    /// <summary>
    /// The learned skills whose id is a key in the buffskill config. RefreshAutoBuffSkill rebuilds
    /// this list on each normal skill refresh.
    /// </summary>
    protected List<uint> autoBuffSkills;
    /// <summary>
    /// Loaded lazily from config on first use. If the config returns null, the next refresh tries
    /// again.
    /// </summary>
    private Variant buffskill;

    //过场时隐藏的技能
    private string[] needHideSkill;

    /// <summary>
    /// The values are skill ids passed to database.GetSkill. RefreshTaitanSkill and
    /// RemoveTaitanSkill both reassign it from config.
    /// </summary>
    private Dictionary<uint, uint> curTaitanSkillList;

    /// <summary>
    /// Set only by the first SaveQuickbar, to the timer's getTime() plus 60 * 1000. Later saves
    /// leave it alone while it is non-zero.
    /// </summary>
    protected long _saveQuickbarTm = 0;

    /// <summary>
    /// Learned skills known on the client. refreshSkillList rebuilds it and addNewSkill appends to
    /// it; _get_skill_by_type filters it for the change-skill panel.
    /// </summary>
    protected List<skillsInfo> _skillArr = new List<skillsInfo>(20);

    /// <summary>
    /// Book skills from bk_type 1 books. It holds at most one entry per slot index and is kept
    /// sorted by that index.
    /// </summary>
    protected List<skillsInfo> _curSKilBook = new List<skillsInfo>(10);

    /// <summary>
    /// Candidates for two switchable slots, collected by refreshSkillList. pos4 receives type 3
    /// (cloak) skills and pos5 receives types 4 and 5.
    /// </summary>
    private List<uint> pos4SkillList = new List<uint>();
    private List<uint> pos5SkillList = new List<uint>();

    /// <summary>
    /// Mission ids recorded by FinishMis during this session. isEnterlvlLearn returns false when a
    /// skill's premis is listed here.
    /// </summary>
    public Dictionary<uint, bool> _online_finmis = new Dictionary<uint, bool>();

    /// <summary>
    /// The quickbar list handed in by setClientConfig, stored as given.
    /// </summary>
    public List<msg_quickbar> _quickbar = null;
    private List<msg_quickbar> quickBarData = new List<msg_quickbar>(6);

    /// <summary>
    /// Delayed actions consumed by Update once Time.time reaches their ActTime. After running, each
    /// entry and its data are handed to their Release methods.
    /// </summary>
    public List<DelayActPerformInfo> DelayActList = new List<DelayActPerformInfo>();
    /// <summary>
    /// The realtimeSinceStartup value when Update first saw the click sign active. Update resets it
    /// to 0 when it hides the sign.
    /// </summary>
    private float clicksigntime = 0;

    /// <summary>
    /// Active title (achievement) ids. AddAchive adds to it, RemoveAchive removes from it, and
    /// GetActAchives returns the same list instance.
    /// </summary>
    public List<uint> _actAchives = new List<uint>();

    /// <summary>
    /// Whether titles are drawn above the head. AddAchive and RemoveAchive touch the head display
    /// only while this is true.
    /// </summary>
    private bool _showAchTitle = true;

    /// <summary>
    /// Ids compared in initAchives and AddAchive: an incoming Z_CAMP_MZ is replaced by X_CAMP_MZ
    /// unless the character's camp is 1.
    /// </summary>
    protected uint Z_CAMP_MZ = 105;
    protected uint X_CAMP_MZ = 103;
    protected uint Z_CAMP_JY = 112;
    protected uint X_CAMP_JY = 114;

    /// <summary>
    /// Territory config chosen by UpdateClanAchive. getClanTerrInfoBack reads its id when the reply
    /// arrives.
    /// </summary>
    private Variant _clan_achive_tar = null;

    /// <summary>
    /// The collections are created in the constructor, which Unity runs when it creates the
    /// component. They therefore already exist when Awake or any message handler runs.
    /// </summary>
    public PlayerManager()
    {
        mission = new Mission();
        Recipients = new Dictionary<uint, BaseController>();
        Recipients_ply = new Dictionary<uint, BaseController>();
        WaitingStates = new Dictionary<uint, List<msg_state_par>>();
        WaitingRemoveStates = new List<s2c_rmv_state>();
        waitingAddEquip = new Dictionary<uint, List<FashionEquip>>();
        autoBuffSkills = new List<uint>();
        curTaitanSkillList = new Dictionary<uint, uint>();
    }

    /// <summary>
    /// Registers this component as the singleton. Without an inspector-assigned camera it falls
    /// back to Camera.main, which is null when no enabled camera is tagged MainCamera.
    /// </summary>
    void Awake()
    {
        _instance = this;
        if (cameraCurrent == null)
        {
            Debug.LogWarning("cameraCurrent is null");
            cameraCurrent = Camera.main;
        }
    }

    /// <summary>
    /// Starts loading the marker named by the "enemyselectroot" entry as kind 0 and the
    /// "clickselectroot" entry as kind 1. A missing entry leaves that marker unloaded.
    /// AddSelectRoot calls this whenever its marker is still null, so it can run repeatedly.
    /// </summary>
    private void InitialSelectRoot()
    {
        Variant data = LoadConfigManager.clientGeneralConfig.GetCommonConf("enemyselectroot");
        if (data != null)
        {
            DownLoadSelectRoot(data._str, 0);
        }
        data = LoadConfigManager.clientGeneralConfig.GetCommonConf("clickselectroot");
        if (data != null)
        {
            DownLoadSelectRoot(data._str, 1);
        }
        DownloadClickSign("zhishijiantou");
    }

    /// <summary>
    /// Clears the stored references and the singleton, so Instance returns null after destruction.
    /// </summary>
    void OnDestroy()
    {
        SelectRootParticle = null;
        ClickSelectRootParticle = null;
        ClickSign = null;
        _instance = null;
    }

    /// <summary>
    /// 给NPC贴上抱人标记
    /// </summary>
    /// <param name="iid"></param>
    /// <param name="ishug"></param>
    public void HugNpc(uint iid, uint npcid, bool ishug)
    {

    }

    /// <summary>
    /// Delegates to the PlayController singleton, not to the PlayerController field.
    /// </summary>
    public void SpawnPlayer(RoleInfo info)
    {
        PlayController.Instance.Spawn(info);
    }

    /// <summary>
    /// Returns true for every carr value other than 4.
    /// </summary>
    public bool MajorShiftAttack()
    {
        if (characterInfo != null && characterInfo.carr != 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing while no HeadTextEffectManager exists.
    /// </summary>
    public void AddHeadHudText(uint objectid)
    {
        if (HeadTextEffectManager.Instance != null)
        {
            HeadTextEffectManager.Instance.AddParticipant(objectid);
        }
    }

    /// <summary>
    /// Rebinds an existing head-text entry for bc to the controller's current name transform.
    /// UIFollowTarget is added if absent, then re-enabled and re-initialised, and HeadTextDisplay
    /// gets the same target. Nothing happens when there is no entry for bc.GUID or cacheModelInfo
    /// is null, so it only helps once the head text exists and the model info is cached.
    /// </summary>
    public void InitialHudtext(BaseController bc)
    {
        if (HeadTextEffectManager.Instance == null)
        {
            return;
        }
        if (HeadTextEffectManager.Instance.HudTextDic.ContainsKey(bc.GUID))
        {
            if (bc.cacheModelInfo == null)
            {
                return;
            }
            UIFollowTarget follow = HeadTextEffectManager.Instance.HudTextDic[bc.GUID].gameObject.GetComponent<UIFollowTarget>();
            if (follow == null)
            {
                follow = HeadTextEffectManager.Instance.HudTextDic[bc.GUID].gameObject.AddComponent<UIFollowTarget>();
            }
            follow.enabled = true;
            follow.target = bc.cacheModelInfo.nameTrans;
            follow.Inital();

            HeadTextEffectManager.Instance.HudTextDic[bc.GUID].gameObject.GetComponent<HeadTextDisplay>().target = bc.cacheModelInfo.nameTrans;
            HeadTextEffectManager.Instance.HudTextDic[bc.GUID].basecontroller = bc;
        }
    }

    /// <summary>
    /// In name-only mode the caller's name is shown. Otherwise the passed name is ignored and the
    /// character's base-attribute name is used. Unknown iids are ignored in both modes.
    /// </summary>
    public void HeadInfoShowModeChange(uint iid, bool onlyNameMode, string name)
    {
        if (onlyNameMode)
        {
            if (Recipients.ContainsKey(iid))
            {               
                GUIManager.headsDisplay.HeadInfoShowModeChange(Recipients[iid], onlyNameMode, name);
            }
        }
        else
        {
            if (Recipients.ContainsKey(iid))
            {                
                GUIManager.headsDisplay.HeadInfoShowModeChange(Recipients[iid], onlyNameMode, Recipients[iid].components.attr.mBaseAttrib.name);
            }
        }
    }

    /// <summary>
    /// Removal hides the vip mark and passes 0 instead of the given vip.
    /// </summary>
    public void SetVipName(BaseController bc, uint vip, bool isRemove = false)
    {
        if (isRemove)
        {
            GUIManager.headsDisplay.UpdateVip(bc, false, 0);
        }
        else
        {
            GUIManager.headsDisplay.UpdateVip(bc, true, vip);
        }
    }

    /// <summary>
    /// Builds the head label from the nobility_name table. Levels 1 to 4 use key
    /// juewei_&lt;level&gt;; level 5 and up append the camp, so level 6 camp 2 gives juewei_6_2.
    /// Level 0 or below leaves the text empty but still wraps it in the colour tag and "[-]". With
    /// ismon, the eff_&lt;level&gt;_&lt;camp&gt; effect is attached too, except on non-local
    /// characters when CloseWuxunMap is true. show false clears the label.
    /// </summary>
    public void SetnNobName(BaseController bc, int level, int camp, bool show,bool ismon=false)
    {
        if (show)
        {
            string value = string.Empty;
            string color = "[ffffff]";
            string effname = string.Empty;
            if (level > 0 && level < 5)
            {
                value = SystemManager.database.GetLanguagePark("nobility_name", "juewei_" + level);
            }
            else if (level >= 5)
            {
                value = SystemManager.database.GetLanguagePark("nobility_name", "juewei_" + level + "_" + camp);
            }
            color = LoadConfigManager.clientGeneralConfig.getNobilityColor(camp, level);
            GUIManager.headsDisplay.UpdateWuxun(bc, color + value + "[-]");

            if (ismon)
            {
                effname = SystemManager.database.GetLanguagePark("nobility_name", "eff_" + level + "_" + camp);
                if (bc.ObType != ObjectType.MajorCharacter && MapManager.Instance != null && MapManager.Instance.CloseWuxunMap())
                {
                    return;
                }
                SetPlayerNobEff(effname, bc.IID);
            }
        }
        else
        {
            GUIManager.headsDisplay.UpdateWuxun(bc, null);
        }
    }

    /// <summary>
    /// Applies the same effect rule as the ismon branch of SetnNobName, using the forge_name table.
    /// show false does nothing here; removal goes through RemoveForgeParticle.
    /// </summary>
    public void SetForgeEffName(BaseController bc, int level, int camp, bool show)
    {
        if (show)
        {
            string effname = string.Empty;
            effname = SystemManager.database.GetLanguagePark("forge_name", "eff_" + level + "_" + camp);
            if (bc.ObType != ObjectType.MajorCharacter && MapManager.Instance != null && MapManager.Instance.CloseWuxunMap())
            {
                return;
            }
            SetPlayerNobEff(effname, bc.IID);
        }
    }

    /// <summary>
    /// Only a value with exactly two underscore-separated parts is used. Its second part is
    /// removed, which matches the second argument SetPlayerNobEff passes to AddStateParticle; for
    /// example, "10_20" removes 20. Any other shape is ignored.
    /// </summary>
    public void RemoveNobParticle(BaseController bc, uint level, uint camp)
    {
        string effname = SystemManager.database.GetLanguagePark("nobility_name", "eff_" + level + "_" + camp);
        string[] strArr = effname.Split(new char[] { '_' });
        if (strArr.Length == 2)
        {
            SkillManager.RemoveStateParticle(System.Convert.ToInt32(strArr[1]), bc.IID);
        }
    }

    public void RemoveForgeParticle(BaseController bc, uint level, uint camp)
    {
        string effname = SystemManager.database.GetLanguagePark("forge_name", "eff_" + level + "_" + camp);
        string[] strArr = effname.Split(new char[] { '_' });
        if (strArr.Length == 2)
        {
            SkillManager.RemoveStateParticle(System.Convert.ToInt32(strArr[1]), bc.IID);
        }
    }

    /// <summary>
    /// Splits effname on '_' and passes both parts as integers to AddStateParticle, so "10_20"
    /// gives (10, 20). Null, empty, or any value without exactly two parts is ignored; a
    /// non-numeric part makes Convert.ToInt32 throw.
    /// </summary>
    public void SetPlayerNobEff(string effname, uint iid)
    {
        if (!string.IsNullOrEmpty(effname))
        {
            string[] strArr = effname.Split(new char[] { '_' });
            if (strArr.Length == 2)
            {
                SkillManager.AddStateParticle(System.Convert.ToInt32(strArr[0]), System.Convert.ToInt32(strArr[1]), iid);
            }
        }
    }

    public void DownloadClickSign(string name)
    {
    }

    /// <summary>
    /// Loads the click sign only while ClickSign is null, then parents it under this manager. If
    /// the bundle finishes without an instance, the coroutine ends and the field stays null.
    /// </summary>
    private IEnumerator _DownloadClickSign(string name)
    {
        if (ClickSign == null)
        {
            AssetBundles.ABLoadInfo abInfo = GameManager.assetBundleNew.CreatParticleAB(name, false, true, false);
            {
                yield return new WaitUntil(() => abInfo.IsDone);
                if (abInfo.objInst == null)
                {
                    yield break;
                }
                ClickSign = abInfo.objInst as GameObject;
                ClickSign.transform.parent = transform;
            }
        }
    }

    public void HideClickSign()
    {
        if (ClickSign == null)
        {
            return;
        }
        if (ClickSign.activeSelf)
        {
            ClickSign.SetActive(false);
        }
    }

    public GameObject GetClickSign()
    {
        return ClickSign;
    }

    /// <summary>
    /// Nothing is started until the new asset-bundle system reports it is initialised. A later
    /// AddSelectRoot on a null marker calls InitialSelectRoot again, which retries.
    /// </summary>
    public void DownLoadSelectRoot(string name, int Kind)
    {
        if(GameManager.AssetbundleNewInitialized)
            StartCoroutine(_DownLoadSelectRoot(name, Kind));
    }

    /// <summary>
    /// For kind 0 or 1, loads the marker only while its field is null, then parks it with
    /// RemoveSelectRoot: hidden, parented under this manager, guid reset. An already loaded marker
    /// is parked in the same way. Any other kind does nothing.
    /// </summary>
    private IEnumerator _DownLoadSelectRoot(string name, int kind)
    {
        if (kind == 0)
        {
            if (SelectRootParticle == null)
            {
                AssetBundles.ABLoadInfo abInfo = GameManager.assetBundleNew.CreatParticleAB(name, false, true, true);
                {
                    yield return new WaitUntil(() => abInfo.IsDone);
                    if (abInfo.objInst == null)
                    {
                        yield break;
                    }
                    SelectRootParticle = abInfo.objInst as GameObject;
                }
            }          
            if (SelectRootParticle)
                RemoveSelectRoot(0);
        }
        else if (kind == 1)
        {
            if (ClickSelectRootParticle == null)
            {
                AssetBundles.ABLoadInfo abInfo = GameManager.assetBundleNew.CreatParticleAB(name, false, true, true);
                {
                    yield return new WaitUntil(() => abInfo.IsDone);
                    if (abInfo.objInst == null)
                    {
                        yield break;
                    }
                    ClickSelectRootParticle = abInfo.objInst as GameObject;
                }
            }
            
            if (ClickSelectRootParticle)
                RemoveSelectRoot(1);
        }
    }

    /// <summary>
    /// Attaches the marker of the given kind to bc's core model. If the marker is not loaded yet,
    /// it only starts loading and returns, so that call shows nothing. Re-selecting the target that
    /// already carries the marker is a no-op. A mounted target gets the marker lowered by 0.5 on
    /// local y.
    /// </summary>
    public void AddSelectRoot(BaseController bc, int kind = 0)
    {
        GameObject Root = null; uint id = 0;
        if (kind == 0)
        {
            Root = SelectRootParticle;
            id = _selectRootGuid;
        }
        else if (kind == 1)
        {
            Root = ClickSelectRootParticle;
            id = _clickselectRootGuid;
        }
        if(Root == null)
        {
            InitialSelectRoot();
            return;
        }

        if (Root != null && bc != null && bc.CoreModel != null)
        {            
            if (id == bc.GUID)
            {
                return;
            }
            Root.transform.SetParent(bc.CoreModel.transform);
            if(bc.readyState == eReadyState.Mount)
            {
                Root.transform.localPosition = new Vector3(0, -0.5f, 0);
            }
            else
            {
                Root.transform.localPosition = Vector3.zero;
            }
            Root.transform.localEulerAngles = Vector3.zero;
            if (kind == 0)
            {
                _selectRootGuid = bc.GUID;
            }
            else if(kind== 1)
            {
                _clickselectRootGuid = bc.GUID;
            }
            Root.SetActive(true);
        }
    }

    /// <summary>
    /// Reparents the marker under this manager so it no longer follows the former target's model.
    /// Clearing the guid lets the next AddSelectRoot on that same target go through.
    /// </summary>
    public void RemoveSelectRoot(int kind = 0)
    {
        GameObject Root = null;
        if (kind == 0)
        {
            Root = SelectRootParticle;
        }
        else if (kind == 1)
        {
            Root = ClickSelectRootParticle;
        }


        if (Root != null)
        {            
            Root.SetActive(false);
            Root.transform.SetParent(transform);
            if (kind == 0)
            {
                _selectRootGuid = 0;
            }
            else if (kind == 1)
            {
                _clickselectRootGuid = 0;
            }
        }
    }

    /// <summary>
    /// For each tracked id, remote characters go through OnRemotePlayerLeave and any other object
    /// only gets LeaveHide. Untracked ids are skipped. Recipients itself is not modified here.
    /// </summary>
    public void SpriteLeave(s2c_sprite_leave_zone msg)
    {
        for (int i = 0; i < msg.iidary.Count; i++)
        {
            uint iid = msg.iidary[i];
            if (Recipients.ContainsKey(iid))
            {
                if (Recipients[iid].ObType == ObjectType.RemoteCharacter)
                {
                    RemotePlayerManager.Instance.OnRemotePlayerLeave(iid);
                }
                else
                {
                    Recipients[iid].LeaveHide();
                }
            }
        }
    }


    /// <summary>
    /// 对objectController进行缓存，GC也会缓存
    /// </summary>
    /// <param name="iid"></param>
    /// <returns></returns>
    public BaseController get_Character_by_iid(uint iid)
    {
        // TryGetValue leaves bc null for an unknown iid, so callers get null rather than an
        // exception.
        BaseController bc = null;
        Recipients.TryGetValue(iid, out bc);
        return bc;
    }

    public BaseController get_ply_base_controller_by_cid(uint cid)
    {
        BaseController bc = null;
        Recipients_ply.TryGetValue(cid, out bc);
        return bc;
    }

    /// <summary>
    /// Follows controller, components, attr and mBaseAttrib in turn and returns null as soon as any
    /// link is missing.
    /// </summary>
    public BaseAttrInfo get_ply_base_attr_by_cid(uint cid)
    {
        BaseController bc = get_ply_base_controller_by_cid(cid);
        if (bc == null || bc.components == null || bc.components.attr == null || bc.components.attr.mBaseAttrib == null)
        {
            return null;
        }

        return bc.components.attr.mBaseAttrib;
    }

    /// <summary>
    /// type 1 starts a cross move for a tracked character. If config marks cross_id with
    /// IsMisUseCross, local and remote characters fly to (to_x, 0.1, to_y), using to_y as world z;
    /// otherwise CrossCollisionToPos is used. For the local character, the AI manager is told the
    /// cross started (fly case only) and then gets the cross data. type 2 reports an error to the
    /// local character's AI only. Other types are ignored.
    /// </summary>
    public void SetPlayerCrossCollision(int type, int iid, cross cross) 
    {
        if (type == 1)
        {
            if (Recipients.ContainsKey((uint)iid))
            {
                BaseController bc = Recipients[(uint)iid];
                bool needCross = LoadConfigManager.clientGeneralConfig.IsMisUseCross((int)cross.cross_id);
                if (bc.ObType == ObjectType.RemoteCharacter || bc.ObType == ObjectType.MajorCharacter)
                {
                    if (needCross)
                    {
                        Vector3 crossPos = new Vector3(cross.to_x, 0.1f, cross.to_y);
                        (bc as MovCharacterController).FlyToPoint(crossPos);
                    }
                    else
                    {
                        (bc as MovCharacterController).CrossCollisionToPos(cross);
                    }
                }

                if (bc.ObType == ObjectType.MajorCharacter)
                {
                    if (needCross)
                    {
                        bc.components.aiMgr.SetCrossStart();
                    }
                    bc.components.aiMgr.SetCrossCollisionData(cross);
                }
            }
        }
        else if (type == 2)
        {
            if (Recipients.ContainsKey((uint)iid))
            {
                BaseController bc = Recipients[(uint)iid];
                if (bc.ObType == ObjectType.MajorCharacter)
                {
                    bc.components.aiMgr.CrossCollisionError();
                }

            }
        }
    }

    /// <summary>
    /// States apply at once only when no map change is running and the target is tracked,
    /// initialised and visible. Otherwise the list goes to WaitingStates, replacing any earlier
    /// pending list for that iid rather than appending to it.
    /// </summary>
    public void AddCharStates(s2c_add_state msg)
    {
        if (!SystemManager.IsChangingMap && Recipients.ContainsKey(msg.iid) && Recipients[msg.iid].IsInitialedAndNotHide())
        {
            Recipients[msg.iid].AddStates(msg.states);
        }
        else
        {
            if (msg.states != null)
            {
                WaitingStates[msg.iid] = msg.states;
            }
        }
    }

    /// <summary>
    /// Call once bc is ready: it applies the pending state list for bc.IID, then drops that list so
    /// it is not applied twice.
    /// </summary>
    public void AddWaitingState(BaseController bc)
    {
        if (WaitingStates.ContainsKey(bc.IID))
        {
            bc.AddStates(WaitingStates[bc.IID]);
            WaitingStates.Remove(bc.IID);
        }
    }

    /// <summary>
    /// Unlike AddCharStates, this checks only presence in Recipients, not initialisation or
    /// visibility. Messages for unknown ids are queued for RemoveWaitingRmStates.
    /// </summary>
    public void RemoveCharStates(s2c_rmv_state msg)
    {
        if (Recipients.ContainsKey(msg.iid))
        {
            removeCharStates(msg, Recipients[msg.iid]);
        }
        else
        {
            WaitingRemoveStates.Add(msg);
        }
    }

    /// <summary>
    /// With no controller passed, it looks one up by msg.iid and silently drops the message if the
    /// id is still untracked.
    /// </summary>
    void removeCharStates(s2c_rmv_state  msg, BaseController bc = null)
    {
        if (bc == null)
        {
            if (Recipients.ContainsKey(msg.iid))
            {
                bc = Recipients[msg.iid];
            }
            else
            {
                return;
            }
        }

        bc.RemoveStates(msg.ids);
    }

    /// <summary>
    /// Shows non-fashion equipment (second argument false). Unlike AddFashionEquip, a missing or
    /// uninitialised target is only logged and nothing is queued.
    /// </summary>
    public void AddStatequip(uint iid, uint equipid, bool isAdd)
    {
        if (Recipients.ContainsKey(iid) && Recipients[iid].IsCompInitialed_get)
        {
            if (isAdd)
            {
                Recipients[iid].AddShowEquip(equipid, false);
            }
            else
            {
                Recipients[iid].RemoveShowEquip(equipid);
            }
        }
        else
        {
            Debug.LogWarning("add state euip failed " + iid + " equip id" + equipid);
        }
    }

    /// <summary>
    /// 变身角色
    /// </summary>
    /// <param name="iid"></param>
    /// <param name="buffid"></param>
    /// <param name="isAdd"></param>
    public void ChangeTaitanMode(uint iid, uint buffid, bool isAdd, int _noblevel = -1)
    {
        // For the local character, add converts buffid into an avatar id through config and swaps
        // the model. It then switches the pad to Taitan skills for _noblevel (the current noblv
        // when -1), plays effect 90005, resets cooldowns of slots 1 to 3, and starts the Taitan
        // camera and timer. Remove restores the normal model, removes the Taitan skills, rebuilds
        // the normal pad and camera, and resets the same cooldowns. Other characters only swap
        // model, and only if RemotePlayerManager tracks them.
        if (iid == characterInfo.iid)
        {
            if (isAdd)
            {
                uint avatarId = LoadConfigManager.svrGeneralConfig.GetNobilitySkillAvatarByBuffid(buffid);
                PlayController.Instance.StartChangeModelToTaitan((int)avatarId);
                ChangeToTaitanSkill(_noblevel);
                SkillManager.PlaySkillEffect(PlayController.Instance, 90005);
                for (int i = 1; i < 4; i++)
                {
                    SkillCdController.Instance.ResetSkillCd(i);
                }
                SkillManager.ChangeTaiTanCamera(true);
                PlayerSkillUseController.Instance.StarTaitanTimer();                
            }
            else
            {               
                PlayController.Instance.ChangeModelToNormal();

                RemoveTaitanSkill();

                PlayerSkillUseController.Instance.ChangeSkillPadMode(false);
                GameDataManager.skillData.RefreshSkillListAndSkillBtn();
                SkillManager.ChangeTaiTanCamera(false);
                for (int i = 1; i < 4; i++)
                {
                    SkillCdController.Instance.ResetSkillCd(i);
                }                
            }
        }
        else
        {
            if (RemotePlayerManager.Instance.RemotePlayerControllers.ContainsKey(iid))
            {
                RemotePlayerController bc = RemotePlayerManager.Instance.RemotePlayerControllers[iid];
                if (isAdd)
                {
                    uint avatarId = LoadConfigManager.svrGeneralConfig.GetNobilitySkillAvatarByBuffid(buffid);
                    bc.StartChangeModelToTaitan((int)avatarId);
                }
                else
                {
                    bc.ChangeModelToNormal();
                }
            }
        }
    }

    /// <summary>
    /// When the target is ready, the equip is shown or removed at pos directly. Otherwise adds are
    /// queued per iid, and a remove deletes a queued entry only if List.Remove finds one equal to a
    /// new FashionEquip with the same equipid and pos.
    /// </summary>
    public void AddFashionEquip(uint iid, uint equipid, bool isAdd,int pos)
    {
        if (Recipients.ContainsKey(iid) && Recipients[iid].IsCompInitialed_get)
        {
            if (isAdd)
            {
                Recipients[iid].AddShowEquip(equipid, true,pos);
            }
            else
            {
                Recipients[iid].RemoveShowEquip(equipid,pos);
            }
        }
        else
        {
            FashionEquip temp = new FashionEquip
            {
                equipid = equipid,
                pos = pos,
            }; 
            if (isAdd)
            {
                if (waitingAddEquip.ContainsKey(iid) == false)
                {
                    waitingAddEquip[iid] = new List<FashionEquip>();
                }
                waitingAddEquip[iid].Add(temp);
            }
            else
            {
                if (waitingAddEquip.ContainsKey(iid) && waitingAddEquip[iid].IndexOf(temp) >= 0)
                {
                    waitingAddEquip[iid].Remove(temp);
                }
            }
        }
    }

    public void UpdateEduShow(uint iid)
    {
        if (Recipients.ContainsKey(iid) && Recipients[iid].IsCompInitialed_get)
        {
            Recipients[iid].UpdateEduShow();
        }
    }

    /// <summary>
    /// Replays queued fashion adds in queue order and then clears the list. The dictionary key
    /// stays, holding an empty list.
    /// </summary>
    public void AddWaitingEquip(BaseController bc)
    {
        if (waitingAddEquip.ContainsKey(bc.IID))
        {
            for (int i = 0; i < waitingAddEquip[bc.IID].Count; i++)
            {
                FashionEquip t = waitingAddEquip[bc.IID][i];
                bc.AddShowEquip(t.equipid, true, t.pos);
            }
            waitingAddEquip[bc.IID].Clear();
        }
    }

    /// <summary>
    /// Each queued removal is tried once. The list is cleared afterwards regardless, so removals
    /// whose target is still untracked are lost.
    /// </summary>
    public void RemoveWaitingRmStates()
    {
        if (WaitingRemoveStates.Count > 0)
        {
            for (int i = 0; i < WaitingRemoveStates.Count; i++)
            {
                removeCharStates(WaitingRemoveStates[i]);
            }
        }
        WaitingRemoveStates.Clear();
    }

    /// <summary>
    /// 上下坐骑
    /// </summary>
    /// <param name="iid"></param>
    /// <param name="isUp"></param>
    /// <param name="avatarid"></param>
    public void UpEduRider(uint iid, bool isUp, uint avatarid)
    {
        // Changes for a target that is missing or not initialised are ignored rather than queued.
        // ChangeFollowPet and ChangeBaoBao follow the same rule.
        if (Recipients.ContainsKey(iid) && Recipients[iid].IsCompInitialed_get)
        {
            if (isUp)
            {
                Recipients[iid].GetOnMount((int)avatarid);
            }
            else
            {
                Recipients[iid].GetDownMount();
            }
        }
    }

    public void ChangeFollowPet(uint iid, bool isOn, uint avatarid)
    {
        if (Recipients.ContainsKey(iid) && Recipients[iid].IsCompInitialed_get)
        {
            if (isOn)
            {
                Recipients[iid].SpawnElf((int)avatarid);
            }
            else
            {
                Recipients[iid].RemoveElf();
            }
        }
    }

    public void ChangeBaoBao(uint iid, bool isOn, uint avatarid)
    {
        if (Recipients.ContainsKey(iid) && Recipients[iid].IsCompInitialed_get)
        {
            if (isOn)
            {
                Recipients[iid].SpawnBaobao((int)avatarid);
            }
            else
            {
                Recipients[iid].RemoveBaobao();
            }
        }
    }

    /// <summary>
    /// Keeps the order of ownSkills and skips duplicates. Config keys are matched against the
    /// decimal text of skid, so skid 1203 matches key "1203".
    /// </summary>
    private void RefreshAutoBuffSkill(List<skillsInfo> ownSkills)
    {
        autoBuffSkills.Clear();
        if (buffskill == null)
        {
            buffskill = LoadConfigManager.clientGeneralConfig.get_buffSkill();
        }

        if (buffskill == null)
        {
            return;
        }

        for (int i = 0; i < ownSkills.Count; i++)
        {
            if (buffskill.ContainsKey(ownSkills[i].skid.ToString()) && !autoBuffSkills.Contains(ownSkills[i].skid))
            {
                autoBuffSkills.Add(ownSkills[i].skid);
            }
        }
    }

    public List<uint> GetAutoBuffSkill()
    {
        return autoBuffSkills;
    }

    /// <summary>
    /// The pad is switched to Taitan mode first, so the skills RefreshTaitanSkill adds land on a
    /// pad already in that mode.
    /// </summary>
    public void ChangeToTaitanSkill(int _noblevel = -1)
    {
        PlayerSkillUseController.Instance.ChangeSkillPadMode(true);
        RefreshTaitanSkill(_noblevel);
    }

    /// <summary>
    /// -1 means use characterInfo.noblv; any other value, such as 3, is used directly as the level.
    /// The list for that level, carr and the constant 5 comes from config. Skills with skillPos 0
    /// become the normal attack; others are added with type 0. Ids missing from the database are
    /// skipped.
    /// </summary>
    public void RefreshTaitanSkill(int _nobnoblevel = -1)
    {
        curTaitanSkillList.Clear();
        uint usenolevel = 0;
        if (_nobnoblevel != -1)
        {
            usenolevel = ((uint)_nobnoblevel);
        }
        else
        {
            usenolevel = (uint) characterInfo.noblv;
        }
        curTaitanSkillList = LoadConfigManager.svrGeneralConfig.GetNobilitySkillList(usenolevel, (uint)characterInfo.carr, 5);
        Dictionary<uint, uint>.Enumerator enumerator0 = curTaitanSkillList.GetEnumerator();
        while (enumerator0.MoveNext())
        {
            SkillTemplate skill = SystemManager.database.GetSkill((int)enumerator0.Current.Value);
            if (skill != null)
            {
                if (skill.skillPos == 0)
                {
                    if (PlayerSkillUseController.Instance != null)
                    {
                        PlayerSkillUseController.Instance.SetNormalSkil(skill.skillID, 0);
                    }
                }
                else
                {
                    if (PlayerSkillUseController.Instance != null)
                    {
                        PlayerSkillUseController.Instance.AddSkill(skill.skillID, 0, false);
                    }
                }
            }
        }
        enumerator0.Dispose();
    }

    /// <summary>
    /// Looks the list up again with the character's current noblv and removes each skill the
    /// database resolves from the pad.
    /// </summary>
    public void RemoveTaitanSkill()
    {
        curTaitanSkillList.Clear();
        curTaitanSkillList = LoadConfigManager.svrGeneralConfig.GetNobilitySkillList(characterInfo.noblv, (uint)characterInfo.carr, 5);
        Dictionary<uint, uint>.Enumerator enumerator0 = curTaitanSkillList.GetEnumerator();
        while (enumerator0.MoveNext())
        {
            SkillTemplate skill = SystemManager.database.GetSkill((int)enumerator0.Current.Value);
            if (skill != null)
            {
                PlayerSkillUseController.Instance.RemoveSkill((uint)skill.skillID);
            }
        }
        enumerator0.Dispose();
    }

    /// <summary>
    /// While the pad is in Taitan mode, only the Taitan skills are refreshed and the passed lists
    /// are not used. Otherwise each skill is classified by _get_skill_type: types outside -1, 1, 3,
    /// 4 and 5 go to the pad directly, 1 becomes the normal attack, 3 is collected for pos4 and 4
    /// or 5 for pos5. All skills are appended to _skillArr regardless of type.
    /// </summary>
    public void refreshSkillList(Dictionary<uint, skillsInfo> skillList, Dictionary<uint, skillbooks> bookList)
    {
        if (PlayerSkillUseController.Instance != null && PlayerSkillUseController.Instance.IsCurSkillPadTaitanMode)
        {
            RefreshTaitanSkill();
            return;
        }
        SkillRefreshed = true;
        pos4SkillList.Clear();
        pos5SkillList.Clear();

        _skillArr.Clear();

        Dictionary<uint, skillsInfo>.Enumerator enumerator = skillList.GetEnumerator();

        while (enumerator.MoveNext())
        {
            skillsInfo skill = enumerator.Current.Value;
            int type = _get_skill_type(skill);
            if (type != -1 && type != 1 && type != 5
                && type != 4 && type != 3
                && PlayerSkillUseController.Instance != null)
            {
                PlayerSkillUseController.Instance.AddSkill((int)skill.skid, type, false);
            }

            if (type == 3 && !pos4SkillList.Contains(skill.skid))
            {
                pos4SkillList.Add(skill.skid);
            }

            if (type == 4 || type == 5)
            {
                if (!pos5SkillList.Contains(skill.skid))
                {
                    pos5SkillList.Add(skill.skid);
                }

            }
            if (type == 1 && PlayerSkillUseController.Instance != null)
            {
                PlayerSkillUseController.Instance.SetNormalSkil((int)skill.skid, (int)skill.sklvl);
            }
            _skillArr.Add(skill);            
        }
        enumerator.Dispose();

        int cloakId = 0;
        // The saved choice is keyed per server and character, so sid 7 and cid 1001 give
        // "7_1001Pos4Skillid"; without the key the id is 0. If the saved id is among the
        // candidates, only it is added; otherwise AddSkill is called for each candidate in list
        // order.
        if (PlayerPrefs.HasKey(SystemManager.sid + "_" + characterInfo.cid + "Pos4Skillid"))
        {
            cloakId = PlayerPrefs.GetInt(SystemManager.sid + "_" + characterInfo.cid + "Pos4Skillid");
        }
        if (pos4SkillList.Contains((uint)cloakId))
        {
            if (PlayerSkillUseController.Instance != null)
            {
                PlayerSkillUseController.Instance.AddSkill(cloakId, 0);
            }         
        }
        else
        {
            for (int i = 0; i < pos4SkillList.Count; i++)
            {               
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.AddSkill((int)pos4SkillList[i], 0);
                }

            }
        }

        int lightid = 0;
        // Same rule as the pos4 slot above, using the Pos5Skillid key and pos5SkillList.
        if (PlayerPrefs.HasKey(SystemManager.sid + "_" + characterInfo.cid + "Pos5Skillid"))
        {
            lightid = PlayerPrefs.GetInt(SystemManager.sid + "_" + characterInfo.cid + "Pos5Skillid");
        }
        if (pos5SkillList.Contains((uint)lightid))
        {
            if (PlayerSkillUseController.Instance != null)
            {
                PlayerSkillUseController.Instance.AddSkill(lightid, 0);
            }
        }
        else
        {
            for (int i = 0; i < pos5SkillList.Count; ++i)
            {
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.AddSkill((int)pos5SkillList[i], 0);
                }
            }
        }

        // Runs after _skillArr is fully rebuilt, since the auto-buff list is derived from it.
        // flushBookSkills then rebuilds the book bar from GameDataManager's book list, not from
        // skillList.
        RefreshAutoBuffSkill(_skillArr);
        flushBookSkills(false);

        if (isLoadShortcutData())
        {
            setShortcutInfo();
        }
    }

    /// <summary>
    /// The checks run in priority order. It returns -1 when the skill has no server config, 1 for
    /// the carr's default normal skill, 3 when skill_type is SKILL_TYPE_CLOAK, 4 when the id is in
    /// the comma-separated lightSkill list, 5 for a book with bk_type 2, and -1 otherwise. A cloak
    /// skill that is also listed in lightSkill returns 3, because that check comes first.
    /// </summary>
    protected int _get_skill_type(skillsInfo data)
    {
        Variant skill_data;
        //在DB里能表示出技能的类型的技能配置
        int major_default_skill = (int)LoadConfigManager.clientGeneralConfig.GetCurCarrDefaultNSkill(characterInfo.carr);
        skill_data = LoadConfigManager.svrSkillConfig.get_skill_conf((int)data.skid);
        if (skill_data == null)
        {
            return -1;
        }
        if (major_default_skill == data.skid)
        {
            return 1;
        }
        if (skill_data["skill_type"]._uint == Const.SKILL_TYPE_CLOAK)
        {
            return 3;
        }
        string light_ids = LoadConfigManager.clientGeneralConfig.GetCommonConf("lightSkill")._str;
        string[] light_arr = light_ids.split(",");
        for (int i = 0; i < light_arr.Length; ++i)
        {
            if (data.skid == System.Convert.ToInt32(light_arr[i]))
            {
                return 4;
            }
        }

        if (data.bkid > 0)
        {
            Variant book_conf = LoadConfigManager.svrSkillConfig.get_book_conf((int)data.bkid);
            if (book_conf != null && book_conf["bk_type"]._int == 2)
            {
                return 5;
            }
        }

        return -1;
    }

    /// <summary>
    /// Ids in need_hide_fz_skill are dropped before anything is stored; that list is parsed once
    /// and then cached in needHideSkill. A skill whose type is -1 but that has a book gets type 2.
    /// Every other skill is appended to _skillArr, but only typed skills continue to the pad.
    /// </summary>
    public void addNewSkill(s2c_skill_learn skill)
    {
        uint skid = skill.skid;
        skillsInfo skillData = new skillsInfo();
        if (needHideSkill == null)
        {
            needHideSkill = LoadConfigManager.clientGeneralConfig.GetCommonConf("need_hide_fz_skill")._str.split(",");
        }
        if (System.Array.IndexOf(needHideSkill, skid.ToString()) > -1)
        {
            return;
        }
        skillData.skid = skill.skid;
        skillData.sklvl = skill.sklvl;
        skillData.spt = skill.spt;
        skillData.bkid = skill.bkid;
        skillData.bk_lvl = skill.bk_lvl;
        skillData.edu_id = skill.edu_id;
        int equip_type = _get_skill_type(skillData);
        if (equip_type == -1 && skillData.bkid > 0)
        {
            equip_type = 2;
        }
        if (_skillArr == null)
        {
            _skillArr = new List<skillsInfo>();
        }
        _skillArr.Add(skillData);

        if (equip_type != -1)
        {
            skillData.type = equip_type;
            skillData.name = SystemManager.database.GetLanguagePark("skillName", skid.ToString());
            skillData.color = "ff00ff";
            // Selects the getskill1 config entry for skills listed in lvllearnskills and getskill0
            // for all others.
            uint type = 0;
            if (isLvlLearnSkill(skid))
            {
                type = 1;
            }
            skillData.getskill = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("getskill" + type);
            // Routing order: cutscene-level skills and level-entry skills go straight onto the
            // pad; auto-learn and self-learn skills get the fly-in animation; anything else goes
            // through setSkillInfo, which also rebuilds the book bar and saves the quickbar.
            if (isCutscenelvlLearnSkill((int)skillData.skid))
            {
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.AddSkill((int)skillData.skid, equip_type, false);
                }
            }
            else if (isEnterlvlLearn(skillData))
            {
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.AddSkill((int)skillData.skid, equip_type, false);
                }
            }
            else if (LoadConfigManager.clientGeneralConfig.IsAutoLearn((uint)characterInfo.carr, skid))
            {
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.FlyNewSkill(skillData.skid);
                }
            }
            else if (LoadConfigManager.clientGeneralConfig.IsSelfLearn((uint)characterInfo.carr, skid))
            {
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.FlyNewSkill(skillData.skid);
                }            
            }
            else
            {
                setSkillInfo(skillData);
            }
        }
    }

    /// <summary>
    /// Searches from the end and removes only the first match, which is the latest copy of del_id.
    /// The pad removal and quickbar save happen even when nothing matched, but nothing at all
    /// happens while _skillArr is null.
    /// </summary>
    public void RemoveSkill(uint del_id)
    {
        if (_skillArr != null)
        {
            for (int i = _skillArr.Count - 1; i >= 0; i--)
            {
                if (_skillArr[i].skid == del_id)
                {
                    _skillArr.RemoveAt(i);
                    break;
                }
            }
            if (PlayerSkillUseController.Instance != null)
            {
                PlayerSkillUseController.Instance.RemoveSkill(del_id);
            }
            SaveQuickbar();
        }
    }

    /// <summary>
    /// Parses the comma-separated cutscelvllearnskills entry on every call. A missing entry gives
    /// false, and a non-numeric item makes Convert.ToUInt32 throw.
    /// </summary>
    private bool isCutscenelvlLearnSkill(int skillid)
    {
        Variant keys = LoadConfigManager.clientGeneralConfig.GetCommonConf("cutscelvllearnskills");
        if (keys != null)
        {
            string[] keysArr = keys._str.split(",");
            for (int i = 0; i < keysArr.Length; i++)
            {
                if (System.Convert.ToUInt32(keysArr[i]) == skillid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only skills listed in lvllearnskills qualify, and outside a level that alone gives true.
    /// Inside a level, the first enter_lvl entry must list the skill under addskill with an attchk
    /// the character passes. The premis mission of the first such entry must be complete and must
    /// not have been recorded by FinishMis this session. Missing config at any step gives false.
    /// </summary>
    private bool isEnterlvlLearn(skillsInfo skill)
    {
        if (!isLvlLearnSkill(skill.skid))
        {
            return false;
        }

        if (!GameDataManager.levelData.in_level)
        {
            return true;
        }

        Variant levelconf = GameDataManager.levelData.get_curr_lvl_conf();
        if (levelconf == null || !levelconf.ContainsKey("enter_lvl"))
        {
            return false;
        }

        if (!levelconf["enter_lvl"][0].ContainsKey("addskill"))
        {
            return false;
        }

        Variant skillData = levelconf["enter_lvl"][0]["addskill"];
        Variant realSkill = null;
        for (int i = 0; i < skillData._arr.Count; i++)
        {
            Variant skData = skillData._arr[i];
            if (skData["skid"]._uint == skill.skid
                && checks.is_attchk(skData["attchk"], characterInfo, null, false))
            {
                realSkill = skData;
                break;
            }
        }

        if (realSkill == null)
        {
            return false;
        }

        if (_online_finmis.ContainsKey(realSkill["premis"]._uint))
        {
            return false;
        }

        if (GameDataManager.missionData.is_mis_has_complete(realSkill["premis"]._uint))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the presence of the key is checked later; the stored value is always true.
    /// </summary>
    public void FinishMis(uint misid)
    {
        _online_finmis[misid] = true;
    }

    /// <summary>
    /// Parses lvllearnskills the same way isCutscenelvlLearnSkill parses its list, on every call.
    /// </summary>
    private bool isLvlLearnSkill(uint skid)
    {
        Variant keys = LoadConfigManager.clientGeneralConfig.GetCommonConf("lvllearnskills");
        if (keys != null)
        {
            string[] keysArr = keys._str.split(",");
            for (int i = 0; i < keysArr.Length; i++)
            {
                if (System.Convert.ToUInt32(keysArr[i]) == skid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Recomputes the type rather than reading skill.type. Type 5 is re-checked against the book's
    /// bk_type 2, and type 1 is both added and set as the normal attack. The book bar is then
    /// rebuilt with isFromAdd true and the quickbar is saved.
    /// </summary>
    private void setSkillInfo(skillsInfo skill)
    {
        int sklevelType = _get_skill_type(skill);
        if (sklevelType != -1)
        {
            if (sklevelType == 5)
            {
                Variant book_conf = LoadConfigManager.svrSkillConfig.get_book_conf((int)skill.bkid);
                if (book_conf != null && book_conf["bk_type"]._uint == 2)
                {
                    if (PlayerSkillUseController.Instance != null)
                    {
                        PlayerSkillUseController.Instance.AddSkill((int)skill.skid, sklevelType, true);
                    }
                }
            }
            else
            {
                if (PlayerSkillUseController.Instance != null)
                {
                    PlayerSkillUseController.Instance.AddSkill((int)skill.skid, sklevelType, true);
                }
            }
            if (sklevelType == 1 && PlayerSkillUseController.Instance != null)
            {
                PlayerSkillUseController.Instance.SetNormalSkil((int)skill.skid, (int)skill.sklvl);
            }


        }
        flushBookSkills(true);

        if (isLoadShortcutData())
        {
            SaveQuickbar();
        }
    }

    /// <summary>
    /// Rebuilds _curSKilBook from scratch out of GameDataManager's book skill list, so each slot's
    /// occupant is decided again by _setBookSkils. The result is sent to the bar even when it is
    /// empty.
    /// </summary>
    private void flushBookSkills(bool isFromAdd)
    {
        _curSKilBook.Clear();

        Dictionary<uint, skillsInfo> bookmap = GameDataManager.skillData.get_book_skill_list();
        Dictionary<uint, skillsInfo>.ValueCollection.Enumerator curSkillList = bookmap.Values.GetEnumerator();
        while (curSkillList.MoveNext())
        {
            _setBookSkils(curSkillList.Current);
        }
        curSkillList.Dispose();
        if (PlayerSkillUseController.Instance != null)
        {
            PlayerSkillUseController.Instance.SetBookSkillBar(_curSKilBook, isFromAdd);
        }
    }

    /// <summary>
    /// Asks the object cache to preload effects for each skill currently on the book bar. Each
    /// skill is skipped while GameManager.objectCacheMgr is null.
    /// </summary>
    public void CachelPlayerBookSkills()
    {
        for (int i = 0; i < _curSKilBook.Count; i++)
        {
            if(GameManager.objectCacheMgr != null)
                GameManager.objectCacheMgr.CacheSkillEffBySkid((int)_curSKilBook[i].skid);
        }
    }

    public void DeleteSkill(skillsInfo skill)
    {
        if (isLoadShortcutData())
        {
            SaveQuickbar();
        }
    }

    /// <summary>
    /// Handles only book skills. The upgraded entry is merged into _curSKilBook by slot index
    /// without rebuilding from GameDataManager, and the bar is refreshed with isFromAdd false. Null
    /// messages and non-book skills are ignored.
    /// </summary>
    public void OnSkilLvlUp(s2c_skillup_res skill)
    {
        if (skill != null)
        {
            if (skill.bkid > 0)
            {
                skillsInfo skillData = new skillsInfo();
                skillData.skid = skill.skid;
                skillData.sklvl = skill.sklvl;
                skillData.bkid = skill.bkid;
                skillData.bk_lvl = skill.bk_lvl;
                _setBookSkils(skillData);
                PlayerSkillUseController.Instance.SetBookSkillBar(_curSKilBook, false);
            }
        }
    }

    /// <summary>
    /// Only skills from bk_type 1 books take part. When a skill already holds the same slot index,
    /// the new one replaces it only if _isCanChange allows and is otherwise dropped; an unseen
    /// index is appended. The list is re-sorted by the index stored in skill.index after each call,
    /// so indices 3, 1, 2 end as 1, 2, 3.
    /// </summary>
    protected void _setBookSkils(skillsInfo skill)
    {
        if (skill == null)
        {
            return;
        }
        Variant book_conf = LoadConfigManager.svrSkillConfig.get_book_conf((int)skill.bkid);
        if (book_conf != null)
        {
            if (book_conf["bk_type"]._int == 1)
            {
                int index = _getBookSkilIndex(skill);
                bool isNeedNew = true;
                skill.index = index;
                for (int i = 0; i < _curSKilBook.Count; i++)
                {
                    int old_index = _getBookSkilIndex(_curSKilBook[i]);
                    if (old_index == index)
                    {
                        if (_isCanChange(skill.bkid, _curSKilBook[i].bkid))
                        {
                            _curSKilBook[i] = skill;
                        }
                        isNeedNew = false;
                        break;
                    }
                }
                if (isNeedNew)
                {
                    _curSKilBook.Add(skill);
                }
                _curSKilBook.Sort(delegate (skillsInfo small, skillsInfo big)
                {
                    return small.index.CompareTo(big.index);
                });
            }
        }
    }

    /// <summary>
    /// Finds the bk_skill entry whose skid and sklvl both match inside the book's bk_lvl entry at
    /// position bk_lvl, and returns its idx, or 0 when none matches. The book must exist in config,
    /// and bk_lvl must be a valid position in its array.
    /// </summary>
    protected int _getBookSkilIndex(skillsInfo skill)
    {
        int index = 0;
        Variant book_conf = LoadConfigManager.svrSkillConfig.get_book_conf((int)skill.bkid);

        Variant book_conf_lvl = book_conf["bk_lvl"][(int)skill.bk_lvl];
        for (int i = 0; i < book_conf_lvl["bk_skill"]._arr.Count; i++)
        {
            Variant skl = book_conf_lvl["bk_skill"]._arr[i];
            if (skl["skid"]._uint == skill.skid && skl["sklvl"]._uint == skill.sklvl)
            {
                index = skl["idx"]._int;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// The new book replaces the slot occupant when its skill_carr_type is greater than or equal to
    /// the old one's, so on a tie the newer skill wins. Both books must exist in config.
    /// </summary>
    protected bool _isCanChange(uint bk_id, uint old_bkid)
    {
        Variant book_conf = LoadConfigManager.svrSkillConfig.get_book_conf((int)bk_id);
        Variant oldBook_conf = LoadConfigManager.svrSkillConfig.get_book_conf((int)old_bkid);

        return book_conf["skill_carr_type"]._int >= oldBook_conf["skill_carr_type"]._int;
    }

    // 技能按钮
    public void _shortcutBtnEventBack(string msg, uint type = 0, int skillpos = 0)
    {
        if (msg == "showUI")
        {
            List<skillsInfo> data = _get_skill_by_type(type);
            SkillChangeController.Instance.OpenChangeSKill(data, (int id) =>
            {
                PlayerSkillUseController.Instance.isSetCloak = true;
                PlayerSkillUseController.Instance.AddSkill(id);
                SaveQuickbar();

                // 保存，下次登录时使用
                if (characterInfo != null)
                {
                    if (type == 4)
                    {
                        PlayerPrefs.SetInt(SystemManager.sid + "_" + characterInfo.cid + "Pos4Skillid", id);
                    } else if (type == 3)
                    {
                        PlayerPrefs.SetInt(SystemManager.sid + "_" + characterInfo.cid + "Pos5Skillid", id);
                    }
                }

                SkillCdController.Instance.ResetSkillCd(skillpos);
            });
        }
    }

    public List<skillsInfo> GetCurrentTypeSkil(uint type = 0)
    {
        List<skillsInfo> data = _get_skill_by_type(type);
        return data;
    }

    /// <summary>
    /// A bk_type 1 book skill whose slot index equals type is taken and skips the other tests.
    /// Otherwise type 4 selects cloak skills, 5 selects ids in lightSkill, and 3 selects ids in the
    /// "skill" shortcut list; any other type returns only matching book skills. The result keeps
    /// _skillArr order.
    /// </summary>
    protected List<skillsInfo> _get_skill_by_type(uint type)
    {
        List<skillsInfo> data = new List<skillsInfo>();

        Variant skillconf = null;
        string[] keysArr = null;

        Variant bookconf = null;

        int len = 0;
        for (int i = 0; i < _skillArr.Count; i++)
        {
            skillsInfo skillData = _skillArr[i];
            if (skillData.bkid > 0)
            {
                bookconf = LoadConfigManager.svrSkillConfig.get_book_conf((int)skillData.bkid);
                if (bookconf != null && bookconf["bk_type"]._int == 1)
                {
                    if (_getBookSkilIndex(skillData) == (int)type)
                    {
                        data.Add(skillData);
                        continue;
                    }
                }
            }

            if (type == 4)
            {
                skillconf = LoadConfigManager.svrSkillConfig.get_skill_conf((int)skillData.skid);
                if (skillconf != null && skillconf["skill_type"]._uint == Const.SKILL_TYPE_CLOAK)
                {
                    data.Add(skillData);
                }
            }
            else if (type == 5)
            {
                string light_ids = LoadConfigManager.clientGeneralConfig.GetCommonConf("lightSkill")._str;
                keysArr = light_ids.split(",");
                for (len = 0; len < keysArr.Length; len++)
                {
                    if (skillData.skid == System.Convert.ToUInt32(keysArr[len]))
                    {
                        data.Add(skillData);
                        break;
                    }
                }
            }
            else if (type == 3)
            {
                string[] keys = _getOtherShortcutKeys("skill");
                for (len = 0; len < keys.Length; len++)
                {
                    if (skillData.skid == System.Convert.ToUInt32(keys[len]))
                    {
                        data.Add(skillData);
                        break;
                    }
                }
            }
        }

        return data;
    }

    /// <summary>
    /// Returns the shortcut config's comma-separated id field for type, split into strings. The
    /// config entry must exist.
    /// </summary>
    protected string[] _getOtherShortcutKeys(string type)
    {
        Variant sc_conf = LoadConfigManager.clientGeneralConfig.GetShortcutKey(type);
        string keys = sc_conf["id"]._str;
        return keys.split(",");
    }

    /// <summary>
    /// Stores the server list as given. isLoadShortcutData always returns true, so setShortcutInfo
    /// is always called, and it returns early on a null list.
    /// </summary>
    public void setClientConfig(List<msg_quickbar> clientConf)
    {
        _quickbar = clientConf;
        if (isLoadShortcutData())
        {
            setShortcutInfo();
        }
    }

    protected bool isLoadShortcutData()
    {
        return true;
    }

    protected void setShortcutInfo()
    {
        if (_quickbar == null)
        {
            return;
        }
    }

    /// <summary>
    /// Replaces the cleared list with the controller's current bar, then updates the local client
    /// config and sends the save request on every call. With no controller, an empty list is stored
    /// and sent.
    /// </summary>
    public void SaveQuickbar()
    {
        quickBarData.Clear();
        if (PlayerSkillUseController.Instance != null)
        {
            quickBarData = PlayerSkillUseController.Instance.GetQuickBarArr();
        }

        GameDataManager.generalData.SetClientConf(quickBarData);
        GameDataManager.generalData.SendSaveQuickbar(quickBarData);
        if (_saveQuickbarTm == 0)
        {
            _saveQuickbarTm = APP.Instance.timer.getTime() + 60 * 1000;
        }
    }

    public void ClearAllDelayAction()
    {
        DelayActList.Clear();
    }

    /// <summary>
    /// Entries whose ActTime has passed run once unless IsSent is set; only DamageAction does work,
    /// forwarding the hp change to WhenAttChange. Due entries are removed and released. Null
    /// entries are logged and stay in the list.
    /// </summary>
    void Update()
    {
        if (DelayActList == null)
        {
            return;
        }

        for (int i = 0; i < DelayActList.Count; i++)
        {
            DelayActPerformInfo re = DelayActList[i];
            if (re == null)
            {
                Debug.LogError("there is a null delayaction");
                continue;
            }

            if (re.ActTime > Time.time)
            {
                continue;
            }


            if (!re.IsSent)
            {
                switch (re.type)
                {
                    case DelayActionType.None:
                        break;
                    case DelayActionType.DamageAction: WhenAttChange(re.iid, (msg_hpchange)(re.Data)); break;
                    case DelayActionType.UnderAttackAction: break;
                    case DelayActionType.MonsterRespawn: break;
                    default: break;
                }
            }
            DelayActList.RemoveAt(i);
            DelayDamageInfo.Release((msg_hpchange)(re.Data));
            DelayActPerformInfo.Release(re);
        }

        // The click sign is hidden about 2 seconds after Update first sees it active, measured in
        // real time, so time scale does not affect it.
        if (ClickSign != null && ClickSign.activeSelf)
        {
            if (clicksigntime == 0)
            {
                clicksigntime = Time.realtimeSinceStartup;
            }

            if (Time.realtimeSinceStartup - clicksigntime > 2)
            {
                clicksigntime = 0;
                ClickSign.SetActive(false);
            }

        }

    }

    /// <summary>
    /// The local character's hp change goes to its health component. Any other iid is passed to
    /// both MonsterManager and RemotePlayerManager.
    /// </summary>
    private void WhenAttChange(uint iid, msg_hpchange msg)
    {
        if (iid == PlayerManager.characterInfo.iid)
        {
            if (PlayController.Instance != null && PlayController.Instance.components != null)
            {
                PlayController.Instance.components.health.OnHpChange(msg);
            }
        }
        else
        {
            MonsterManager.Instance.UpdateHpChange(iid, msg);
            RemotePlayerManager.Instance.UpdateHpChange(iid, msg);
        }
    }

    public List<uint> GetActAchives()
    {
        return _actAchives;
    }

    //卸载头顶名称的称号
    public void ShowAchive(bool b)
    {
        // Repeating the current value returns early. A change only flips _showAchTitle, which
        // AddAchive and RemoveAchive check before updating the head title.
        if (_showAchTitle == b)
        {
            return;
        }
        _showAchTitle = b;
        if (_showAchTitle)
        {
            for (int i = 0; i < _actAchives.Count; i++)
            {
                
            }
        }
        else
        {
            for (int i = 0; i < _actAchives.Count; i++)
            {

            }
        }
    }

    /// <summary>
    /// Adds each id in order through AddAchive, turning Z_CAMP_MZ into X_CAMP_MZ unless camp is 1.
    /// The clan territory check is skipped on battle-server levels.
    /// </summary>
    public void initAchives(List<uint> achs)
    {
        uint camp = characterInfo.camp;
        for (int i = 0; i < achs.Count; i++)
        {
            uint id = achs[i];
            if (id == Z_CAMP_MZ)
            {
                if (camp == 1)
                {
                    AddAchive(Z_CAMP_MZ);
                }
                else
                {
                    AddAchive(X_CAMP_MZ);
                }
            }
            else
            {
                AddAchive(id);
            }
        }
        if(!GameDataManager.levelData.IsInBattleSrvLvl()) UpdateClanAchive(camp);
    }

    /// <summary>
    /// Camp 1 looks up territory 2 and camp 2 looks up territory 4; any other camp does nothing.
    /// The chosen config is kept in _clan_achive_tar, and the request passes getClanTerrInfoBack as
    /// its reply handler.
    /// </summary>
    public void UpdateClanAchive(uint camp)
    {
        Variant clan_t = null;
        if (camp == 1)
        {
            clan_t = LoadConfigManager.svrLevelConfig.get_clan_territory(2);
        }
        else if (camp == 2)
        {
            clan_t = LoadConfigManager.svrLevelConfig.get_clan_territory(4);
        }
        if (clan_t != null)
        {
            _clan_achive_tar = clan_t;
            GameDataManager.levelData.GetClanTerrInfo(clan_t["id"]._uint, getClanTerrInfoBack);
        }            
    }

    /// <summary>
    /// The reply message is not read. The territory id comes from _clan_achive_tar, or is 0 when
    /// none was chosen.
    /// </summary>
    private void getClanTerrInfoBack(s2c_clanter_res data)
    {
        uint clanter = 0;
        if (_clan_achive_tar != null)
        {
            clanter = _clan_achive_tar["id"]._uint;
        }
        uint master_by_clan_id = (uint)GameDataManager.levelData.IsClanHasClte(clanter);
        if (characterInfo.clanid != 0 && characterInfo.clanid == master_by_clan_id && characterInfo.achs != null)
        {
            for (int i = 0; i < characterInfo.achs.Count; i++)
            {
                if (characterInfo.achs[i] == Z_CAMP_MZ)
                {
                    break;
                }
            }
        }
    }

    //更新称号
    public void AddAchive(uint achid)
    {
        // Applies the same camp swap as initAchives, so a caller passing Z_CAMP_MZ directly still
        // gets X_CAMP_MZ outside camp 1.
        if(achid == Z_CAMP_MZ)
        {
            uint camp = characterInfo.camp;
            if (camp == 1)
            {
                achid = Z_CAMP_MZ;
            }
            else 
            {
                achid = X_CAMP_MZ;
            }
        }
        // Every active title is first marked not current, even when achid is already active. A new
        // id is appended; fashion titles (per IsFashionAchid) stop there without a head title, and
        // others get their language-table title drawn above PlayerController's head while titles
        // are shown.
        if (_actAchives.Count > 0)
        {
            for (int i = 0; i < _actAchives.Count; i++)
            {
                GameDataManager.achivesData.set_cur_archive(_actAchives[i], false);
            }
        }
        if (_actAchives.IndexOf(achid) < 0)
        {
            _actAchives.Add(achid);
            if (LoadConfigManager.clientGeneralConfig.IsFashionAchid((int)achid))
            {
                uint fashionid = (uint)PlayerPrefs.GetInt("fashionid");
                if (fashionid > 0 && fashionid == achid)
                {
                }
                return;
            }
            if (_showAchTitle)
            {
                string title = SystemManager.database.GetLanguagePark("achive", achid.ToString());
                GUIManager.headsDisplay.UpdateTitles(Instance.PlayerController, true, title);
            }
        }
    }

    //卸载称号
    public void RemoveAchive(uint achid)
    {
        // Unknown ids are ignored. If the removed id is the character's stored fashion id, that id
        // is reset to 0. The head title is removed only while titles are shown.
        int index = _actAchives.IndexOf(achid);
        if (index >= 0)
        {
            _actAchives.RemoveAt(index);
            if (achid == GameDataManager.achivesData.GetFashionid(PlayerManager.characterInfo.cid))
            {
                GameDataManager.achivesData.SetFashionid(PlayerManager.characterInfo.cid, 0);
            }
            if (_showAchTitle)
            {
                string title = SystemManager.database.GetLanguagePark("achive", achid.ToString());
                GUIManager.headsDisplay.UpdateTitles(Instance.PlayerController, false, title);
            }
        }
    }

    //需要自动获取的称号初始化
    public void initPlatAchives()
    {
        Variant achivesConfig = LoadConfigManager.svrGeneralConfig.GetAchiveData();
        List<msg_achives> list = GameDataManager.achivesData.GetAchives();
        List<uint> actlist = GetActAchives();
        for (int i = 0; i < achivesConfig._arr.Count; i++)
        {
            Variant achiData = achivesConfig._arr[i];
            if (achiData.ContainsKey("auto_get") == false)
            {
                continue;
            }
            bool isHas = false;
            for (int n= 0; n < list.Count;n++)
            {
                msg_achives team = list[n];
                if (team.id == achiData["id"]._uint)
                {
                    isHas = true;
                    break;
                }
            }
            if (isHas)
            {
                continue;
            }
            Variant attchk = null;
            if (achiData.ContainsKey("auto_get"))
            {
                attchk = achiData["auto_get"]._arr[0]["attchk"];
            }
            if (attchk != null)
            {
                
            }
        }
    }

    /// <summary>
    /// A reused buffer that is cleared on each call. The returned list is this same instance, so
    /// its contents change on the next SortBcsByToDisUp.
    /// </summary>
    private List<uint> bclist = new List<uint>(50);
    /// <summary>
    /// Collects ids of valid remote characters and non-collectable monsters that have a cached
    /// transform, then sorts them by distance to target, nearest first. A null target makes every
    /// comparison return 0, so no distance order is applied.
    /// </summary>
    public List<uint> SortBcsByToDisUp(Transform target)
    {
        bclist.Clear();

        Dictionary<uint, BaseController>.Enumerator enumerator = Recipients.GetEnumerator();

        while (enumerator.MoveNext())
        {
            BaseController bc = enumerator.Current.Value;
            if (bc.ObType != ObjectType.RemoteCharacter && bc.ObType != ObjectType.Monster)
            {
                continue;
            }

            if (bc.ObType == ObjectType.Monster && bc.is_collect == true)
            {
                continue;
            }

            if (bc.IsValid() && bc.CacheTrans != null)
            {
                bclist.Add(bc.IID);
            }
        }
        enumerator.Dispose();

        bclist.Sort((uint bc1, uint bc2) =>
        {
            BaseController bControl = null;
            BaseController aControl = null;
            if (Recipients.ContainsKey(bc1))
            {
                bControl = Recipients[bc1];
            }

            if (Recipients.ContainsKey(bc2))
            {
                aControl = Recipients[bc2];
            }

            if (bControl.CacheTrans == null || aControl.CacheTrans == null || target == null)
            {
                return 0;
            }

            float bdis = Vector3.Distance(bControl.CacheTrans.position, target.position);
            float adis = Vector3.Distance(aControl.CacheTrans.position, target.position);

            if (bdis == adis)
            {
                return 0;
            }

            if (bdis > adis)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });

        return bclist;
    }

    #region 外挂检测函数
    /*
     * 随机出玩家名字
     * */
    public string getPlayerName()
    {
        // Joins a random surname with a random boy or girl given name, picking either list with
        // even odds from Random.Range(0, 2).
        int index = 0;
        index = Random.Range(0, SystemManager.database.Surname_surname_list.Count - 1);
        string name = SystemManager.database.Surname_surname_list[index];
        string boyOrGirl = string.Empty;

        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            index = Random.Range(0, SystemManager.database.Surname_boyname_List.Count - 1);
            boyOrGirl = SystemManager.database.Surname_boyname_List[index];
        }
        else
        {
            index = Random.Range(0, SystemManager.database.Surname_girlname_List.Count - 1);
            boyOrGirl = SystemManager.database.Surname_girlname_List[index];
        }

        return name + boyOrGirl;
    }

    /// <summary>
    /// 开始对主角播放升级特效
    /// </summary>
    public void PlayMajorLevelUpEff()
    {
        // Waits 1000 on the app timer before playing level_up on the local model and showing the
        // level-up UI. PlayController.Instance is read when the callback runs, not when it is
        // scheduled.
        APP.Instance.timer.doOnce(1000, () =>
        {
            GameManager.particle.PlayParticleWithName("level_up", PlayController.Instance.CoreModel.transform);
            GUIManager.effectManager.ShowLevelUp();
        }, true);
    }

    /// <summary>
    /// 显示或者隐藏武器特效
    /// </summary>
    /// <param name="isShow"></param>
    public void WpnSpcEffControl(bool isShow)
    {

        // Covers each tracked object with an equipment model manager, including objects hidden by
        // SpriteLeave, since those stay in Recipients.
        var enu = Recipients.GetEnumerator();
        while (enu.MoveNext())
        {
            if (enu.Current.Value != null)
            {
                var bc = enu.Current.Value;
                if (bc.components != null && bc.components.equipModelMgr != null)
                {
                    bc.components.equipModelMgr.ShowWpnSpcEff(isShow);
                }
            }
        }

        enu.Dispose();
    }

    #endregion

    /// <summary>
    /// Coroutine that removes the existing local player and yields frame by frame until
    /// PlayController.Instance is null. It then builds a fresh SelfPlayer under this manager with a
    /// new PlayController and points the free-look camera at it. If no local player exists at the
    /// start, nothing is created.
    /// </summary>
    public IEnumerator InitialPlayerManager()
    {
        if (PlayController.Instance != null)
        {
            PlayController.Instance.RemoveFromScene(true);
            while (PlayController.Instance != null)
            {
                yield return null;
            }

            if (PlayController.Instance == null)
            {
                Debug.LogError("new playcontroller");
                GameObject selfPlayer = new GameObject("SelfPlayer");
                selfPlayer.transform.SetParent(transform);
                selfPlayer.transform.localPosition = Vector3.zero;
                selfPlayer.transform.localEulerAngles = Vector3.zero;
                PlayerController = selfPlayer.AddComponent<PlayController>();
                if (FreeLookCam.Instance != null)
                {
                    FreeLookCam.Instance.SetTarget(selfPlayer.transform);
                }
            }
        }
    }

}
