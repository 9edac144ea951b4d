/*
 * Builds and maintains another player's character in the scene from info sent for that player.
 * Spawn stores the id and starts a coroutine on GameManager.assetBundleNew, not on this component;
 * it waits a frame, builds the model through CharacterGene, then parents, places, orients, tags
 * and wires attributes, shadow, head display and titles, and finally activates the model. The
 * UpdateRemotePlayer overloads later refresh visibility and attributes. Update keeps a running or
 * attacking character on the terrain. OnLeave returns the model to the object cache and removes
 * the character from the scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RemotePlayerController : MovCharacterController
{
    /// <summary>
    /// Filled on the first isWxEqp call: the raw config string and its comma-split id list.
    /// </summary>
    string tempids1 = null;
    string[] Ltpidcamp1 = null;

    void Awake()
    {
        ObType = ObjectType.RemoteCharacter;        
    }

    public void Spawn(RemotePlayerInfo info)
    {
        IID = info.iid;
        GameManager.assetBundleNew.StartCoroutine(_Spawn(info));
    }

    IEnumerator _Spawn(RemotePlayerInfo info)
    {
        // Waits one frame before building the model.
        yield return null;

        // Builds the model only if none exists yet, then polls isDone once per frame until the
        // build finishes.
        if (characterGene == null)
        {
            characterGene = new CharacterGene(ObjectType.RemoteCharacter);
            characterGene.CreateCharByJobAndSex((int)info.carr, (int)info.sex, false, false);
            while (!characterGene.isDone)
                yield return null;
        }

        modelId = characterGene.baseModelId;
    
        if (IsRemoved)  //防止资源未加载完,对象却被移除
        {
            // Destroys both the built model root and this object and clears characterGene, so none
            // of the setup below runs.
            Destroy(characterGene.characterRoot);
            Destroy(gameObject);
            characterGene = null;
            yield break;
        }

        isModelSpawnedOver = true;
        Transform characterRoot = characterGene.characterRoot.transform;
        MainObject = gameObject;
        CoreModel = characterGene.normalRoot;
        CacheTrans = MainObject.transform;
        MainObject.name = "RemotePlayer_" + IID;

        characterRoot.parent = this.transform;
        characterRoot.localPosition = Vector3.zero;
        characterRoot.localEulerAngles = Vector3.zero;

        // Converts the server position to a game position and raycasts it onto the terrain so the
        // character stands on the ground.
        MainObject.transform.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(info.pos));

        if (MapManager.Instance != null && info.camp > 0)
        {
            int dir = MapManager.Instance.GetCurMapDir((int)info.camp);
            // A result of -1 means no facing is known; otherwise the facing turns in 45 degree
            // steps, so a dir of 3 gives a yaw of 135 degrees.
            if (dir != -1)
            {
                CacheTrans.rotation = Quaternion.Euler(0, 45 * (int)dir, 0);
            }

        }

        // The layer and tag are applied to the root and to every child so layer masks and tag
        // checks match any part of the model.
        MainObject.layer = LayerMask.NameToLayer("RemotePlayer");
        NGUITools.SetChildLayer(MainObject.transform, LayerMask.NameToLayer("RemotePlayer"));
        MainObject.tag = "RemotePlayer";
        APP.SetChildTag(MainObject.transform, "RemotePlayer");


        IsInitial = true;

        //创建角色属性
        components.attr = new Nordarix.AttributeInfo(this);
        //更新角色属性

        components.attr.SetPlayerAttribValue(info);
        ModelReadyInit();

        SkillManager.CreateShadow(CoreModel, 1, (GameObject go) =>
        {
            shadow = go.transform;
        });

        PlayerManager.Instance.AddHeadHudText(GUID);
        PlayerManager.Instance.InitialHudtext(this);

        IsLeaveHide = false;
        
		SetForEff(info);
        if (GUIManager.headsDisplay)
        {

            mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo(CoreModel, (int)ObType, info.name, info.camp, info.vip != 0, -1, (int)info.vip, GameDataManager.clanData.GetClanHeadName(info.clanname, (int)info.clanc), null, null, info.clanid);

            PlayerManager.Instance.SetnNobName(this, (int)info.noblv, (int)info.camp, info.nobshow);
            UpdateAllianceType(info, true);

            if (info.achs != null)
            {
                // Each achievement id is looked up in the "achive" language table and added as a
                // title on the head display.
                for (int i = 0; i < info.achs.Count; i++)
                {                        //称号
                    string achiveStr= SystemManager.database.GetLanguagePark("achive", info.achs[i].ToString());
                    GUIManager.headsDisplay.UpdateTitles(this, true, achiveStr);
                }
            }
        }
        WhenSpawned();

        // A player already dead at spawn is hidden and then run through the death handling.
        if (IsDead)
        {
            MainObject.SetActive(false);
            OnDeath(1, 2.0f);
        }
    }

    /// <summary>
    /// On first use loads the "wuxunequipid" config string and splits it on commas; returns true
    /// only when the id exactly matches an entry.
    /// </summary>
    private bool isWxEqp(string id)
    {
        if (tempids1 == null)
        {
            tempids1 = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("wuxunequipid");
            Ltpidcamp1 = tempids1.split(",");
        }
        if (System.Array.IndexOf(Ltpidcamp1, id) >= 0)
            return true;
        return false;
    }
	private void SetForEff(RemotePlayerInfo info)
	{
        // Stays 0 and shows no effect unless the checks below pass.
        uint flvl = 0;
        List<uint> efflist = new List<uint>();
        for (int i = 0; i < info.eqp.Count; i++)
        {
            // Equipment with tpid 44651 or found in the wuxun list is left out of the count.
            if (info.eqp[i].tpid != 44651 && !isWxEqp(info.eqp[i].tpid.ToString()))
            {
                efflist.Add(info.eqp[i].flvl);
            }
        }
        // After an ascending sort the first entry is the lowest forge level among the counted
        // items.
        efflist.Sort();
        // The effect needs at least 15 counted items and a lowest level above 6; for example, 15
        // items whose lowest is 7 give level 7, while 14 items give nothing.
        if (efflist.Count >= 15)
        {
            flvl = efflist[0];
            if (flvl > 6)
            {
                PlayerManager.Instance.SetForgeEffName(this, (int)flvl, (int)info.camp, info.nobshow);
            }
        }
	}
    /// <summary>
    /// Last spawn step: refreshes the displayed states, queues this player with PlayerManager, and
    /// only then makes the model root visible.
    /// </summary>
    void WhenSpawned()
    {
        UpdateEduShow();

        //显示属性
        if (components != null && components.attr != null && components.attr.mBaseAttrib != null)
            components.attr.mBaseAttrib.UpdateStateEffect();

        PlayerManager.Instance.AddWaitingState(this);

        characterGene.characterRoot.SetActive(true);


    }

    /// <summary>
    /// Full refresh: shows the player at the given x and z, reapplies attributes, then redoes the
    /// nob display and alliance including the head display.
    /// </summary>
    public void UpdateRemotePlayer(RemotePlayerInfo info)
    {
        //显示
        EnterShow((uint)info.pos.x, (uint)info.pos.z);
        //更新属性
        if (components != null && components.attr != null) components.attr.SetPlayerAttribValue(info);

         
        UpdateRemotePlayerNob(info);
        UpdateAllianceType(info, true);
    }

    /// <summary>
    /// Removes the old nob particle and clears the wuxun display before setting the nob name again.
    /// </summary>
    private void UpdateRemotePlayerNob(RemotePlayerInfo info)
    {
        PlayerManager.Instance.RemoveNobParticle(this, info.noblv, info.camp);

        GUIManager.headsDisplay.UpdateWuxun(this, null);
        PlayerManager.Instance.SetnNobName(this, (int)info.noblv, (int)info.camp, info.nobshow);
	}

	/// <summary>
	/// Lighter refresh from an enter message, using its x and y and a separate attribute setter.
	/// </summary>
	public void UpdateRemotePlayer(RemotePlayerEnter info){
		//显示
		EnterShow(info.x, info.y);
		//更新属性
		if(components!=null&&components.attr!=null)components.attr.SetRemotePlayerAttrWhenShow(info);
	}

    void Update()
    {
        if (ObState == ObjectState.Run || ObState == ObjectState.Attack)
        {
            // raycastPosTime advances by 0.1 per pass, so the terrain snap runs at most once per
            // frame and about ten times a second; after a long pause it catches up one step per
            // frame.
            if (Time.time > raycastPosTime)
            {


                BaseController bc = GetReadyBc();
                if (bc != null && bc.IsCompInitialed_get)
                {
                    bc.CacheTrans.position = TerrainWorldManager.RaycastPos(bc.CacheTrans.position);
                }

                raycastPosTime += 0.1f;
            }
        }


        // Runs every frame regardless of state.
        cross_process();
        if (components != null && components.attr != null)
        {
            var buffList = components.attr.mBaseAttrib;

            //需要每帧更新顺序,不然会闪现
            if(buffList != null && buffList._selfStates.Count != 0 )
                UpdateStates();
        }
    }

	/// <summary>
	/// 当离开玩家的AOI
	/// </summary>
	public void OnLeave() 
    {
        // A Taitan form is switched back to the normal model and its model destroyed before the
        // normal model is cached.
        if (readyState == eReadyState.Taitan)
        {
            ChangeModelToNormal();

            DestroyTaitanModel();
        }
        UpDownNameTrans(false);
        SkillManager.RemoveKeeperStateParticle(IID);

        if (cacheModelInfo != null)
        {
            cacheModelInfo.ClearAllSkin();
            cacheModelInfo.ClearBindingEffects();
            cacheModelInfo.ClearAllWeapon();
        }

        // If the model cannot be despawned into the cache, it is stored in the model cache pool
        // under modelId.
        if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, this.CoreModel, false))
            GameManager.objectCacheMgr.CacheExsistGOToCachePool((int)CacheType.ResName_Model, modelId, string.Empty, this.CoreModel, false, false);

        // Scene removal comes last, after the model has been handed to the cache.
        RemoveFromScene(false);

	}

    /// <summary>
    /// 更新同盟类型
    /// </summary>
    public void UpdateAllianceType(RemotePlayerInfo info, bool needUpadateHeadDisPlay = false)
    {
        // Set only in the camp-war mode for an enemy of another camp, and passed to the head
        // display.
        bool isEnemyInsafePos = false;
        //根据遇到此玩家时我的状态判断该玩家的状态
        allianceType = AllianceType.NeutralCharacter;
        if (GameDataManager.teamData.team_id != 0 && GameDataManager.teamData.teamdata != null)
        {
            //友点显示结果判断切换

            for (int j = 0; j < GameDataManager.teamData.teamdata.Count; j++)
            {
                // A team member matches by cid, unless the local player's iid equals this
                // character's IID.
                if (info.cid == GameDataManager.teamData.teamdata[j].cid && PlayerManager.characterInfo.iid != IID)
                {
                    //组队时显示状态
                    allianceType = AllianceType.TeammateCharacter;
                }
            }
        }

        // pk_state 1 marks everyone as enemy, teammates included; states other than 1 to 4 keep
        // the team-based result.
        if (PlayerManager.characterInfo.pk_state == 1)
        {
            allianceType = AllianceType.EnemyCharacter;
        }
        else if (PlayerManager.characterInfo.pk_state == 2)
        {
            //组队模式下显示结果判断切换
            if (GameDataManager.teamData.team_id != 0 && GameDataManager.teamData.teamdata != null)
            {
                // In pk_state 2 while in a team everyone is an enemy except team members; outside
                // a team the earlier result is kept.
                allianceType = AllianceType.EnemyCharacter;
                for (int j = 0; j < GameDataManager.teamData.teamdata.Count; j++)
                {
                    if (info.cid == GameDataManager.teamData.teamdata[j].cid && PlayerManager.characterInfo.iid != IID)
                    {
                        //组队时显示状态
                        allianceType = AllianceType.TeammateCharacter;
                    }
                }
            }
        }
        else if (PlayerManager.characterInfo.pk_state == 3)
        {
            //公会模式
            if (info.clanid != PlayerManager.characterInfo.clanid)
            {
                allianceType = AllianceType.EnemyCharacter;
            }
            else
            {
                allianceType = AllianceType.FriendCharacter;
            }
        }
        else if (PlayerManager.characterInfo.pk_state == 4)
        {
            //国家战
            if (info.camp != PlayerManager.characterInfo.camp)
            {
                allianceType = AllianceType.EnemyCharacter;
                isEnemyInsafePos = true;
            }
            else
            {
                allianceType = AllianceType.FriendCharacter;
            }
        }

        if (needUpadateHeadDisPlay)
        {
            GUIManager.headsDisplay.UpdateHeadDisplay(this, isEnemyInsafePos);
        }
    }

    
}
