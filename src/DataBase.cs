/*
 * Loads the game's configuration tables from TextAsset fields into typed arrays, then into
 * dictionaries and lists that the rest of the game queries by id, name or group. Initial drives
 * the sequence. ParserTextAsset turns each asset into an array through CsvImporter, or keeps raw
 * bytes for the XML assets. The DoLoad and Load methods then index those arrays, and finally
 * monsters and atlas bundle paths are registered. The Get accessors read only those arrays and
 * indexes, so they find nothing until Initial has run. A forced re-run through Initial(true) first
 * empties the indexes with ClearDatabaseDict, so entries from the previous load do not linger.
 */
using UnityEngine;
using System;
using Mogo.Util;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Welrovo.Game;
using AssetBundles;
using XLua;

/// <summary>
/// Table assets are assigned in the inspector. The matching hidden arrays are filled by
/// ParserTextAsset and then read by the index builders and accessors below.
/// </summary>
public class DataBase : MonoBehaviour
{
    // 禁用CSV解析
    public bool disableCsvImporter = false;

    ///NewServerActive
    public TextAsset NewServerActiveAsset;
    [HideInInspector]
    public NewServerActiveData[] NewServerActiveDatas;
    /// <summary>
    /// Scans NewServerActiveDatas on every call and returns a new array of the rows whose dataType
    /// equals type, in table order. When nothing matches, the result is an empty array rather than
    /// null.
    /// </summary>
    public NewServerActiveData[] getNewServerActiveDatasbyType(int type)
    {
        return NewServerActiveDatas.Where(obj => obj.dataType == type).ToArray();
    }
    /// <summary>
    /// 节日活动
    /// </summary>
    public TextAsset FestivalActiveAsset;
    [HideInInspector]
    public FestivalAcitveData[] FestivalActiveDatas;
    /// <summary>
    /// Filters on activeType the same way: a fresh array each call, table order kept, empty when no
    /// row matches.
    /// </summary>
    public FestivalAcitveData[] getFestivalActiveDatasbyType(int activeType)
    {
        return FestivalActiveDatas.Where(obj => obj.activeType == activeType).ToArray();
    }

    /// <summary>
    /// 活动图标
    /// </summary>
    public TextAsset ActiveIconAsset;
    [HideInInspector]
    public ActiveIconData[] ActiveIconDatas;

    /// <summary>
    /// 相思樊库
    /// </summary>
    public TextAsset GuildAsset;
    [HideInInspector]
    public GuildData[] GuildDatas;

    /// <summary>
    /// Parsed with the same GuildData row type as GuildAsset, but searched only by
    /// GetEXGuildDataByID.
    /// </summary>
    public TextAsset ExpernenceGuildAsset;
    [HideInInspector]
    public GuildData[] ExpernenceGuildDatas;

    /// <summary>
    /// 开启功能
    /// </summary>
    public TextAsset OpenSystemAsset;
    [HideInInspector]
    public OpenSystemData[] OpenSystemDatas;


    /// <summary>
    /// 开启的按钮
    /// </summary>
    public TextAsset OpenSystemPageAsset;
    [HideInInspector]
    public OpenSystemPageData[] OpenSystemPageDatas;

    /// <summary>
    /// Keyed by each row's matName and filled by DoLoadArtRes. A later row with the same matName
    /// replaces the earlier one.
    /// </summary>
    public readonly Dictionary<string,ArtRes> artResIndexs = new Dictionary<string,ArtRes>();
    public TextAsset artResAsset;
    [HideInInspector]
    public ArtRes[] artResVector;

    /// <summary>
    /// 状态
    /// </summary>
    public TextAsset StateAsset;
    [HideInInspector]
    public StateConfig[] stateConfigs;
    /// <summary>
    /// Two-level index built by DoLoadStateConfig: the outer key is StateClassId and the inner key
    /// is State_id.
    /// </summary>
    public Dictionary<int, Dictionary<int, StateConfig>> StatesDic = new Dictionary<int, Dictionary<int, StateConfig>>();

    /// <summary>
    /// 技能表
    /// </summary>
    public readonly Dictionary<int, SkillTemplate> skillInfoIndexs = new Dictionary<int, SkillTemplate>();
    /// <summary>
    /// Rows parsed from this asset feed two dictionaries with opposite duplicate rules.
    /// skillInfoIndexs keeps the first row per skillID and is read by GetSkill. playerFightSkill
    /// keeps the last row and is read by GetPlayerSkill.
    /// </summary>
    public TextAsset PlayerSkillAsset;
    [HideInInspector]
    public SkillTemplate[] PlayerSkillConfigs;
    /// <summary>
    /// 战斗系统专属技能
    /// </summary>
    public Dictionary<int, SkillTemplate> playerFightSkill = new Dictionary<int, SkillTemplate>();
    /// <summary>
    /// 伤害显示表
    /// </summary>
    public TextAsset SkillDamangeShowAsset;
    [HideInInspector]
    public SkillDamageShowConfig[] skilldamagershows;
    /// <summary>
    /// Keyed by skillId and filled by DoLoadDamageShowConfig. The last row for an id wins.
    /// </summary>
    public Dictionary<int, SkillDamageShowConfig> skilldamageshowDict = new Dictionary<int, SkillDamageShowConfig>();

    /// <summary>
    /// 击飞动作表
    /// </summary>
    public TextAsset JumpActionAsset;
    [HideInInspector]
    public JumpActionConfig[] JumpActions;
    /// <summary>
    /// Maps CarrType to its jump configs in table order. LoadJumpConfig builds it and GetJumpConfig
    /// searches it.
    /// </summary>
    public Dictionary<int,List<JumpActionConfig>> JumpActionDic = new Dictionary<int, List<JumpActionConfig>> ();

    /// <summary>
    /// 技能特效
    /// </summary>
    public SkillsData skilldata;

    /// <summary>
    /// Filled from skilldata.skills by DoLoadSkillEffect, which keeps the first row for each id and
    /// skips id 0. skilldata is a serialized object, not a parsed CSV.
    /// </summary>
    public readonly Dictionary<int, Skill> skillEffIndexs = new Dictionary<int, Skill>();
    /// <summary>
    /// 怪的技能特效，需要和上面分开，因为可能ID会和上面冲突
    /// </summary>
    public readonly Dictionary<int, Skill> skillEffMonsterIndexs = new Dictionary<int, Skill>();

    /// <summary>
    /// 相机曲线表
    /// </summary>
    public CameraCurveData cameraCurveData;
    /// <summary>
    /// Filled from cameraCurveData.cameraCurves by DoloadCAmeraCurveData, keyed by curveID, with a
    /// later curve overwriting an earlier one.
    /// </summary>
    public readonly Dictionary<int, CameraCurve> cameraCurvesDict = new Dictionary<int, CameraCurve>();

    /// <summary>
    /// 建模表
    /// </summary>
    public Dictionary<int, BaseModelTemplate> modelIndexs = new Dictionary<int, BaseModelTemplate>();
    /// <summary>
    /// 玩家装备建模表
    /// </summary>
    public Dictionary<int, PlayerAndEquipModel> playermodelIndex = new Dictionary<int, PlayerAndEquipModel> ();
    /// <summary>
    /// The monster, NPC, mount and player model tables all land in modelIndexs, written by
    /// LoadModel in that order. When two tables share an id, the later table's row wins, so a
    /// player model replaces a monster model with the same id.
    /// </summary>
    public TextAsset npcModelAsset;
    [HideInInspector]
    public NpcModel[] npcModels;
    public TextAsset mountModelAsset;
    [HideInInspector]
    public MountModel[] mountModels;
    public TextAsset monsterModelAsset;
    [HideInInspector]
    public MonsterModel[] monsterModels;
    /// <summary>
    /// These rows go into both modelIndexs and playermodelIndex. That lets GetPlayerModel return
    /// the concrete PlayerAndEquipModel type.
    /// </summary>
    public TextAsset playerAndEquipModelAsset;
    [HideInInspector]
    public PlayerAndEquipModel[] playerAndEquipModels;

    /// <summary>
    /// 系统错误码表
    /// </summary>
    public TextAsset SystemErrorCodeAsset;
    [HideInInspector]
    public SystemErrorCode[] SystemErrorCodes;

    /// <summary>
    /// 等级经验表
    /// </summary>
    public TextAsset LevelExperienceDataAsset;
    [HideInInspector]
    public LevelExperienceData[] LevelExperienceDatas;
    // 获取NpcData通过类型
    public NpcData GetNpcDataByType(Int32 type)
    {
        // A missing id logs an error and returns null. GetNpcDataById instead returns null without
        // logging.
        NpcData npcData = null;
        if (!npcIndexs.TryGetValue(type, out npcData))
        {
            Debug.LogError("cannot find npcId config: " + type);
        }
        return npcData;
    }

    /// <summary>
    /// Filled by DoLoadNpc, which keeps the first row for each id.
    /// </summary>
    public readonly Dictionary<Int32, NpcData> npcIndexs = new Dictionary<Int32, NpcData>();

    public TextAsset npcAsset;

    [HideInInspector]
    public NpcData[] npcs;
    /// <summary>
    /// 获得建模表信息
    /// </summary>
    /// <param name="modelId">模型编号</param>
    /// <returns>实体建模表信息</returns>
    [DoNotToLua]
    public BaseModelTemplate GetModle(int modelId)
    {
        // Reads the combined index from LoadModel. The result is null for an id found in none of
        // the four model tables, and always null for id 0, because zero ids are never indexed.
        if (!modelIndexs.ContainsKey(modelId))
        {
            return null;
        }
        return modelIndexs[modelId];
    }

    [DoNotToLua]
    public PlayerAndEquipModel GetPlayerModel(int modelId)
    {
        // Only player and equipment models are found here. A monster, NPC or mount id returns null
        // even when GetModle would find it.
        if (!playermodelIndex.ContainsKey(modelId))
        {
            return null;
        }
        return playermodelIndex[modelId];
    }

    [DoNotToLua]
    public string GetSystemErrorMsg(int id)
    {
        // An unknown id gives a fixed placeholder string of question marks rather than null, so
        // callers can display the result directly.
        if (!SystemErrorCodeIndexs.ContainsKey(id))
        {
            return "???????";
        }
        return SystemErrorCodeIndexs[id].val;
    }
   
    /// <summary>
    /// Keyed by the row's key column. LoadModel skips key 0, and a later row with the same key
    /// overwrites an earlier one.
    /// </summary>
    public readonly Dictionary<int, SystemErrorCode> SystemErrorCodeIndexs = new Dictionary<int, SystemErrorCode>();

    /// <summary>
    /// Keyed by Level and filled by LoadModel, which skips Level 0. A later row with the same level
    /// overwrites an earlier one.
    /// </summary>
    public readonly Dictionary<int, LevelExperienceData> LevelExperienceDataIndexs = new Dictionary<int, LevelExperienceData>();
    /// <summary>
    /// Only re-parses the arrays. The dictionaries stay as they were until the matching DoLoad
    /// methods or Initial run again.
    /// </summary>
    public void ParserTextAssetHook()
    {
        ParserTextAsset();
    }

    /// <summary>
    /// 语言包配置
    /// </summary>
    public TextAsset LanguagePackAsset;
    /// <summary>
    /// Secondary language packs. DoLanguagePack reads them after LanguagePackAsset, and a group/key
    /// pair already present is kept, so these only supply entries the first pack lacks.
    /// </summary>
    public TextAsset LanguagePackAsset1;
    public TextAsset LanguagePackAsset2;

    [HideInInspector]
    public LanguagePackConfig[] LanguagePacks;

    [HideInInspector]
    public LanguagePackConfig[] LanguagePacks1;

    [HideInInspector]
    public LanguagePackConfig[] LanguagePacks2;

    /// <summary>
    /// 去机型language表里的值
    /// </summary>
    public Dictionary<string,Dictionary<string, string>> LanguagePackValList = new Dictionary<string,Dictionary<string,string>>();
    /// <summary>
    /// Must run before any index builder, because those read the arrays assigned here. Every
    /// TextAsset field used below must be assigned, since each one is dereferenced for its bytes or
    /// name.
    /// </summary>
    public void ParserTextAsset()
    {
        // Leaves every array untouched, so a later index build works from whatever values the
        // arrays already hold.
        if (disableCsvImporter)
        {
            return;
        }
        LoggerHelper.Debug("ParserTextAsset ");

        // Each CSV table goes through GetDataBaseBytes. Outside mobile platforms its content
        // therefore comes from a file in StreamingAssets rather than from the asset's bytes.
        NewServerActiveDatas = CsvImporter.Parser<NewServerActiveData>(GetDataBaseBytes(NewServerActiveAsset));
        
        FestivalActiveDatas = CsvImporter.Parser<FestivalAcitveData>(GetDataBaseBytes(FestivalActiveAsset));
        ActiveIconDatas = CsvImporter.Parser<ActiveIconData>(GetDataBaseBytes(ActiveIconAsset));
        
        GuildDatas = CsvImporter.Parser<GuildData>(GetDataBaseBytes(GuildAsset));
        ExpernenceGuildDatas = CsvImporter.Parser<GuildData>(GetDataBaseBytes(ExpernenceGuildAsset));
        
        OpenSystemDatas = CsvImporter.Parser<OpenSystemData>(GetDataBaseBytes(OpenSystemAsset));
        OpenSystemPageDatas = CsvImporter.Parser<OpenSystemPageData>(GetDataBaseBytes(OpenSystemPageAsset));


        artResVector = CsvImporter.Parser<ArtRes>(GetDataBaseBytes(artResAsset));
        stateConfigs = CsvImporter.Parser<StateConfig>(GetDataBaseBytes(StateAsset));
        npcModels = CsvImporter.Parser<NpcModel>(GetDataBaseBytes(npcModelAsset));
        mountModels = CsvImporter.Parser<MountModel>(GetDataBaseBytes(mountModelAsset));
        monsterModels = CsvImporter.Parser<MonsterModel>(GetDataBaseBytes(monsterModelAsset));

        monsters = CsvImporter.Parser<Monster>(GetDataBaseBytes(monsterAsset));

        Recharges = CsvImporter.Parser<Rechargeinfo>(GetDataBaseBytes(RechargeAsset));

        playerAndEquipModels = CsvImporter.Parser<PlayerAndEquipModel>(GetDataBaseBytes(playerAndEquipModelAsset));
        SystemErrorCodes = CsvImporter.Parser<SystemErrorCode>(GetDataBaseBytes(SystemErrorCodeAsset));
        LevelExperienceDatas = CsvImporter.Parser<LevelExperienceData>(GetDataBaseBytes(LevelExperienceDataAsset));
        PlayerSkillConfigs = CsvImporter.Parser<SkillTemplate>(GetDataBaseBytes(PlayerSkillAsset));
        skilldamagershows = CsvImporter.Parser<SkillDamageShowConfig>(GetDataBaseBytes(SkillDamangeShowAsset));
        JumpActions = CsvImporter.Parser<JumpActionConfig>(GetDataBaseBytes(JumpActionAsset));
        mapNames = CsvImporter.Parser<MapInfoConfig>(GetDataBaseBytes(MapNameAsset));
        NameColors = CsvImporter.Parser<NameColor>(GetDataBaseBytes(NameColorAsset));
        ItemTipConfigs = CsvImporter.Parser<ItemTipConfig>(GetDataBaseBytes(ItemTipConfigAsset));
        LanguagePacks = CsvImporter.Parser<LanguagePackConfig>(GetDataBaseBytes(LanguagePackAsset));
        LanguagePacks1 = CsvImporter.Parser<LanguagePackConfig>(GetDataBaseBytes(LanguagePackAsset1));
        LanguagePacks2 = CsvImporter.Parser<LanguagePackConfig>(GetDataBaseBytes(LanguagePackAsset2));
        npcs = CsvImporter.Parser<NpcData>(GetDataBaseBytes(npcAsset));

        ShakeParamConfigs = CsvImporter.Parser<ShakeParamConfig>(GetDataBaseBytes(ShakeParamAsset));

        CmViewParamConfigs = CsvImporter.Parser<CameraViewParamConfig>(GetDataBaseBytes(CmViewParaAsset));

        atlasCtrlConfigs = CsvImporter.Parser<AtlasCtrlConfig>(GetDataBaseBytes(AtlasCtrlConfigAsset));
        headColorConfigs = CsvImporter.Parser<HeadColorConifg>(GetDataBaseBytes(HeadColorAsset));
        SystemSettingConfigs = CsvImporter.Parser<SystemSettingConfig>(GetDataBaseBytes(SystemSettingConfigAsset));

        // These four assets are not parsed here. Their raw bytes are stored for other code to
        // read, and GetXmlDatas picks the source.
        _generalConfigData = GetXmlDatas(generalConfigAsset);
        _activityConfigData = GetXmlDatas(activityConfigAsset);
        _aiConfigData = GetXmlDatas(aiConfigAsset);
        _clientItemConfigData = GetXmlDatas(clientItemConfigAsset);
        
        // The shield list reads the asset's bytes directly, bypassing GetDataBaseBytes, so it
        // comes from the asset on every platform. It is split into plain strings rather than typed
        // rows.
        ShieldStrings = CsvImporter.ParserShieldStrings(ShieldStringAsset.bytes);
        SurnameInfor = CsvImporter.Parser<SurnameLibrary>(GetDataBaseBytes(SurnameAsset));
        LoadingTips = CsvImporter.Parser<LoadingTips>(GetDataBaseBytes(LoadingTipsAsset));
        LockBossCameraConfigs = CsvImporter.Parser<LockBossCameraConfig>(GetDataBaseBytes(BossLockCameraAsset));
        mapcacheArray = CsvImporter.Parser<MapCacheConfig>(GetDataBaseBytes(mapcacheAsset));
        mapsafetyzxones = CsvImporter.Parser<MapSafetyZoneConfig>(GetDataBaseBytes(mapsafetyzoneasset));

        // Elf speech tips reuse the LoadingTips row type. PandaTalkTips filters them by level.
        ElfSpeakTips = CsvImporter.Parser<LoadingTips>(GetDataBaseBytes(ElfSpeakTipsAsset));

        // Two question tables share the Questions row type. DoLoadQuestion indexes them separately
        // into questioinsAPack and questioinsBPack.
        questioinsAs = CsvImporter.Parser<Questions>(GetDataBaseBytes(questioinsA));
        questioinsBs = CsvImporter.Parser<Questions>(GetDataBaseBytes(questioinsB));

        talkwords = CsvImporter.Parser<TalkWordsConfig>(GetDataBaseBytes(talkwordsAsset));

        chatColors = CsvImporter.Parser<chatColor>(GetDataBaseBytes(chatColorAsset));                
    }
    /// <summary>
    ///获得文本文件
    /// </summary>
    /// <param name="textAsset"></param>
    /// <returns></returns>
    private byte[] GetDataBaseBytes(TextAsset textAsset)
    {
        // On any non-mobile platform, only the asset's name is used. The file
        // StreamingAssets/DataBase/<name>.txt is read from disk, so that file must exist or
        // ReadAllBytes throws. On mobile the asset's own bytes are returned.
        if ( !Application.isMobilePlatform) 
        {
            //Data下
            return System.IO.File.ReadAllBytes(Application.streamingAssetsPath + "/DataBase/" + textAsset.name + ".txt");
        }
        return textAsset.bytes;
    }
    /// <summary>
    /// Controls only the XML assets read by GetXmlDatas. The CSV tables follow the platform check
    /// in GetDataBaseBytes instead.
    /// </summary>
    public bool loadDataBaseFromStreamingAsset = false;

    private byte[] GetXmlDatas(TextAsset textAsset)
    {
        // When set, reads StreamingAssets/DataBase/<name>.xml on every platform. Otherwise it
        // returns the asset's embedded bytes.
        if (loadDataBaseFromStreamingAsset)
        {
            return System.IO.File.ReadAllBytes(Application.streamingAssetsPath + "/DataBase/" + textAsset.name + ".xml");
        }
        return textAsset.bytes;
    }

    [DoNotToLua]
    public ArtRes GetArtRes(string name)
    {
        ArtRes artRes;
        // Exact, case-sensitive match on matName; a missing name returns null.
        if (!artResIndexs.TryGetValue(name, out artRes))
        {
            return null;
        }
        return artRes;
    }
    [DoNotToLua]
    public SkillTemplate GetSkill(int id)
    {
        SkillTemplate skillinfo;
        if (skillInfoIndexs.TryGetValue(id, out skillinfo))
        {
            return skillinfo;
        }
        return null;
    }

    [DoNotToLua]
    public Skill GetPlayerRealSkillEffBySkillid(int id)
    {
        // Two-step lookup. The skill template comes from playerFightSkill, then the effect is
        // looked up by the template's resourceId. An id missing from playerFightSkill yields null
        // at once.
        SkillTemplate skillInfo = this.GetPlayerSkill(id);
        if (skillInfo == null)
        {
            return null;
        }
        // GetPlayerSkillEff returns null for resourceId 0 or an unknown resourceId, which sends
        // control to the fallback below.
        Skill skill =  this.GetPlayerSkillEff(skillInfo.resourceId);
        if (skill != null)
        {
            return skill;
        }
        else
        {
            // Falls back to using the skill id itself as the effect id. For example, skill 1001
            // with resourceId 0 resolves to effect 1001 when one exists.
            return this.GetPlayerSkillEff(id);
        }

    }

    [DoNotToLua]
    public SkillTemplate GetPlayerSkill(int id)
    {
        SkillTemplate skillinfo;
        // Reads only playerFightSkill, which holds the last CSV row per skillID. A miss is logged
        // and returns null.
        if (playerFightSkill.TryGetValue(id, out skillinfo))//去战斗系统专属表查找
        {
            return skillinfo;
        }
        else
        {
            UnityEngine.Debug.Log(id + "is not skillInfo exist");
        }
        return null;
    }
    [DoNotToLua]
    public Skill GetSkillEff(int resourceId)
    {
        Skill skillEff;
        // The monster table is searched first, so when the same id exists in both tables the
        // monster effect wins. The player table is only a fallback.
        if (skillEffMonsterIndexs.TryGetValue(resourceId, out skillEff))
        {
            return  skillEff;
        }
        if (skillEffIndexs.TryGetValue(resourceId, out skillEff))
        {
            return skillEff;
        }
        
        return null;
    }
    [DoNotToLua]
    public Skill GetMonsterSkillEff(int id)
    {
        // Id 0 is treated as no effect and returns null before either table is searched.
        if(id ==0)
        {
            return null;
        }
        Skill skillEff;
        if (skillEffMonsterIndexs.TryGetValue(id, out skillEff))
        {
            return skillEff;
        }

        // An id missing from the monster table falls back to the player effect table.
        return GetPlayerSkillEff(id);
    }
    public Skill GetPlayerSkillEff(int id)
    {
        // Id 0 means no effect. Both loaders skip id 0, so it is never present in the table
        // anyway.
        if (id == 0)
        {
            return null;
        }
        Skill skillEff;
        if (skillEffIndexs.TryGetValue(id, out skillEff))
        {
            return skillEff;
        }
        return null;
    }
    /// <summary>
    /// 伤害显示配置
    /// </summary>
    /// <param name="skid"></param>
    /// <returns></returns>
    [DoNotToLua]
    public SkillDamageShowConfig GetSkillDamageShowConfig(int skid)
    {
        // Skill id 0 returns null even if a row with skillId 0 was indexed.
        if (skid ==0)
        {
            return null;
        }
        if (skilldamageshowDict.ContainsKey(skid))
        {
            return skilldamageshowDict[skid];
        }
        return null;
    }
    /// <summary>
    /// 地图信息
    /// </summary>
    public TextAsset MapNameAsset;
    [HideInInspector]
    public MapInfoConfig[] mapNames;
    /// <summary>
    /// Keyed by the map's id and filled by DoLoadMapInfo, with the last row per id winning.
    /// </summary>
    public Dictionary<int, MapInfoConfig> mapNameList = new Dictionary<int, MapInfoConfig>();
    public MapInfoConfig GetMapInfo(int id)
    {
        MapInfoConfig info;
        if (mapNameList.TryGetValue(id, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>
    /// 震动参数
    /// </summary>
    public ShakeParamConfig GetShakeParam(int id)
    {
        ShakeParamConfig config;
        // The key is the row's ShakeLevel column, as indexed by DoLoadShakeParam.
        if (shakeParamConfigList.TryGetValue(id, out config))
        {
            return config;
        }
        return null;
    }

    /// <summary>
    /// 按编号取充值配置
    /// </summary>
    [DoNotToLua]
    public Rechargeinfo GetRechargeIndex(int id)
    {
        // Linear scan of the parsed array on every call. The first row with a matching id wins,
        // and null is returned when none matches.
        return Recharges.FirstOrDefault(obj => obj.id == id);
    }

    /// <summary>
    /// 按区域标签取充值配置
    /// </summary>
    [DoNotToLua]
    public Rechargeinfo GetRechargeTag(string tag)
    {
        // Returns the first row whose area equals tag exactly, or null when none does.
        return Recharges.FirstOrDefault(obj => obj.area == tag);
    }

    /// <summary>
    /// 镜头参数
    /// </summary>
    [DoNotToLua]
    public CameraViewParamConfig GetCameraViewParam(int id)
    {
        CameraViewParamConfig config;
        // The key is the row's CameraMoveID column, as indexed by DoLoadCmViewParam.
        if (cmViewParamCongfiglist.TryGetValue(id, out config))
        {
            return config;
        }
        return null;
    }

    /// <summary>
    /// 底图配置
    /// </summary>
    [DoNotToLua]
    public AtlasCtrlConfig GetAtlasConfig(string atlasName)
    {
        // Linear scan for an exact atlasName match; returns the first hit or null.
        return atlasCtrlConfigs.FirstOrDefault(obj => obj.atlasName == atlasName);
    }

    /// <summary>
    /// 血条颜色配置
    /// </summary>
    [DoNotToLua]
    public HeadColorConifg GetHeadColor(int job, int colorid)
    {
        // Takes the last row in table order for this job whose ColorKindID does not exceed
        // colorid. With rows for job 1 at ColorKindID 0, 30 and 60 in that order, colorid 45
        // returns the row at 30 and colorid 60 returns the row at 60. A colorid below every
        // threshold returns null.
        return headColorConfigs.LastOrDefault(obj => obj.JobId == job && obj.ColorKindID <= colorid);
    }

    /// <summary>
    /// Filled at the end of Initial, keeping the first row for each id and skipping rows with id 0
    /// or an empty name.
    /// </summary>
    public readonly Dictionary<int, Monster> monsterIndexs = new Dictionary<int, Monster>();
    public TextAsset monsterAsset;
    [HideInInspector]
    public Monster[] monsters;

    [DoNotToLua]
    public Monster GetMonster(int id)
    {
        Monster monster;
        if (monsterIndexs.TryGetValue(id, out monster))
        {
            return monster;
        }
        return null;
    }
    /// <summary>
    /// 充值配置
    /// </summary>
    public TextAsset RechargeAsset;
    [HideInInspector]
    public Rechargeinfo[] Recharges;
    /// <summary>
    /// 名字颜色
    /// </summary>
    public TextAsset NameColorAsset;
    [HideInInspector]
    public NameColor[] NameColors;

    [DoNotToLua]
    public string GetNameColor(int index)
    {
        // index is the row position in NameColors, not an id column. An index outside 0..Length-1
        // returns an empty string.
        if (index < 0 || index >= NameColors.Length)
        {
            return string.Empty;
        }
        return NameColors[index].color;
    }

    /// <summary>
    /// 图标配置
    /// </summary>
    public TextAsset ItemTipConfigAsset;
    [HideInInspector]
    public ItemTipConfig[] ItemTipConfigs;

    /// <summary>
    /// 大panel配置
    /// </summary>
    public TextAsset generalConfigAsset;

    /// <summary>
    /// Raw XML bytes. GetXmlDatas picks whether they come from the asset or from StreamingAssets.
    /// </summary>
    [HideInInspector]
    public byte[] _generalConfigData;

    /// <summary>
    /// 活动panel配置
    /// </summary>
    public TextAsset activityConfigAsset;

    [HideInInspector]
    public byte[] _activityConfigData;

    public TextAsset aiConfigAsset;

    [HideInInspector]
    public byte[] _aiConfigData;

    public TextAsset clientItemConfigAsset;

    [HideInInspector]
    public byte[] _clientItemConfigData;

    /// <summary>
    /// 震动参数表
    /// </summary>
    public TextAsset ShakeParamAsset;

    [HideInInspector]
    public ShakeParamConfig[] ShakeParamConfigs;

    /// <summary>
    /// Keyed by ShakeLevel. DoLoadShakeParam uses Add, so every ShakeLevel in the table must be
    /// unique.
    /// </summary>
    public Dictionary<int, ShakeParamConfig> shakeParamConfigList = new Dictionary<int, ShakeParamConfig>();
    /// <summary>
    /// 镜头参数
    /// </summary>
    public TextAsset CmViewParaAsset;

    [HideInInspector]
    public CameraViewParamConfig[] CmViewParamConfigs;
   
    /// <summary>
    /// Keyed by CameraMoveID. DoLoadCmViewParam uses Add, so every CameraMoveID in the table must
    /// be unique.
    /// </summary>
    public Dictionary<int,CameraViewParamConfig> cmViewParamCongfiglist = new Dictionary<int, CameraViewParamConfig>();

    /// <summary>
    /// 底图配置
    /// </summary>
    public TextAsset AtlasCtrlConfigAsset;

    [HideInInspector]
    public AtlasCtrlConfig[] atlasCtrlConfigs;

    /// <summary>
    /// 血条读配置
    /// </summary>
    public TextAsset HeadColorAsset;

    [HideInInspector]
    public HeadColorConifg[] headColorConfigs;

    /// <summary>
    /// 性能界面表格
    /// </summary>
    public TextAsset SystemSettingConfigAsset;

    [HideInInspector]
    public SystemSettingConfig[] SystemSettingConfigs;

    /// <summary>
    /// 姓氏表
    /// </summary>
    public TextAsset SurnameAsset;

    [HideInInspector]
    public SurnameLibrary[] SurnameInfor;

    /// <summary>
    /// Filled by DoLoadName: each list gathers one non-empty column from the surname table, in
    /// table order, with duplicates kept.
    /// </summary>
    [HideInInspector]
    public List<string> Surname_surname_list = new List<string>();

    [HideInInspector]
    public List<string> Surname_boyname_List = new List<string>();

    [HideInInspector]
    public List<string> Surname_girlname_List = new List<string>();
    /// <summary>
    /// 加载loading界面提示
    /// </summary>
    public TextAsset LoadingTipsAsset;

    [HideInInspector]
    public LoadingTips[] LoadingTips;
    /// <summary>
    /// Boss锁镜头配置表
    /// </summary>
    public TextAsset BossLockCameraAsset;
    [HideInInspector]
    public LockBossCameraConfig[] LockBossCameraConfigs;

    public TextAsset mapcacheAsset;
    [HideInInspector]
    public MapCacheConfig[] mapcacheArray;

    /// <summary>
    /// Maps a map id to all of its cache rows in table order, built by DoloadMapcache.
    /// </summary>
    public Dictionary<int,List<MapCacheConfig>> mapcacheDict= new Dictionary<int, List<MapCacheConfig>>();

    public TextAsset mapsafetyzoneasset;
    [HideInInspector]
    public MapSafetyZoneConfig[] mapsafetyzxones;

    /// <summary>
    /// Maps a map id to the pos values of its safety-zone rows in table order, built by
    /// DoLoadMapSafeTyZone.
    /// </summary>
    public Dictionary<int, List<Vector2>> mapsafetyzoneDict = new Dictionary<int, List<Vector2>>();
    //精灵说动态内容部分
    /// <summary>
    /// 精灵提示模块
    /// </summary>
    public TextAsset ElfSpeakTipsAsset;

    [HideInInspector]
    public LoadingTips[] ElfSpeakTips;

    /// <summary>
    /// 问答配置表
    /// </summary>
    public TextAsset questioinsA;
    public TextAsset questioinsB;

    [HideInInspector]
    public Questions[] questioinsAs;
    [HideInInspector]
    public Questions[] questioinsBs;
    /// <summary>
    /// 精灵说qa标签库
    /// </summary>
    public Dictionary<int, Questions> questioinsAPack = new Dictionary<int, Questions>();
    /// <summary>
    /// Both packs are keyed by question id and keep the first row for each id; they are filled by
    /// DoLoadQuestion.
    /// </summary>
    public Dictionary<int, Questions> questioinsBPack = new Dictionary<int, Questions>();
    /// <summary>
    /// 精灵语言
    /// </summary>
    public TextAsset talkwordsAsset;

    [HideInInspector]
    public TalkWordsConfig[] talkwords;

    /// <summary>
    /// Keyed by audioName and filled by DoloadTalkWord, with a later row overwriting an earlier
    /// one.
    /// </summary>
    public Dictionary<string, TalkWordsConfig> talkwordsDict = new Dictionary<string, TalkWordsConfig>();


    /// <summary>
    /// 聊天字符翻译
    /// </summary>
    public TextAsset chatColorAsset;

    [HideInInspector]
    public chatColor[] chatColors;

    /// <summary>
    /// Maps each row's color string to its targetColor string and is filled by DoloadchatColor.
    /// ClearDatabaseDict does not empty it, but DoloadchatColor clears it before refilling.
    /// </summary>
    public Dictionary<string, string> chatColorDict = new Dictionary<string, string>();


    /// <summary>
    /// Set on the first Initial. It makes later calls no-ops unless forTest is true.
    /// </summary>
    bool isInitialed = false;

    /// <summary>
    /// 建立建模表、错误码表和等级经验表的索引
    /// </summary>
    private void LoadModel()
    {
        // Both model indexes are cleared first, so a rebuild drops ids that no longer appear in
        // any table.
        modelIndexs.Clear();
        playermodelIndex.Clear();
        for (int i = 0; i < monsterModels.Length; i++)
        {
            MonsterModel model = monsterModels[i];
            // Rows with id 0 are skipped in every model table, so 0 never becomes a model key.
            if (model.id == 0)
            {
                continue;
            }
            modelIndexs[model.id] = model;
        }
        for (int i = 0; i < npcModels.Length; i++)
        {
            NpcModel model = npcModels[i];
            if (model.id == 0)
            {
                continue;
            }
            modelIndexs[model.id] = model;
        }
        for (int i = 0; i < mountModels.Length; i++)
        {
            MountModel model = mountModels[i];
            if (model.id == 0)
            {
                continue;
            }
            modelIndexs[model.id] = model;
        }
        for (int i = 0; i < playerAndEquipModels.Length; i++)
        {
            PlayerAndEquipModel model = playerAndEquipModels[i];
            if (model.id == 0)
            {
                continue;
            }
            modelIndexs[model.id] = model;
        }
        // A second pass over the same player rows fills the player-only index. modelIndexs above
        // may already hold these rows, overwritten by whichever table came last.
        for (int i = 0; i < playerAndEquipModels.Length; i++)
        {
            PlayerAndEquipModel model = playerAndEquipModels[i];
            if (model.id == 0)
            {
                continue;
            }
            playermodelIndex[model.id] = model;
        }

        SystemErrorCodeIndexs.Clear();
        for (int i = 0; i < SystemErrorCodes.Length; i++)
        {
            SystemErrorCode code = SystemErrorCodes[i];
            // Error code 0 is never indexed, so GetSystemErrorMsg(0) always yields the
            // placeholder.
            if (code.key == 0)
            {
                continue;
            }
            SystemErrorCodeIndexs[code.key] = code;
        }

        LevelExperienceDataIndexs.Clear();
        for (int i = 0; i < LevelExperienceDatas.Length; i++)
        {
            LevelExperienceData data = LevelExperienceDatas[i];
            // Level 0 rows are skipped; a later row with the same level overwrites an earlier one.
            if (data.Level == 0)
            {
                continue;
            }
            LevelExperienceDataIndexs[data.Level] = data;
        }
    }

    /// <summary>
    /// 加载游戏配表 会被其他调用
    /// </summary>
    public void Initial(bool forTest = false)
    {
        // Without forTest, a second call returns immediately. With forTest it always reloads
        // everything.
        if (forTest == false)
        {
            if (isInitialed) return;
        }
        
        LoggerHelper.Warning("Database Initial");
        // Only on a reload: the dictionaries are emptied first, because some loaders below add
        // without clearing, and DoLoadShakeParam and DoLoadCmViewParam would throw on keys left
        // from the previous load.
        if (isInitialed)
        {
            ClearDatabaseDict();
        }
        isInitialed = true;

        // Parsing must come first, because each following loader indexes an array that
        // ParserTextAsset assigns.
        ParserTextAsset();//加入解析csv
        DoLoadArtRes();//加载次数最高的资源
        DoLoadStateConfig();
        LoadModel();
        DoLoadSkill();
        DoLoadDamageShowConfig();
        LoadJumpConfig();
        DoLoadSkillEffect();
        DoloadCAmeraCurveData();
        DoLoadMapInfo();
        DoLoadShakeParam(); //加载震动表
        DoLoadCmViewParam();//加载镜头参数
        DoLanguagePack();//加载语言包
        DoLoadNpc();//加载npc表
        DoShield();//屏蔽字
        DoLoadName();//加载名字包
        DoloadMapcache();//加载地图缓存
        DoLoadMapSafeTyZone();//加载安全区
        DoLoadQuestion();//精灵智能聊天label
        DoloadTalkWord();
        DoloadchatColor();//聊天字符转译表
        LoadConfigManager.LoadClientConfig();


       

        // monsterIndexs is not cleared in this method itself. On a reload it is emptied by
        // ClearDatabaseDict, and ContainsKey then keeps the first row per id.
        for (int i = 0, max = monsters.Length; i < max; i++)
        {
            Monster monster = monsters[i];

            // A monster row needs both a non-zero id and a non-empty name to be indexed.
            if (monster.id == 0 || string.IsNullOrEmpty(monster.name)) continue;
            if (monsterIndexs.ContainsKey(monster.id)) continue;
            monsterIndexs.Add(monster.id, monster);
        }

        IniialAssetManagerNewAtlas();
    }
    private void IniialAssetManagerNewAtlas()
    {
        // Collects bundle paths for every atlas config whose Unload flag is false. For example,
        // atlasName "main" becomes "texture/main.prefab.unity3d".
        List<string> list = new List<string>();

        for (int i = 0; i < atlasCtrlConfigs.Length; i++)
        {
            if (!atlasCtrlConfigs[i].Unload)
            {
                string path = string.Format("{0}{1}{2}", "texture/", atlasCtrlConfigs[i].atlasName, ".prefab.unity3d");
                list.Add(path);
            }
        }
        // The full list is handed over in one call after the loop, once every atlas config has
        // been checked.
        AssetBundleManagerNew.SetUseInDyAndStcPanelAtlases(list);
    }

    /// <summary>
    /// 清除所有加载过的游戏配表
    /// </summary>
    private void ClearDatabaseDict()
    {
        // Empties the dictionaries and name lists, disposes the client config and forces a garbage
        // collection. The parsed arrays are left in place, since ParserTextAsset overwrites them
        // next.
        artResIndexs.Clear();
        StatesDic.Clear();
        skillInfoIndexs.Clear();
        skilldamageshowDict.Clear();
        JumpActionDic.Clear();
        
        playerFightSkill.Clear();
        skillEffIndexs.Clear();
        skillEffMonsterIndexs.Clear();
        cameraCurvesDict.Clear();
        modelIndexs.Clear();
        playermodelIndex.Clear();
        npcIndexs.Clear();
        SystemErrorCodeIndexs.Clear();
        LevelExperienceDataIndexs.Clear();
        LanguagePackValList.Clear();
        mapNameList.Clear();
        monsterIndexs.Clear();
        shakeParamConfigList.Clear();
        cmViewParamCongfiglist.Clear();
        mapcacheDict.Clear();
        mapsafetyzoneDict.Clear();
        questioinsAPack.Clear();
        questioinsBPack.Clear();    
        talkwordsDict.Clear();
        Surname_surname_list.Clear();
        Surname_boyname_List.Clear();
        Surname_girlname_List.Clear();
        LoadConfigManager.DisPoseClientConfig();
        GC.Collect();
    }
    /// <summary>
    /// 屏蔽字
    /// </summary>
    public TextAsset ShieldStringAsset;

    [HideInInspector]
    public string[] ShieldStrings;

    [HideInInspector]
    public List<string> listShieldWorlds = new List<string>();

    public void DoShield()
    {
        // Rebuilds the shield list from ShieldStrings, which ParserTextAsset must have filled
        // first.
        listShieldWorlds.Clear();
        for (int i = 0; i < ShieldStrings.Length; i++)
        {
            string word = ShieldStrings[i];
            // Words are stored lower-cased, and ShieldString matches case-insensitively.
            word = word.ToLower();
            if (!string.IsNullOrEmpty(word))
            {
                // Removing before adding keeps one copy of a repeated word and moves it to the
                // position of its last occurrence.
                listShieldWorlds.Remove(word);
                listShieldWorlds.Add(word);
            }
            
        }
    }

    /// <summary>
    /// 把屏蔽字替换成*
    /// </summary>
    [DoNotToLua]
    public string ShieldString(string words)
    {
        // A null input is treated as an empty string, so the result is never null.
        if (words == null)
        {
            words = string.Empty;
        }
        if (listShieldWorlds != null)
        {
            for (int i = 0; i < listShieldWorlds.Count; i++)
            {
                string word = listShieldWorlds[i];
                if (!word.IsNullOrEmpty())
                {
                    // Escaping makes each word match literally, and each whole match becomes a
                    // single asterisk. With the list ["bad"], input "BadWord" becomes "*Word".
                    // Words are applied in list order, so an earlier replacement can stop a later
                    // word from matching.
                    words = Regex.Replace(words, Regex.Escape(word), "*", RegexOptions.IgnoreCase);
                }
            }
        }
        return words;
    }
    [DoNotToLua]
    public void DoloadMapcache()
    {
        // Groups rows by mapid while keeping table order within each map.
        mapcacheDict.Clear();
        for (int i = 0; i < mapcacheArray.Length; i++)
        {
            if (!mapcacheDict.ContainsKey(mapcacheArray[i].mapid))
            {
                mapcacheDict[mapcacheArray[i].mapid] = new List<MapCacheConfig>();
            }
            mapcacheDict[mapcacheArray[i].mapid].Add(mapcacheArray[i]);
        }
    }
    /// <summary>
    /// Returns the list stored in the index itself, so a caller that changes it changes the index.
    /// An unknown map id returns null, not an empty list.
    /// </summary>
    public List<MapCacheConfig> GetMapCacheConfig(int mapid)
    {
        if (mapcacheDict.ContainsKey(mapid))
        {
            return mapcacheDict[mapid];
        }
        return null;
    }
    /// <summary>
    /// 击飞配置加载
    /// </summary>
    /// 
    [DoNotToLua]
    public void LoadJumpConfig()
    {
        // Groups jump configs by CarrType. A row already present in its group is not added again,
        // as judged by the list's Contains.
        JumpActionDic.Clear();
        for (int i = 0; i < JumpActions.Length; i++)
        {
            JumpActionConfig jumpcfg = JumpActions[i];
            if (JumpActionDic.ContainsKey(jumpcfg.CarrType))
            {
                //防止配表有重复
                if (!JumpActionDic[jumpcfg.CarrType].Contains(jumpcfg))
                {
                    JumpActionDic[jumpcfg.CarrType].Add(jumpcfg);
                }
            }
            else
            {
                JumpActionDic[jumpcfg.CarrType] = new List<JumpActionConfig> { jumpcfg };
            }
        }
    }

    /// <summary>
    /// A shared scratch list reused by every GetJumpConfig call. Its contents are only valid until
    /// the next call.
    /// </summary>
    private List<JumpActionConfig> tempjumps = new List<JumpActionConfig>();
    /// <summary>
    /// 根据 职业 类型  随机ID 子类型 得到相应的配置
    /// </summary>
    public JumpActionConfig GetJumpConfig(int carr,int type,int specType = 0,int id = 0,List<int> randomIds = null)
    {
        // Cleared at the start so that candidates from a previous call cannot be picked.
        tempjumps.Clear();
        if (JumpActionDic.ContainsKey(carr) && JumpActionDic[carr].Count != 0)
        {
            for (int i = 0; i < JumpActionDic[carr].Count; i++)
            {
                //要特效动画的ID有一个默认值，如果id == 0 指的就是要查找的随机库，
                //因为只要ID不为0就表示是之前从死亡那记录的指定死亡特效
                if (id == 0)
                {
                    // With randomIds given, a row must match type, match specType (0 means any),
                    // and have its JumpId in randomIds.
                    if (randomIds != null)
                    {
                        if (JumpActionDic[carr][i].FlyActionType == type)
                        {
                            // specType 0 accepts every SpecialType. Any other value must match
                            // exactly.
                            if (specType == 0 || JumpActionDic[carr][i].SpecialType == specType)
                            {
                                if (randomIds.Contains(JumpActionDic[carr][i].JumpId))
                                {
                                    tempjumps.Add(JumpActionDic[carr][i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (JumpActionDic[carr][i].FlyActionType == type)
                        {
                            if (specType == 0 || JumpActionDic[carr][i].SpecialType == specType)
                            {
                                tempjumps.Add(JumpActionDic[carr][i]);
                            }
                        }
                    }
                }
                else
                {
                    // A non-zero id returns the first row in the carr group with that JumpId and
                    // ignores type and specType. No candidates are collected in this mode, so a
                    // missing id falls through to the error log.
                    if (JumpActionDic[carr][i].JumpId == id)
                    {
                        return JumpActionDic[carr][i];
                    }
                }
            }
            if (tempjumps.Count > 0)
            {
                // Random.Range with integer bounds excludes the upper bound. With 3 candidates,
                // index is 0, 1 or 2 with equal chance.
                int index = UnityEngine.Random.Range(0, tempjumps.Count);
                return tempjumps[index];
            }
        }
        // Reached when carr has no group, the group is empty, or no row matched. The error is
        // logged and null is returned.
        UnityEngine.Debug.LogError(carr + "null GetJumpConfig" + type + "  " + id);
        return null;
    }

    public void DoLoadArtRes()
    {
        // The last row for each matName wins, since the indexer overwrites.
        artResIndexs.Clear();
        for (int i = 0; i < artResVector.Length; i++)
        {
            ArtRes artres = artResVector[i];
            artResIndexs[artres.matName] = artres;
        }
    }
    public void DoLoadStateConfig()
    {
        StatesDic.Clear();
        for (int i = 0; i < stateConfigs.Length; i++)
        {
            StateConfig stateinfo = stateConfigs[i];
            // The last row for a given StateClassId and State_id pair wins. The inner dictionary
            // is created on the first row of each class.
            if (StatesDic.ContainsKey(stateinfo.StateClassId))
            {
                if (StatesDic[stateinfo.StateClassId].ContainsKey(stateinfo.State_id))
                {
                    StatesDic[stateinfo.StateClassId][stateinfo.State_id] = stateinfo;
                }
                else
                {
                    StatesDic[stateinfo.StateClassId].Add(stateinfo.State_id, stateinfo);
                }
            }
            else
            {
                StatesDic.Add(stateinfo.StateClassId, new Dictionary<int, StateConfig>());
                StatesDic[stateinfo.StateClassId][stateinfo.State_id] = stateinfo;
            }
        }
    }

    public void DoloadCAmeraCurveData()
    {
        // This loader does not clear cameraCurvesDict, so on a reload it relies on
        // ClearDatabaseDict having emptied it.
        for (int i = 0; i < cameraCurveData.cameraCurves.Length; i++)
        {
            cameraCurvesDict[cameraCurveData.cameraCurves[i].curveID] = cameraCurveData.cameraCurves[i];
        }
    }

    public CameraCurve GetCameraCurve(int id)
    {
        if (cameraCurvesDict.ContainsKey(id))
        {
            return cameraCurvesDict[id];
        }
        return null;
    }
    public void DoLoadSkillEffect()
    {
        
        // This loader does not clear its dictionaries, so on a reload it relies on
        // ClearDatabaseDict. Within one load, the first effect per id is kept.
        for (int i = 0; i < this.skilldata.skills.Length; i++)
        {
            Skill info = this.skilldata.skills[i];
            if (info.id == 0)
            {
                continue;
            }
            if (skillEffIndexs.ContainsKey(info.id))
            {
                continue;
            }
            skillEffIndexs.Add(info.id, info);
        }
        for (int i = 0; i < this.skilldata.MonsterSkills.Length; i++)
        {
            Skill info = this.skilldata.MonsterSkills[i];
            if (info.id == 0)
            {
                continue;
            }
            if (skillEffMonsterIndexs.ContainsKey(info.id))
            {
                continue;
            }
            skillEffMonsterIndexs.Add(info.id, info);
        }
    }

    public void DoLoadSkill()
    {
  
        // Only skillID values above 0 are indexed. Neither dictionary is cleared here.
        for (int i = 0, max = PlayerSkillConfigs.Length; i < max; i++)
        {
            SkillTemplate info = PlayerSkillConfigs[i];
            if (info.skillID > 0)
            {
                // Remove then Add makes the last row for a skillID win in playerFightSkill.
                if (playerFightSkill.ContainsKey(info.skillID) == true)
                {
                    playerFightSkill.Remove(info.skillID);
                    playerFightSkill.Add(info.skillID, info);
                }
                else
                {
                    playerFightSkill.Add(info.skillID, info);
                }

                // The opposite rule for skillInfoIndexs: the first row for a skillID is kept.
                if (skillInfoIndexs.ContainsKey(info.skillID) == false)
                {
                    skillInfoIndexs.Add(info.skillID, info);
                }
            }
          
        }
    }
    [DoNotToLua]
    public void DoLoadDamageShowConfig()
    {
        skilldamageshowDict.Clear();
        for (int i = 0; i < skilldamagershows.Length; i++)
        {
            SkillDamageShowConfig info = skilldamagershows[i];
            // The last row for each skillId wins.
            skilldamageshowDict[info.skillId] = info;
        }
    }
    public void DoLoadMapInfo()
    {
        mapNameList.Clear();
        for (int i = 0; i < mapNames.Length; i++)
        {
            MapInfoConfig info = mapNames[i];
            // The last row for each map id wins.
            mapNameList[info.id] = info;
        }
    }

    /// <summary>
    /// 加载震动参数
    /// </summary>
    public void DoLoadShakeParam()
    {
        shakeParamConfigList.Clear();
        for (int i = 0; i < ShakeParamConfigs.Length; i++)
        {
            ShakeParamConfig config = ShakeParamConfigs[i];
            // Dictionary.Add throws on a repeated ShakeLevel, which would also abort the rest of
            // Initial.
            shakeParamConfigList.Add(config.ShakeLevel, config);
        }
    }

    /// <summary>
    /// 镜头参数
    /// </summary>
    public void DoLoadCmViewParam()
    {
        cmViewParamCongfiglist.Clear();
        for (int i = 0; i < CmViewParamConfigs.Length; i++)
        {
            CameraViewParamConfig config = CmViewParamConfigs[i];
            // Dictionary.Add throws on a repeated CameraMoveID, which would also abort the rest of
            // Initial.
            cmViewParamCongfiglist.Add(config.CameraMoveID, config);
        }
    }
    /// <summary>
    /// 加载语言包
    /// </summary>
    public void DoLanguagePack()
    {
        // Merges the three language packs into one group-to-key-to-text index. Rows with an empty
        // key are skipped. The first text seen for a group/key pair is kept, so LanguagePacks
        // outranks LanguagePacks1, which outranks LanguagePacks2.
        LanguagePackValList.Clear();
        for (int i = 0; i < LanguagePacks.Length; i++)
        {
            LanguagePackConfig config = LanguagePacks[i];
            if (config.key.IsNullOrEmpty() == false)
            {
                if (!LanguagePackValList.ContainsKey(config.id))
                {
                    Dictionary<string, string> keyval = new Dictionary<string, string>();
                    // The two-character sequence backslash-n in the table becomes
                    // Environment.NewLine, so "a\\nb" in the CSV becomes two lines of text.
                    keyval.Add(config.key, config.val.Replace("\\n", System.Environment.NewLine));
                    LanguagePackValList.Add(config.id, keyval);
                }
                else
                {
                    Dictionary<string,string> keyval = LanguagePackValList[config.id];
                    // A key already present in this group keeps its earlier text, and the
                    // duplicate row is ignored.
                    if (!keyval.ContainsKey(config.key))
                    {
                        keyval.Add(config.key, config.val.Replace("\\n", System.Environment.NewLine));
                    };
                }
            }
           
        }
        for (int i = 0; i < LanguagePacks1.Length; i++)
        {
            LanguagePackConfig config = LanguagePacks1[i];
            if (config.key.IsNullOrEmpty() == false)
            {
                if (!LanguagePackValList.ContainsKey(config.id))
                {
                    Dictionary<string, string> keyval = new Dictionary<string, string>();
                    keyval.Add(config.key, config.val.Replace("\\n", System.Environment.NewLine));
                    LanguagePackValList.Add(config.id, keyval);
                }
                else
                {
                    Dictionary<string,string> keyval = LanguagePackValList[config.id];
                    if (!keyval.ContainsKey(config.key))
                    {
                        keyval.Add(config.key, config.val.Replace("\\n", System.Environment.NewLine));
                    };
                }
            }

        }
        for (int i = 0; i < LanguagePacks2.Length; i++)
        {
            LanguagePackConfig config = LanguagePacks2[i];
            if (config.key.IsNullOrEmpty() == false)
            {
                if (!LanguagePackValList.ContainsKey(config.id))
                {
                    Dictionary<string, string> keyval = new Dictionary<string, string>();
                    keyval.Add(config.key, config.val.Replace("\\n", System.Environment.NewLine));
                    LanguagePackValList.Add(config.id, keyval);
                }
                else
                {
                    Dictionary<string,string> keyval = LanguagePackValList[config.id];
                    if (!keyval.ContainsKey(config.key))
                    {
                        // Only in the third pack, and only for an existing group, is an empty val
                        // stored as an empty string without the newline replacement.
                        if (config.val.IsNullOrEmpty())
                        {
                            keyval.Add(config.key, string.Empty);
                        }
                        else
                        {
                            keyval.Add(config.key, config.val.Replace("\\n", System.Environment.NewLine));
                        }
                    };
                }
            }

        }
    }
    /// <summary>
    /// 加载名字包
    /// </summary>
    public void DoLoadName()
    {
        // The three lists are rebuilt from scratch; each non-empty column value is appended,
        // duplicates included.
        Surname_surname_list.Clear();
        Surname_boyname_List.Clear();
        Surname_girlname_List.Clear();
        for (int i = 0; i < SurnameInfor.Length; i++)
        {
            SurnameLibrary npc = SurnameInfor[i];
            if (string.IsNullOrEmpty(npc.Surname) == false)
                Surname_surname_list.Add(npc.Surname);
            if (string.IsNullOrEmpty(npc.boy_name) == false)
                Surname_boyname_List.Add(npc.boy_name);
            if (string.IsNullOrEmpty(npc.girl_name) == false)
                Surname_girlname_List.Add(npc.girl_name);
        }
    }

    public void DoLoadNpc()
    {
        npcIndexs.Clear();
        for (int i = 0; i < npcs.Length; i++)
        {
            NpcData npc = npcs[i];
            // The first NPC row for each id is kept, and later duplicates are ignored.
            if (!npcIndexs.ContainsKey(npc.id))
            {
                npcIndexs.Add(npc.id, npc);
            }
        }
    }
    // 获取NpcData
    public NpcData GetNpcDataById(int npcId)
    {
        // Returns null for an unknown id without logging anything.
        if (npcIndexs.ContainsKey(npcId))
        {
            return npcIndexs[npcId];
        }
        return null;
    }

    [DoNotToLua]
    public void DoLoadMapSafeTyZone()
    {
        mapsafetyzoneDict.Clear();
        for (int i = 0; i < mapsafetyzxones.Length; i++)
        {
            MapSafetyZoneConfig mapsafzone = mapsafetyzxones[i];
            if (!mapsafetyzoneDict.ContainsKey(mapsafzone.mapid))
            {
                // The position list for a map is created on its first row. Later rows append their
                // pos in table order.
                mapsafetyzoneDict.Add(mapsafzone.mapid, new List<Vector2>());
            }
            mapsafetyzoneDict[mapsafzone.mapid].Add(mapsafzone.pos);

        }
    }

    [DoNotToLua]
    public void DoLoadQuestion()
    {
        questioinsAPack.Clear();
        questioinsBPack.Clear();
        for (int i = 0; i < questioinsAs.Length; i++)
        {
            // The first question row for each id is kept in each pack.
            if (!questioinsAPack.ContainsKey(questioinsAs[i].id))
            {
                questioinsAPack.Add(questioinsAs[i].id, questioinsAs[i]);
            }
        }
        for (int i = 0; i < questioinsBs.Length; i++)
        {
            if (!questioinsBPack.ContainsKey(questioinsBs[i].id))
            {
                questioinsBPack.Add(questioinsBs[i].id, questioinsBs[i]);
            }
        }
    }

    [DoNotToLua]
    public List<Vector2> GetMapSafetyZoneConfig(int mapid)
    {
        // Returns the stored list itself, or null for a map with no safety-zone rows.
        if (mapsafetyzoneDict.ContainsKey(mapid))
        {
            return mapsafetyzoneDict[mapid];
        }
        return null;
    }

    [DoNotToLua]
    public StateConfig GetStateConfig(int type, int id)
    {
        // Returns null when either the state class or the state id within it is missing.
        if (StatesDic.ContainsKey(type))
        {
            StateConfig config;
            if (!StatesDic[type].TryGetValue(id, out config))
            {
                return null;
            }
            return config;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 返回BossLockCameraCofig
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    [DoNotToLua]
    public LockBossCameraConfig GetLockBossCameraConfig(int type)
    {
        // type is the row position in LockBossCameraConfigs, not an id column. A position at or
        // past the row count returns null.
        if (LockBossCameraConfigs.Length <= type)
        {
            return null;
        }
        else
        {
            return LockBossCameraConfigs[type];
        }
    }


    /// <summary>
    /// 通过GroupKey返回Word
    /// </summary>
    /// <param name="group"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    /// 
    [DoNotToLua]
    public string GetLanguagePark(string group, string key)
    {
        string word = string.Empty;
        // An unknown group or key yields an empty string rather than null.
        if (LanguagePackValList.ContainsKey(group))
        {
            if (LanguagePackValList[group].ContainsKey(key))
            {
                return LanguagePackValList[group][key];
            }
        }
        
        return word;
    }
    /// <summary>
    /// 工会配置 返回
    /// </summary>
    /// <param name="ID">组</param>
    /// <param name="Index">编号</param>
    /// <returns></returns>
        [DoNotToLua]
    public GuildData GetGuildDataByID(int ID, int Index)
    {
        // Returns the first row, in table order, whose GuildID and GuildIndex both match.
        return GuildDatas.FirstOrDefault(obj => obj.GuildID == ID && obj.GuildIndex == Index);
    }
        [DoNotToLua]
    public GuildData GetEXGuildDataByID(int lvl, int ID)
    {
        // Returns the first row, in table order, with the given OpenTaskID whose OpenLevel is at
        // or below lvl. The earliest qualifying row wins, not the one with the highest level.
        return ExpernenceGuildDatas.FirstOrDefault(obj => obj.OpenLevel <= lvl&&obj.OpenTaskID == ID);
    }

        [DoNotToLua]
    public ActiveIconData GetActiveIconByID(int Id)
    {
        // Returns the first row whose TaskID matches, or null.
        return ActiveIconDatas.FirstOrDefault(obj => obj.TaskID == Id);
    }


    /// <summary>
    /// 性能界面表格
    /// </summary>

        [DoNotToLua]
    public SystemSettingConfig GetSystemSettingCfg(int level)
    {
        // Levels 0 through 4 pass this check. level is also the row position in
        // SystemSettingConfigs.
        if (level < 0 || level > 4)
        {
            Debug.LogError("SystemSetting Level must be 1~4");
            return null;
        }
        // A level within 0..4 can still fail here if the table has fewer rows than that level
        // needs.
        if (level >= SystemSettingConfigs.Length)
        {
            Debug.LogError("error Setting Level " + level);
            return null;
        }
        return SystemSettingConfigs[level];
    }
    /// <summary>
    ///  根据用户等级返回的phandataId
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
        [DoNotToLua]
    public List<LoadingTips> PandaTalkTips(int level)
    {
        List<LoadingTips> data = new List<LoadingTips>();

        for (int i = 0; i < ElfSpeakTips.Length; i++)
        {
            // The range is open at minlevel and closed at maxlevel. A tip with minlevel 10 and
            // maxlevel 20 matches levels 11 through 20, but not 10.
            if (ElfSpeakTips[i].maxlevel >= level && ElfSpeakTips[i].minlevel < level)
            {
                data.Add(ElfSpeakTips[i]);
            }
        }

        // When no tip matches, the result is null rather than an empty list.
        if (data != null && data.Count > 0)
        {
            return data;
        }
        return null;
    }

    [DoNotToLua]
    /// <summary>
    /// 聊天翻译文件为字典
    /// </summary>
    public void DoloadTalkWord()
    {
        // Keyed by audioName, with the last row winning.
        talkwordsDict.Clear();
        for (int i = 0; i < talkwords.Length; i++)
        {
            talkwordsDict[talkwords[i].audioName] = talkwords[i];
        }
    }

    [DoNotToLua]

    public void DoloadchatColor()
    {
        chatColorDict.Clear();
        for (int i = 0; i < chatColors.Length; i++)
        {
            // The last row for each source color wins.
            chatColorDict[chatColors[i].color] = chatColors[i].targetColor;
        }
    }
    public TalkWordsConfig GetTalkWords(string speakAudio)
    {
        // An unknown audio name returns null.
        if (talkwordsDict.ContainsKey(speakAudio))
        {
            return talkwordsDict[speakAudio];
        }
        return null;
    }


    /// <summary>
    /// 返回开服第几天
    /// </summary>
    /// <returns></returns>
    public int GetServerDays()
    {
        // cur_server_tm is divided by 1000 before firstracttmt is subtracted. The integer division
        // drops any remainder first.
        long sTime = NetSocket.Connection.cur_server_tm / 1000 - GameDataManager.activityData.firstracttmt;
        // The elapsed value is divided by 86400 and rounded up. sTime 0 gives 0, 86400 gives 1,
        // and 90000 gives 2.
        return  Mathf.CeilToInt(sTime / 86400f);
    }

    public OpenSystemPageData getOpenSystemPageDataById(int id, int index)
    {
        // Returns the first row whose SystemType equals id and whose SystemPage equals index, or
        // null.
        return OpenSystemPageDatas.FirstOrDefault(obj => obj.SystemType == id && obj.SystemPage == index);
    }
}
