/*
 * Turns extra sections of the shared conf Variant tree into typed answers for skills, weapon and
 * death effects, map changes and camera angles, missions, activities, VIP data and card id sets.
 * Many methods search conf again on every call. Others fill a dictionary field the first time they
 * run and answer from it afterwards, so later changes to conf are not seen there. A missing
 * section gives -1, 0, an empty string, an empty list or null, depending on the method, while some
 * methods index conf without checking. Comma-separated strings are split and parsed into ids or
 * floats.
 */
using System;
using System.Collections.Generic;
using Cross;
using UnityEngine;
using System.Linq;


//处理某些config字表增加了配置文件参数，而又不需要跟新config表的处理
public partial class ClientGeneralConfig : DataConfigBase
{
    //获取当前职业对应的怒气技能id
    public int GetCurCarrAngerySkill(int carr)
    {
        // -1 is returned when the section is absent or no row matches carr.
        int angerySkillId = -1;
        if(conf.ContainsKey("defaultNSkill"))
        {
            // Only the skill list of the first defaultNSkill element is searched.
            Variant skList = conf["defaultNSkill"]._arr[0]["skill"];
            for (int i = 0; i < skList._arr.Count; i++)
            {
                Variant skVar = skList._arr[i];
                // The scan stops at the first row whose carr matches, so a later duplicate row for
                // the same carr is ignored.
                if (skVar["carr"]._int == carr)
                {
                    angerySkillId = skVar["angery_id"]._int;
                    break;
                }
            }
        }
        return angerySkillId;
    }

    //判断传入的技能是否为普通技能
    public bool isNormalSkill(int skillId)
    {
        if(conf.ContainsKey("defaultNSkill"))
        {
            Variant skList = conf["defaultNSkill"]._arr[0]["skill"];
            for (int i = 0; i < skList._arr.Count; i++)
            {
                Variant skVar = skList._arr[i];
                // A skill counts as normal when it equals the sid of any row, whatever that row's
                // carr is.
                if(skVar["sid"]._int == skillId )
                {
                    return true;
                }
            }
        }
        return false;
    }

    public Variant GetShortcutKey(string type)
    {
        Variant defVar = null;
        if(conf.ContainsKey("shortcutKeys"))
        {
            Variant keyVars = conf["shortcutKeys"];
            // The key check runs on the first element of shortcutKeys only, and the result is the
            // first element of that type's entry, not the whole entry.
            if(keyVars[0].ContainsKey(type))
            {
                defVar = keyVars[0][type];
                return defVar[0];
            }
        }
        return null;
    }



    /// <summary>
    /// Cache of parsed attack skill ids, keyed by carr and then carrlvl, filled one pair at a time
    /// by GetAttackSKill.
    /// </summary>
    protected Dictionary<int, Dictionary<int, List<int>>> SkillData;


    public List<int> GetAttackSKill(int carr, int carrlvl = 0)
    {
        if (conf.ContainsKey("attackSkill"))
        {
            // A pair already parsed is returned from the cache, so the same List instance is
            // handed out each time and the config is not read again.
            if (SkillData.ContainsKey(carr) && SkillData[carr].ContainsKey(carrlvl))
            {
                return SkillData[carr][carrlvl];
            }
            // Each attackSkill element is indexed by carr and then by carrlvl, and its array holds
            // plain int skill ids.
            Variant skillList = conf["attackSkill"][carr][carrlvl];
            List<int> sklist = new List<int>();
            for (int i = 0; i < skillList._arr.Count; i++)
            {
                sklist.Add(skillList._arr[i]._int);
            }
            if (!SkillData.ContainsKey(carr))
            {
                SkillData.Add(carr, new Dictionary<int, List<int>>());
            }
            // Add cannot hit an existing key here, because the early return above already handled
            // a cached pair.
            SkillData[carr].Add(carrlvl, sklist);
        }
        return SkillData[carr][carrlvl];
    }

    //获取配置的可缓冲技能
    public List<int> GetCacheSKill(int carr, int camp)
    {
        // A new list is built on every call, so the result is empty when nothing matches and is
        // never shared.
        List<int> sklist = new List<int>();
        if (conf.ContainsKey("cacheSkill"))
        {
            Variant skVar = conf["cacheSkill"];
            for (int i = 0; i < skVar._arr.Count; i++)
            {
                // Every row matching both carr and camp contributes, so ids from several matching
                // rows are appended in row order.
                if(skVar._arr[i]["carr"]._int == carr && skVar._arr[i]["camp"]._int == camp)
                {
                    string[] skStringArr = skVar._arr[i]["skid"]._str.split(",");
                    for (int j = 0; j < skStringArr.Length; j++)
                    {
                        // int.Parse throws FormatException on a piece that is not an integer.
                        sklist.Add(int.Parse(skStringArr[j]));
                    }
                }
            }
        }
        return sklist;
    }

    /// <summary>
    /// Lazily built map from carr to strengthen level to particle name. It stays null until the
    /// first GetStrongWpnEff call.
    /// </summary>
    protected Dictionary<int, Dictionary<int, string>> strongwpneffDict = null;
    //获取神兵强化后的武器特效资源名称
    public string GetStrongWpnEff(int carr,int stronglevel)
    {
        // After the first build the cache is never refilled: a carr missing from it skips both
        // branches and ends with an empty string.
        if(strongwpneffDict != null && strongwpneffDict.ContainsKey(carr))
        {
            if(strongwpneffDict[carr].ContainsKey(stronglevel))
            {
                return strongwpneffDict[carr][stronglevel];
            }
        }
        else if(strongwpneffDict == null)
        {
            strongwpneffDict = new Dictionary<int, Dictionary<int, string>>();
            if (conf.ContainsKey("strongwpnEff"))
            {
                Variant strongwpneffVar = conf["strongwpnEff"];
                for (int i = 0; i < strongwpneffVar._arr.Count; i++)
                {
                    // The Variant fields act as int keys through implicit conversion. A later row
                    // with the same carr and level overwrites an earlier one.
                    if (!strongwpneffDict.ContainsKey(strongwpneffVar._arr[i]["carr"]))
                    {
                        strongwpneffDict[strongwpneffVar._arr[i]["carr"]] = new Dictionary<int, string>();
                    }
                    strongwpneffDict[strongwpneffVar._arr[i]["carr"]][strongwpneffVar._arr[i]["level"]] = strongwpneffVar._arr[i]["particlename"];
                }
            }
            // This first call answers from the dictionary it has just filled, so the result
            // matches what later calls return.
            if (strongwpneffDict.ContainsKey(carr) && strongwpneffDict[carr].ContainsKey(stronglevel))
            {
                return strongwpneffDict[carr][stronglevel];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Lazily built map from carr to kind to particle name for fushuwpnEff, cached like
    /// strongwpneffDict.
    /// </summary>
    protected Dictionary<int, Dictionary<int, string>> fushuwpneffDict = null;
    //获取附属信物特效
    public string GetfushuWpnEff(int carr, int stronglevel)
    {
        if (fushuwpneffDict != null && fushuwpneffDict.ContainsKey(carr))
        {
            if (fushuwpneffDict[carr].ContainsKey(stronglevel))
            {
                return fushuwpneffDict[carr][stronglevel];
            }
        }
        else if (fushuwpneffDict == null)
        {
            fushuwpneffDict = new Dictionary<int, Dictionary<int, string>>();
            if (conf.ContainsKey("fushuwpnEff"))
            {
                Variant fushuwpneffVar = conf["fushuwpnEff"];
                for (int i = 0; i < fushuwpneffVar._arr.Count; i++)
                {
                    if (!fushuwpneffDict.ContainsKey(fushuwpneffVar._arr[i]["carr"]))
                    {
                        fushuwpneffDict[fushuwpneffVar._arr[i]["carr"]] = new Dictionary<int, string>();
                    }
                    // The inner key is the row's kind field, which the stronglevel argument is
                    // looked up against.
                    fushuwpneffDict[fushuwpneffVar._arr[i]["carr"]][fushuwpneffVar._arr[i]["kind"]] = fushuwpneffVar._arr[i]["particlename"];
                }
            }
            if (fushuwpneffDict.ContainsKey(carr) && fushuwpneffDict[carr].ContainsKey(stronglevel))
            {
                return fushuwpneffDict[carr][stronglevel];
            }
        }
        return string.Empty;
    }
    

    /// <summary>
    /// Lazily built map from model id to death effect resource id. Duplicate modelid rows keep the
    /// last value.
    /// </summary>
    protected Dictionary<int, int> dieeffectdict = null;
    //获取模型死亡特效id
    public int GetModelDieffect(int modelId)
    {
        // Model id 0 returns 0 without building the cache. 0 is also what an unconfigured model
        // gets.
        if(modelId == 0)
        {
            return 0;
        }
        if (dieeffectdict != null && dieeffectdict.ContainsKey(modelId))
        {
            return dieeffectdict[modelId];
        }
        else if (dieeffectdict == null)
        {
            dieeffectdict = new Dictionary<int, int>();
            if (conf.ContainsKey("modeldieeff"))
            {
                Variant fushuwpneffVar = conf["modeldieeff"];
                for (int i = 0; i < fushuwpneffVar._arr.Count; i++)
                {
                    dieeffectdict[fushuwpneffVar._arr[i]["modelid"]] = fushuwpneffVar._arr[i]["effresid"]._int;
                }
            }
            if (dieeffectdict.ContainsKey(modelId))
            {
                return dieeffectdict[modelId];
            }
        }
        return 0;
    }

    /// <summary>
    /// Map from a previous map id to every next map id listed for it. Several rows with the same
    /// premapid add to one list.
    /// </summary>
    protected Dictionary<uint, List<uint>> distortingMapChangeIds = null;
    public bool IsDistortingMapChange(uint premapid, uint nextMapid)
    {
        // The cache is built on the first call only, so a conf loaded later is not read.
        if (distortingMapChangeIds == null)
        {
            distortingMapChangeIds = new Dictionary<uint, List<uint>>();
            if (conf.ContainsKey("Dtmapids"))
            {
                Variant dtChangeIdsVar = conf["Dtmapids"];
                for (int i = 0; i < dtChangeIdsVar._arr.Count; i++)
                {
                    // Example: a row with premapid 10 and nextmapid "20,30" gives 10 -> [20, 30],
                    // so (10, 30) is true and (10, 40) is false.
                    string[] nexids = dtChangeIdsVar._arr[i]["nextmapid"]._str.split(",");
                    for (int j = 0; j < nexids.Length; j++)
                    {
                        if (!distortingMapChangeIds.ContainsKey(dtChangeIdsVar._arr[i]["premapid"]))
                        {
                            distortingMapChangeIds[dtChangeIdsVar._arr[i]["premapid"]] = new List<uint>();
                        }
                        distortingMapChangeIds[dtChangeIdsVar._arr[i]["premapid"]].Add(uint.Parse(nexids[j]));
                    }
                }
            }
        }
        // True only when this exact pair was configured. The direction matters, because only
        // premapid is used as a key.
        return distortingMapChangeIds.ContainsKey(premapid) && distortingMapChangeIds[premapid].Contains(nextMapid);
    }

    /// <summary>
    /// Per-map camera numbers parsed from the comma-separated sets field, kept in their listed
    /// order.
    /// </summary>
    protected Dictionary<uint, List<float>> mapCameraAngleSetDict = null;
    public List<float> GetMapCameraSetConfig(uint mapid)
    {
        if (mapCameraAngleSetDict == null)
        {
            mapCameraAngleSetDict = new Dictionary<uint, List<float>>();
            if (conf.ContainsKey("MapCameraAngleSet"))
            {
                Variant mapCameraSetVar = conf["MapCameraAngleSet"];
                for (int i = 0; i < mapCameraSetVar._arr.Count; i++)
                {
                    string[] cameraAngleStr = mapCameraSetVar._arr[i]["sets"]._str.split(",");
                    for (int j = 0; j < cameraAngleStr.Length; j++)
                    {
                        if (!mapCameraAngleSetDict.ContainsKey(mapCameraSetVar._arr[i]["mapid"]))
                        {
                            mapCameraAngleSetDict[mapCameraSetVar._arr[i]["mapid"]] = new List<float>();
                        }
                        // Rows sharing a mapid append to the same list, so their values are joined
                        // in row order.
                        mapCameraAngleSetDict[mapCameraSetVar._arr[i]["mapid"]].Add(float.Parse(cameraAngleStr[j]));
                    }
                }
            }
        }
        if (mapCameraAngleSetDict.ContainsKey(mapid))
        {
            return mapCameraAngleSetDict[mapid];
        }

        // null means the map has no camera setting, which is different from an empty list.
        return null;
    }


    /// <summary>
    /// Lazily built map from model id to death fade time, filled and queried like dieeffectdict.
    /// </summary>
    protected Dictionary<int, uint> diefadetmtdict = null;
    //获取模型死亡渐隐时间
    public uint GetModelDieFadetm(int modelId)
    {
        if (modelId == 0)
        {
            return 0;
        }
        if (diefadetmtdict != null && diefadetmtdict.ContainsKey(modelId))
        {
            return diefadetmtdict[modelId];
        }
        else if (diefadetmtdict == null)
        {
            // Duplicate modelid rows overwrite, so the last row wins.
            diefadetmtdict = new Dictionary<int, uint>();
            if (conf.ContainsKey("modeldieFadetime"))
            {
                Variant fushuwpneffVar = conf["modeldieFadetime"];
                for (int i = 0; i < fushuwpneffVar._arr.Count; i++)
                {
                    diefadetmtdict[fushuwpneffVar._arr[i]["modelid"]] = fushuwpneffVar._arr[i]["time"]._uint;
                }
            }
            if (diefadetmtdict.ContainsKey(modelId))
            {
                return diefadetmtdict[modelId];
            }
        }
        return 0;
    }

    /// <summary>
    /// Map from mission id to the cross ids allowed with it. CanUseCross and IsMisUseCross share
    /// it, and whichever of them runs first builds it.
    /// </summary>
    protected Dictionary<uint, List<int>> missionuseCrossIds = null;
    public bool CanUseCross(uint misID, int crossid)
    {
        // Mission id 0 is rejected before the cache is touched.
        if(misID== 0)
        {
            return false;
        }
        if (missionuseCrossIds == null)
        {
            missionuseCrossIds = new Dictionary<uint, List<int>>();
            if (conf.ContainsKey("missionuseCross"))
            {
                Variant regioninitVar = conf["missionuseCross"];
                for (int i = 0; i < regioninitVar._arr.Count; i++)
                {
                    if (!missionuseCrossIds.ContainsKey(regioninitVar._arr[i]["misId"]._uint))
                    {
                        missionuseCrossIds[regioninitVar._arr[i]["misId"]._uint] = new List<int>();
                    }
                    // Repeated misId rows append to the same list, and a duplicate crossId is
                    // simply stored twice.
                    missionuseCrossIds[regioninitVar._arr[i]["misId"]._uint].Add(regioninitVar._arr[i]["crossId"]._int);
                }
            }
        }
        // True only when the crossid is listed under this particular mission.
        return missionuseCrossIds.ContainsKey(misID) && missionuseCrossIds[misID].Contains(crossid);
    }

    //是否是协作玩法地图
    public bool IsMisUseCross(int crossid)
    {
        // Same build as in CanUseCross, so the result does not depend on which of the two methods
        // runs first.
        if(missionuseCrossIds == null)
        {
            missionuseCrossIds = new Dictionary<uint, List<int>>();
            if (conf.ContainsKey("missionuseCross"))
            {
                Variant regioninitVar = conf["missionuseCross"];
                for (int i = 0; i < regioninitVar._arr.Count; i++)
                {
                    if (!missionuseCrossIds.ContainsKey(regioninitVar._arr[i]["misId"]._uint))
                    {
                        missionuseCrossIds[regioninitVar._arr[i]["misId"]._uint] = new List<int>();
                    }
                    missionuseCrossIds[regioninitVar._arr[i]["misId"]._uint].Add(regioninitVar._arr[i]["crossId"]._int);
                }
            }
        }

        // Unlike CanUseCross, this scans every mission's list and answers whether any mission uses
        // the crossid at all.
        var iter = missionuseCrossIds.GetEnumerator();
        while(iter.MoveNext())
        {
            List<int> vals = iter.Current.Value;
            if(vals.Contains(crossid))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Map from map template id to the name of the cutscene to play there.
    /// </summary>
    protected Dictionary<uint, string> playCgMapTpids = null;
    //是否播放过场cg maptpid
    public string isNeedPlayCgName(uint maptpid)
    {
        if (playCgMapTpids == null)
        {
            playCgMapTpids = new Dictionary<uint, string>();
            if (conf.ContainsKey("playcgmaptpid"))
            {
                Variant maptpidVar = conf["playcgmaptpid"];
                for (int i = 0; i < maptpidVar._arr.Count; i++)
                {
                    // The first row for a tpid wins, and later duplicates are skipped, unlike the
                    // overwriting caches above.
                    if (!playCgMapTpids.ContainsKey(maptpidVar._arr[i]["tpid"]._uint))
                    {
                        playCgMapTpids[maptpidVar._arr[i]["tpid"]._uint] = maptpidVar._arr[i]["cgname"];
                    }
                }
            }
        }

        if(playCgMapTpids.ContainsKey(maptpid))
        {
            return playCgMapTpids[maptpid];
        }

        // null means no cutscene is configured for the map.
        return null;
    }

    public Variant GetScriptItem(int tpid, int diff_lvl)
    {
        // Indexes conf without a key check, so the level section has to exist.
        Variant lvldiff = conf["level"][0]["lvldiff"];
        for (int i = 0; i < lvldiff._arr.Count; ++i)
        {
            Variant lvldiffinfo = lvldiff._arr[i];
            if (lvldiffinfo["id"]._int == tpid)
            {
                // If this row's diff list has no matching id, the outer scan goes on to later rows
                // with the same tpid.
                Variant difficulty = lvldiffinfo["diff"];
                for (int j = 0; j < difficulty._arr.Count; ++j)
                {
                    Variant diffinfo = difficulty._arr[j];
                    if (diffinfo["id"]._int == diff_lvl)
                    {
                        return diffinfo;
                    }
                }

            }
        }

        return null;
    }

    public Variant GetWinAwd(int ltpid, int diff)
    {
        if (conf.ContainsKey("win_awd") && conf["win_awd"] != null)
        {
            Variant diff_conf = conf["win_awd"];
            if (diff_conf.ContainsKey(ltpid.ToString()))
            {
                // diff is 1-based: diff 1 reads element 0 of the level's diff array, diff 2 reads
                // element 1.
                return diff_conf[ltpid.ToString()]["diff"][diff - 1];
            }
        }
        return null;
    }

    //获取信使对话文件
    public Variant GetMessengerConf(int opid, uint carr)
    {
        if (conf.ContainsKey("messenger_conf"))
        {
            Variant ret = new Variant();
            // Only the first message whose opid matches is used, because the break below ends the
            // search even when no carr entry matches.
            foreach (Variant msg in conf["messenger_conf"]._intDct)
            {
                int id = msg["opid"];
                if (opid == id)
                {
                    // A fresh Variant is assembled from opid, title and the matching carr entry's
                    // frmnm and msg.
                    ret["opid"] = opid;
                    ret["title"] = msg["title"];
                    foreach (Variant carinfo in msg["carr"]._dct)
                    {
                        uint nowC = carinfo["id"];
                        if (nowC == carr)
                        {
                            ret["frmnm"] = carinfo["frmnm"]; ;
                            ret["msg"] = carinfo["msg"]; ;
                            return ret;
                        }
                    }
                    // Reaching here means the opid matched but no carr entry did, so the method
                    // ends with null.
                    break;
                }
            }
        }
        return null;
    }

    public Variant GetfunOpen(string id)
    {
        if (conf.ContainsKey("funOpen") && conf["funOpen"].ContainsKey(id))
        {
            return conf["funOpen"][id];
        }
        return null;
    }

    /// <summary>
    /// These accessors index conf with no existence check and return whatever the Variant indexer
    /// gives.
    /// </summary>
    public Variant GetNpcFunData(uint npcid)
    {
        return conf["npcfun"][npcid.ToString()];
    }

    public Variant GetMultilevel()
    {
        return conf["multilevel"];
    }

    public Variant GetFashionAchieves()
    {
        return conf["fashion"];
    }

    public bool IsFashionAchid(int achid)
    {
        // Scans the fashion array on every call. The id is compared as int here and as uint in
        // GetFashionParts.
        for(int i = 0; i < conf["fashion"]._arr.Count;i++ )
        {
            Cross.Variant achFAC = conf["fashion"]._arr[i];
            if(achid == achFAC["id"]._int)
            {
                return true;
            }
        }
        return false;
    }

    public Variant GetFashionParts(uint id)
    {
        for (int i = 0; i < conf["fashion"]._arr.Count; i++)
        {
            Cross.Variant achFAC = conf["fashion"]._arr[i];
            if (id == achFAC["id"]._uint)
            {
                return achFAC["parts"];
            }
        }
        return null;
    }


    /// <summary>
    /// Int-keyed dictionary Variant from map id to its autogame row, built once by _initAutoGame.
    /// </summary>
    Variant _autoGameConf = null;
    protected void _initAutoGame()
    {
        // An already built table is kept, so repeated calls do no work.
        if (_autoGameConf != null)
        {
            return;
        }
        //mapAutoGame= {[mapId]=mapAutoGame}
        _autoGameConf = new Variant();
        List<Variant> _autoGameVar = conf["mapautogame"][0]["map"]._arr;
        for (int i = 0; i < _autoGameVar.Count; i++)
        {
            // The table switches to int keys only when the first row arrives. An empty map list
            // leaves it a plain new Variant.
            if (!_autoGameConf.isIntkeyDct)
            {
                _autoGameConf.setToIntkeyDct();
            }
            // Rows are stored by their id field, and a repeated id keeps the last row.
            _autoGameConf[_autoGameVar[i]["id"]._int] = _autoGameVar[i];
        }
    }

    public Variant getAutoGameConfByMapid(int mpid)
    {
        if (_autoGameConf == null)
        {
            _initAutoGame();
        }
        // The lookup is done on the shared table, so mutating the returned row changes the cached
        // one too.
        return _autoGameConf[mpid];
    }

    public Variant getAutoGameConf()
    {
        if (_autoGameConf == null)
        {
            _initAutoGame();
        }
        return _autoGameConf;
    }

    public Variant GetTowerLvlMis(int ltpid)
    {
        return conf["tower"][ltpid.ToString()];
    }

    public Variant GetWorldDropConf(int camp)
    {
        // The result is a Variant array that is empty, not null, when the section is missing or
        // nothing matches.
        Variant ret = new Variant();
        if (conf.ContainsKey("worldDrop"))
        {
            for (int i = 0; i < conf["worldDrop"]._arr.Count; i++)
            {
                Variant wd = conf["worldDrop"]._arr[i];
                // Rows without a camp field apply to every camp. Rows with one are kept only when
                // it equals the requested camp.
                if (wd.ContainsKey("camp"))
                {
                    if (wd["camp"]._int == camp)
                    {
                        ret.pushBack(wd);
                    }
                }
                else
                {
                    ret.pushBack(wd);
                }
            }
            
        }
        return ret;
    }

    public int GetCollectMonTm(int mid)
    {
        // 1000 is used both when collectMon is missing and when it has no entry for this monster
        // id.
        int sec = 1000;//默认1秒
        if (conf.ContainsKey("collectMon") && conf["collectMon"].ContainsKey(mid.ToString()))
        {
            sec = conf["collectMon"][mid.ToString()]["tm"]._int;
        }
        return sec;
    }

    public Variant getMdlg_Chainof_show_item(string tp)
    {
        if ((conf != null) && conf.ContainsKey("mdlg_chainfo_show_buy_item"))
        {
            // Reads the tp list of the first section element and returns the item entry of the
            // first row whose type equals tp.
            Variant t = conf["mdlg_chainfo_show_buy_item"][0]["tp"];
            Variant tt;
            for (int i = 0; i < t.Count; i++)
            {
                tt = t[i];
                if (tt["type"]._str == tp)
                {
                    Variant item = tt["item"];
                    if (item != null)
                    {
                        // The item entries are sorted with zj before being returned.
                        item._dct.Sort(zj);
                        return item;
                    }
                }
            }
        }
        return null;
    }
    public Variant GetHfActConf()
    {
        if (conf.ContainsKey("hfactConf"))
        {
            return conf["hfactConf"];
        }

        return null;
    }

    public Variant GetHfActTmConf()
    {
        if (conf.ContainsKey("hfacttmchk"))
        {
            return conf["hfacttmchk"];
        }

        return null;
    }

    public Variant GetAct1Conf()
    {
        if (conf.ContainsKey("act1Conf"))
        {
            return conf["act1Conf"];
        }

        return null;
    }

    //返回活动兑换奖励页面对应url
    public Variant GetActConf(uint id)
    {
        Variant actUrl = null;
        if (conf.ContainsKey("actConf"))
        {
            for (int i = 0; i < conf["actConf"]._arr.Count; i++)
            {
                if (conf["actConf"]._arr[i]["id"]._uint == id)
                {

                    // The returned Variant is the page field of the first row whose id matches.
                    actUrl = conf["actConf"]._arr[i]["page"];
                    return actUrl;
                }
            }
        }
        return null;
    }


    public Variant GetDayShareMis()
    {
        if (conf.ContainsKey("dayShareMis"))
        {
            return conf["dayShareMis"];
        }

        return null;
    }

    public Variant GetDayFaluntMis()
    {
        if (conf.ContainsKey("DayFaluntMis"))
        {
            return conf["DayFaluntMis"];
        }

        return null;
    }

    //协作玩法
    public bool IsShareMisid(uint id)
    {
        Variant def = this.GetDayShareMis();
        Variant dft = this.GetDayFaluntMis();
        Variant ret;
        // Both daily mission lists are checked in turn, and the first row whose gmis equals id
        // gives true.
        foreach (Variant item in def._arr)
        {
            ret = item;
            uint _gmis = ret["gmis"];
            if (_gmis == id)
            {
                return true;
            }
        }
        foreach (Variant item in dft._arr)
        {
            ret = item;
            uint _gmis = ret["gmis"];
            if (_gmis == id)
            {
                return true;
            }
        }
        return false;

    }


    public Variant GetHfActCliConf(string type, uint id, int camp = 0)
    {
        // A missing conf, section or array gives null before any row is read.
        if (conf == null || !conf.ContainsKey("hfactConf") || conf["hfactConf"]._arr == null)
        {
            return null;
        }
        string[] strArrID = null;
        for (int i = 0; i < conf["hfactConf"]._arr.Count; i++)
        {
            Variant ret = conf["hfactConf"]._arr[i];
            // An exact match on type and the numeric id is tried first. Otherwise the id field is
            // treated as a comma-separated id list.
            if (ret["type"]._str == type && ret["id"]._uint == id)
            {
                return ret;
            }
            else
            {
                strArrID = null;
                if (ret.ContainsKey("id") && ret["id"] != null && !ret["id"]._str.IsNullOrEmpty())
                {

                    strArrID = ret["id"]._str.split(",");
                }

                if (ret["type"]._str == type && strArrID != null && strArrID.Length > 0)
                {
                    if (ret.ContainsKey("camp"))
                    {
                        // When the row has a camp field, its own id list is replaced by the list
                        // under key "id" plus camp, so camp 2 reads "id2" from the first camp
                        // element.
                        strArrID = ret["camp"][0]["id" + camp]._str.split(",");
                    }
                    for (int j = 0; j < strArrID.Length; j++)
                    {
                        // Convert.ToUInt32 throws FormatException on an entry that is not numeric,
                        // which ends the whole search.
                        if (Convert.ToUInt32(strArrID[j]) == id)
                        {
                            return ret;
                        }
                    }
                }
            }
        }
        return null;
    }

    public string[] GetClientVipAwd(int camp, int sex, int carr)
    {
        // Camp 0 returns null before the vipawd section is read.
        if (camp == 0)
        {
            return null;
        }
        // The path goes through the camp, sex and carr keys, each as its decimal string, down to a
        // comma-separated tpids string.
        string str = conf["vipawd"][camp.ToString()]["sex"][sex.ToString()]["carr"][carr.ToString()]["tpids"];
        string[] arr = str.split(",");
        return arr;
    }

    public uint GetVipNeedItm()
    {
        if (conf != null && conf.ContainsKey("vipNeedItm"))
        {
            // Only the first item listed in the first vipNeedItm element is used, and 0 means the
            // section is absent.
            return conf["vipNeedItm"][0]["itm"][0]["tpid"];
        }

        return 0;
    }

    public bool IsNeedStateAddTip(int id)
    {
        if (!conf.ContainsKey("stateAddTip"))
        {
            return false;
        }
        // Whether the stateAddTip section has an entry under this int id.
        return conf["stateAddTip"].ContainsKey(id);
    }

    public Variant getVipStateData(int lvl)
    {
        if (conf != null)
        {
            // Indexes vipState by lvl without a range or key check.
            return conf["vipState"][lvl];
        }

        return null;
    }

    /// <summary>
    /// Same matching rules as GetHfActCliConf, but over act1Conf and with no checks that conf or
    /// the section exist.
    /// </summary>
    public Variant GetComActCliConf(string type, uint id, int camp = 0)
    {
        string[] strArrID = null;
        for (int i = 0; i < conf["act1Conf"]._arr.Count; i++)
        {
            Variant ret = conf["act1Conf"]._arr[i];
            if (ret["type"]._str == type && ret["id"]._uint == id)
            {
                return ret;
            }
            else
            {
                strArrID = null;
                if (!ret["id"]._str.IsNullOrEmpty())
                {

                    strArrID = ret["id"]._str.split(",");
                }

                if (ret["type"]._str == type && strArrID != null && strArrID.Length > 0)
                {
                    if (ret.ContainsKey("camp"))
                    {
                        strArrID = ret["camp"][0]["id" + camp]._str.split(",");
                    }
                    for (int j = 0; j < strArrID.Length; j++)
                    {
                        if (Convert.ToUInt32(strArrID[j]) == id)
                        {
                            return ret;
                        }
                    }
                }
            }
        }
        return null;
    }

    public List<Variant> GetFirstChargeAwdItems(uint camp, int carr, uint sex)
    {
        if (conf.ContainsKey("first_charge_awd"))
        {
            List<Variant> se = conf["first_charge_awd"][0]["awd"]._arr;
            for (int i = 0; i < se.Count; i++)
            {
                Variant se1 = se[i];
                // The first award row matching camp, carr and sex supplies its item array, and
                // null comes back when no row matches.
                if (se1["camp"]._uint == camp && se1["carr"]._int32 == carr && se1["sex"]._uint == sex)
                {
                    return se1["item"]._arr;
                }
            }
        }
        return null;
    }

    public string[] GetInvestYb()
    {
        if (conf.ContainsKey("investYb"))
        {
            // Only the first investYb element's yb string is split.
            string strYb = conf["investYb"][0]["yb"]._str;
            return strYb.split(",");
        }

        return null;
    }
    /// <summary>
    /// 定制剧情活动id
    /// </summary>
    public Dictionary<int, int> _custcomKfCards = null;

    /// <summary>
    /// GetCommonConf is read on every call, and an empty value returns null without touching the
    /// cache.
    /// </summary>
    public Dictionary<int, int> getCustcomKfCards()
    {
        string vals = GetCommonConf("custcomKfCards")._str;
        if (vals.IsNullOrEmpty())
        {
            return null;
        }
        // The set is parsed once. After that the cached dictionary is returned even if the common
        // config value changes.
        if (_custcomKfCards == null)
        {
            _custcomKfCards = new Dictionary<int, int>();
            string[] vs = vals.split(",");
            for (int i = 0; i < vs.Length; i++)
            {
                int val = Convert.ToInt32(vs[i]);
                // Each id maps to itself, so the dictionary serves as a set and repeated ids
                // collapse into one entry.
                _custcomKfCards[val] = val;
            }
        }
        return _custcomKfCards;
    }

    /// <summary>
    /// 累计充值id
    /// </summary>
    public Dictionary<int, int> _cumHfCards = null;

    public Dictionary<int, int> getCumHfCards()
    {
        // Built like getCustcomKfCards but from the cumHfCards value. Convert.ToInt32 throws
        // FormatException on a non-numeric piece.
        string vals = GetCommonConf("cumHfCards")._str;
        if (vals.IsNullOrEmpty())
        {
            return null;
        }
        if (_cumHfCards == null)
        {
            _cumHfCards = new Dictionary<int, int>();
            string[] vs = vals.split(",");
            for (int i = 0; i < vs.Length; i++)
            {
                int val = Convert.ToInt32(vs[i]);
                _cumHfCards[val] = val;
            }
        }
        return _cumHfCards;
    }

    public Dictionary<int, int> _dayCumHfCards = null;

    public Dictionary<int, int> getDayCumHfCards()
    {
        // Same once-only parse, here for dayCumHfCards.
        string vals = GetCommonConf("dayCumHfCards")._str;
        if (vals.IsNullOrEmpty())
        {
            return null;
        }
        if (_dayCumHfCards == null)
        {
            _dayCumHfCards = new Dictionary<int, int>();
            string[] vs = vals.split(",");
            for (int i = 0; i < vs.Length; i++)
            {
                int val = Convert.ToInt32(vs[i]);
                _dayCumHfCards[val] = val;
            }
        }
        return _dayCumHfCards;
    }

    public Dictionary<int, int> _dayCumComCards = null;
    public Dictionary<int, int> getDayCumComCards()
    {
        // Reads comDayCumHfCards, not dayCumHfCards, and caches the result in its own field.
        string vals = GetCommonConf("comDayCumHfCards")._str;
        if (vals.IsNullOrEmpty())
        {
            return null;
        }
        if (_dayCumComCards == null)
        {
            _dayCumComCards = new Dictionary<int, int>();
            string[] vs = vals.split(",");
            for (int i = 0; i < vs.Length; i++)
            {
                int val = Convert.ToInt32(vs[i]);
                _dayCumComCards[val] = val;
            }
        }
        return _dayCumComCards;
    }
}
