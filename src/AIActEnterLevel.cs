/*
 * Requests entry into the level named by ltpid, after _checkEnviroment has queued a walk to that
 * level's entry NPC. Each pass returns true once the player is in a level or onLvlErr has reported
 * a failure, and returns false while a request is outstanding. Otherwise it sends the enter
 * request, first playing a configured cutscene or, when needTip is set, asking for confirmation.
 */
using UnityEngine;
using Cross;
using XLua;

public class AIActEnterLevel : BaseMultiActAI
{
    /// <summary>
    /// -1 means the entry NPC has not been looked up yet; the lookup runs once, and the result is
    /// passed as uint with every enter request.
    /// </summary>
    protected int _npcentry;

    protected bool _reqEnterLevel;
    protected bool _enterLevelFailed;
    
    public AIActEnterLevel(Variant par)
    {
        _npcentry = -1;
        _par = par;
    }

    public override bool _onProcess()
    {
        if(GameDataManager.levelData.in_level)
        {
            return true;
        }

        if (_enterLevelFailed)
            return true;

        if (_reqEnterLevel)
            return false;

        // Difficulty defaults to 1 when the parameters give none.
        uint diff = 1;
        if (_par.ContainsKey("diff"))
            diff = _par["diff"];

        bool isPlayCG = false;
        if(LoadConfigManager.clientGeneralConfig!=null)
        {
            string str = LoadConfigManager.clientGeneralConfig.isNeedPlayCgName(_par["ltpid"]);
            if(!string.IsNullOrEmpty(str) && GameManager.MovieUgui != null)
            {
                GameManager.MovieUgui.PlayCgWithName(str);
                isPlayCG = true;
            }
        }

        if(!isPlayCG && _par.ContainsKey("needTip") && _par["needTip"])
        {
            MapInfoConfig _mapinfo = SystemManager.database.GetMapInfo((int)_par["mapid"]);
            if(_mapinfo != null)
            {
                // For a map change flagged as distorting, the request is sent without showing a
                // tip.
                bool isDistortingMap = LoadConfigManager.clientGeneralConfig.IsDistortingMapChange(MapManager.Instance.currentId, (uint)_mapinfo.id);
                if(isDistortingMap)
                {
                    GameDataManager.levelData.enter_scritp(_par["ltpid"], (uint)_npcentry, (int)diff);
                    _reqEnterLevel = true;
                }
                else
                {
                    // Otherwise the request is sent only from the tip's confirm callback, and the
                    // other callback stops the AI manager; until confirmation _reqEnterLevel stays
                    // false, so later passes reach this code again.
                    UIToolTipManager.Instance.ToolmissonTip.ShowTips("即将进入" + _mapinfo.name, delegate()
                    {
                        GameDataManager.levelData.enter_scritp(_par["ltpid"], (uint)_npcentry, (int)diff);
                        _reqEnterLevel = true;
                    },() =>
                        {
                            PlayController.Instance.components.aiMgr.stop();
                        }, 5f);
                }
            }

            if(UIToolTipManager.Instance.ToolmissonTip.gameObject.activeSelf && UIToolTipManager.Instance.ToolmissonTip.CountTime == -1)
                    UIToolTipManager.Instance.ToolmissonTip.gameObject.SetActive(false);
        }
        else
        {
            GameDataManager.levelData.enter_scritp(_par["ltpid"], (uint)_npcentry, (int)diff);
            _reqEnterLevel = true;
        }
        return false;
    }
    
    public override void _checkEnviroment()
    {
        if (_npcentry < 0)
        {
            _npcentry = (int)LoadConfigManager.svrNpcConfig.getLevelEntryNpc(_par["ltpid"]);
            if (_npcentry > 0)
            {
                Variant tt = APP.createGroup("npcid", _npcentry);
                AIActCrossMapMove mapAct = new AIActCrossMapMove(tt);
                pushSubAct(mapAct);
            }
        }
    }

    [XLua.BlackList]
    public override void onLvlErr(int errCode)
    {
        // Once this is set, the next pass returns true instead of retrying.
        _enterLevelFailed = true;
    }
}
