/*
 * Shows the in-level guide panel when the player enters a level. OnEnterLevel stores the server's
 * enter-level response, its end time, the client config and the mode read from the server level
 * config, then hides every guide root and sets up the guide that matches the mode. Each guide
 * component is fetched lazily through _guide, so the first read of a guide property may add the
 * component to its root object. The fight guide also builds ten score-rank rows the first time it
 * is resolved. Hiding the pad hides every guide root, and loseCallback hides the pad when the
 * event is onNextLvl.
 */
using System;
using System.Collections.Generic;
using Cross;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 副本引导面板: 进入副本时按副本模式打开对应的引导(战斗/据点/修炼/军团战/阵营战/竞技/夺宝/爬塔/婚礼)
/// </summary>
public class CopyGuidePanel : PadBase
{
    public GameObject Simple;
    public GameObject Battle;
    public GameObject Point;
    public GameObject Practice;
    public GameObject ClanWar;
    public GameObject Fight;
    public GameObject Pvp;
    public GameObject Treasure;
    public GameObject Tower;
    public GameObject Marry;
    public GameObject CrossBoss;

    //当前副本数据
    public s2c_enter_lvl_res _curLvlData;
    //当前副本客户端配置
    public Variant _curClientConf;
    //当前副本模式
    public int _curMode;
    //副本结束时间(秒)
    public long _endTm;

    /// <summary>
    /// Backing caches for the guide properties below: each is null until its property is first read
    /// and then keeps the resolved component for the life of the panel.
    /// </summary>
    private BattleGuide __battleGuide;
    private PointGuide __pointGuide;
    private PracticeGuide __practiceGuide;
    private ClanWarGuide __clanWarGuide;
    private FightGuide __fightGuide;
    private PvpGuide __pvpGuide;
    private GetTreasureGuide __getTreasureGuild;
    private TowerGuide __towerGuide;
    private MarryGuide __marryGuide;
    private CrossBossGuide __crossBossGuide;

    public CopyGuidePanel()
    {
        //常驻界面, 打开时不关闭其他面板
        isOne = false;
    }

    /// <summary>
    /// Returns the cached guide if there is one, otherwise the T already on go, otherwise a newly
    /// added T, and stores the result in the caller's field through ref so later reads skip the
    /// lookup.
    /// </summary>
    private static T _guide<T>(ref T guide, GameObject go) where T : MonoBehaviour
    {
        if (guide == null)
        {
            guide = go.GetComponent<T>();
            if (guide == null)
            {
                guide = go.AddComponent<T>();
            }
        }
        return guide;
    }

    public BattleGuide _battleGuide { get { return _guide(ref __battleGuide, Battle); } }
    public PointGuide _pointGuide { get { return _guide(ref __pointGuide, Point); } }
    public PracticeGuide _practiceGuide { get { return _guide(ref __practiceGuide, Practice); } }
    public ClanWarGuide _clanWarGuide { get { return _guide(ref __clanWarGuide, ClanWar); } }
    /// <summary>
    /// Unlike the other guide properties, the first resolution also fills scoreRank with ten new
    /// template_score_rank rows, unless the component already has a scoreRank array; later reads
    /// return the cached guide without touching the rows.
    /// </summary>
    public FightGuide _fightGuide
    {
        get
        {
            if (__fightGuide == null)
            {
                _guide(ref __fightGuide, Fight);
                if (__fightGuide.scoreRank == null)
                {
                    //积分榜前10名
                    __fightGuide.scoreRank = new template_score_rank[10];
                    for (int i = 0; i < __fightGuide.scoreRank.Length; i++)
                    {
                        GameObject go = new GameObject("scoreRank" + i);
                        // The rows are parented under scoreRankParent so they sit inside the fight
                        // guide's layout, which means scoreRankParent has to be set on the
                        // component before the first read.
                        go.transform.parent = __fightGuide.scoreRankParent.transform;
                        __fightGuide.scoreRank[i] = go.AddComponent<template_score_rank>();
                    }
                }
            }
            return __fightGuide;
        }
    }
    public PvpGuide _pvpGuide { get { return _guide(ref __pvpGuide, Pvp); } }
    public GetTreasureGuide _getTreasureGuild { get { return _guide(ref __getTreasureGuild, Treasure); } }
    public TowerGuide _towerGuide { get { return _guide(ref __towerGuide, Tower); } }
    public MarryGuide _marryGuide { get { return _guide(ref __marryGuide, Marry); } }
    public CrossBossGuide _crossBossGuide { get { return _guide(ref __crossBossGuide, CrossBoss); } }

    /// <summary>
    /// 进入副本: 记下副本数据, 按模式打开引导
    /// </summary>
    public void OnEnterLevel(s2c_enter_lvl_res data)
    {
        // The level state is recorded before the pad is shown and before any guide is set up for
        // the new level.
        _curLvlData = data;
        _endTm = (long)data.end_tm;
        _curClientConf = LoadConfigManager.clientGeneralConfig.get_lvl_node((int)data.ltpid, (int)data.diff_lvl);
        // If the level config is missing, or has no mode key, the mode is 0 instead of throwing,
        // and the switch then picks whichever case matches 0, or the Simple root if none does.
        Variant lvlConf = LoadConfigManager.svrLevelConfig.get_level_data(data.ltpid);
        //玩法模式(mode); lmtp 是单人/组队副本
        _curMode = (lvlConf != null && lvlConf.ContainsKey("mode")) ? lvlConf["mode"]._int : 0;

        //塔层: 副本地图记下下一层
        GUIManager.pad_CopyMap.SetTowerLvl(data.ltpid);
        // Every root is hidden first, so a guide left active by the previous level does not stay
        // visible next to the new one.
        _hideAll();
        ShowPad(true);
        // Tower, Pvp and the default Simple root are activated here, while the other cases only
        // call their guide's setup method; SevClanWar and SevClanWar_mhw share the clan war guide.
        switch (_curMode)
        {
            case CItemType.SevBattle:
                _battleGuide._setModeB();
                break;
            case CItemType.SevPoint:
                _pointGuide._setModeD();
                break;
            case CItemType.SevClanWar:
            case CItemType.SevClanWar_mhw:
                _clanWarGuide._setCltwarInfo();
                break;
            case CItemType.SevPractice:
                _practiceGuide._setModeF();
                break;
            case CItemType.SevTower:
                Tower.SetActive(true);
                // The tower guide receives the floor data from the copy map, and that data is null
                // when ltpid is not a tower floor.
                _towerGuide._scriptTowerOpen(data, GUIManager.pad_CopyMap.GetTowerFloorData(data.ltpid));
                break;
            case CItemType.SevFight:
                _fightGuide.OnOpenCampWarInfo();
                break;
            case CItemType.SevPvp:
                Pvp.SetActive(true);
                // The Pvp guide is only flagged here, with no setup call.
                _pvpGuide.isNeedStart = true;
                break;
            case CItemType.SevTreasure:
                _getTreasureGuild._setModeD();
                break;
            case CItemType.SevMarry:
                _marryGuide._setModeD();
                break;
            case CItemType.SevCrossBoss:
                _crossBossGuide._setModeD();
                break;
            default:
                Simple.SetActive(true);
                break;
        }
    }

    private void _hideAll()
    {
        Simple.SetActive(false);
        Battle.SetActive(false);
        Point.SetActive(false);
        Practice.SetActive(false);
        ClanWar.SetActive(false);
        Fight.SetActive(false);
        Pvp.SetActive(false);
        Treasure.SetActive(false);
        Tower.SetActive(false);
        Marry.SetActive(false);
        CrossBoss.SetActive(false);
    }

    /// <summary>
    /// Hiding also deactivates every guide root, so a later ShowPad(true) without OnEnterLevel
    /// shows no guide at all.
    /// </summary>
    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (!isShow)
        {
            _hideAll();
        }
    }

    /// <summary>
    /// 当前地图id
    /// </summary>
    public uint _getCurMap()
    {
        return MapManager.Instance.currentId;
    }

    /// <summary>
    /// 当前副本的掉落物品
    /// </summary>
    public Variant _getDropItem()
    {
        // Before any level has been entered there is no level data, so null is returned instead of
        // looking up drops.
        if (_curLvlData == null)
        {
            return null;
        }
        return GameDataManager.levelData.GetItems((int)_curLvlData.ltpid, (int)_curLvlData.diff_lvl);
    }

    /// <summary>
    /// 走到(x, y)后自动挂机打怪
    /// </summary>
    public void autokillmon(uint mapid, uint x, uint y)
    {
        // A request for any other map is ignored, so the player only walks to a point on the
        // current map.
        if (mapid != MapManager.Instance.currentId)
        {
            return;
        }
        // Current AI work is stopped before the move act is handed to doAct.
        PlayController.Instance.components.aiMgr.stop();
        AIActMoveTo act = new AIActMoveTo(APP.createGroup(new object[] { "x", x, "y", y, "StartAuto", 1 }));
        PlayController.Instance.components.aiMgr.doAct(act);
    }

    /// <summary>
    /// 副本失败/结束后的回调: 下一关时关掉引导
    /// </summary>
    public void loseCallback(string evt, Variant data)
    {
        // Any other event is ignored, and the guide stays up until the next level is requested.
        if (evt == "onNextLvl")
        {
            ShowPad(false);
        }
    }
}
