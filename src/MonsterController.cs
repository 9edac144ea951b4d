/*
 * Spawns a server-described monster or boss on the map and keeps it in sync until it leaves. Spawn
 * runs the _Spawn coroutine on the asset bundle manager. That coroutine looks up the database
 * entry and gets a model: a character body built from job and sex when show info exists, otherwise
 * a pooled or asset-bundle model. It then places the model on the terrain, sets alliance, name
 * display and HUD, and lets WhenSpawned decide visibility. UpdateMonster and WhenMonsterReSpawn
 * later refresh attributes, health and camera locks, and OnLeave restores the model's scale and
 * hands it back to the cache pool.
 */
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using Mogo.Util;
using Cross;
using LuaInterface;
using Welrovo.Util;

public class MonsterController : MovCharacterController  
{
	/// <summary>
	/// Set in Awake, so Instance returns whichever monster awoke most recently, not a unique one.
	/// </summary>
	private static MonsterController _instance;


	public MonsterInfo _info;
	private bool ScaleChanged;
	/// <summary>
	/// Model's x scale before a ChangeScale override, kept so OnLeave can restore it before
	/// pooling; 1 until overwritten.
	/// </summary>
	private float InitialScale;
	public int mid;

	public MonsterController ()
    {
		InitialScale = 1;
	}

	public static MonsterController Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}
	
	public void Spawn(MonsterInfo info)
	{		
		// The coroutine runs on GameManager.assetBundleNew rather than on this component, so its
		// loading loop is not tied to this behaviour's own coroutine list.
		GameManager.assetBundleNew.StartCoroutine( _Spawn(info) );
	}
	
	private IEnumerator<object> _Spawn(MonsterInfo info)
	{
		this.IID = info.iid;

		this._info = info;
		this.mid = (int)info.mid;

		// An unknown mid logs an error and ends the spawn with no model, leaving the controller
		// uninitialised.
		if (!SystemManager.database.monsterIndexs.ContainsKey(mid))
		{
			Debug.LogError("monster " + mid + " not exist");
			yield break;
		}
		Monster monsterIndex = SystemManager.database.monsterIndexs[mid];
		this.modelId = monsterIndex.modelId;

		// Only database type 3 counts as a boss; every other type spawns as an ordinary monster.
		if (monsterIndex.type == 3)
		{
            this.ObType = ObjectType.Boss;
		}
		else
		{
			this.ObType = ObjectType.Monster;
		}

        // MainObject must be assigned before InitConf, because InitConf writes MainObject.layer.
        this.MainObject = this.gameObject;

        this.InitConf(info.mid);

        // Waits one frame before building the model.
        yield return null;

        // need equip
        if (monsterIndex.needEquip == 1)
        {
            msg_showinfo showinfo = new msg_showinfo();
            showinfo.name = monsterIndex.name;
            showinfo.carr = (uint)monsterIndex.monCarr;
            showinfo.sex = (uint)monsterIndex.monSex;
            showinfo.eqp = new List<uint>();
            showinfo.eqp.Add((uint)monsterIndex.weaponTpid);
            showinfo.eqp.Add((uint)monsterIndex.clothTpid);
            info.showinfo = showinfo;
        }

        if (info.showinfo != null)
        {
            if (characterGene == null)
            {
                characterGene = new CharacterGene(ObjectType.Monster);
                characterGene.CreateCharByJobAndSex((int)info.showinfo.carr, (int)info.showinfo.sex, false, false);
            }
            // Polls each frame until the job-and-sex body finishes building.
            while (characterGene.isDone == false)
            {
                yield return null;
            }

            this.CoreModel = characterGene.normalRoot;
        }
        else
        {
            this.CoreModel = GameManager.objectCacheMgr.SpawnByModelID(CacheType.ResName_Model, modelId, true);

            // Cache miss: the model is loaded from an asset bundle, and a null load info or null
            // instance ends the spawn with no model.
            if (this.CoreModel == null)
            {
                // 从AB包中加载
                AssetBundleManagerNew assetBundles = GameManager.assetBundleNew;
                ABLoadInfo info2 = assetBundles.CreateModelAB(modelId);
                if (info2 == null)
                    yield break;
                while (info2.IsDone == false)
                    yield return null;
                GameObject NewObject = info2.objInst as GameObject;
                if (NewObject == null) yield break;
                this.CoreModel = NewObject;
                if (this.CoreModel == null) yield break;
            }
        }

        if (this.CoreModel == null) yield return null;

        // 若已经被销毁，则立即销毁模型并返回
        if (this.IsRemoved)
        {
            Destroy(this.gameObject);
            Destroy(this.CoreModel);
            characterGene = null;
            yield break;
        }

        this.isModelSpawnedOver = true;

        // Kept hidden until WhenSpawned decides whether a cutscene should hide it.
        this.CoreModel.SetActive(false);

        this.CacheTrans = MainObject.transform;
        components.attr = new Nordarix.AttributeInfo(this);
        components.attr.SetMonsterTemplate(SystemManager.database.GetMonster(this.mid), info);

        // 怪物模型
        this.CoreModel.transform.parent = this.transform;
		this.CoreModel.transform.localPosition = Vector3.zero;
		this.CoreModel.transform.localEulerAngles = Vector3.zero;

        // With ChangeScale set, the configured scaleSize replaces the model's scale uniformly; for
        // example, an original x scale of 1.2 is stored and scaleSize 2 gives (2,2,2).
        if (monsterIndex.ChangeScale == 1)
        {
            ScaleChanged = true;
            InitialScale = this.CoreModel.transform.localScale.x;
            this.CoreModel.transform.localScale = Vector3.one * monsterIndex.scaleSize;
        }

        // Facing uses eighths of a turn: the client config "octOri" wins when present, otherwise
        // the server's face value, so face 2 turns the monster to 90 degrees.
        Cross.Variant cVar = LoadConfigManager.clientGeneralConfig.GetMonOriConf((uint)this.mid);
        if (cVar != null)
        {
            MainObject.transform.localEulerAngles = new Vector3(0, cVar["octOri"]._int * 45, 0);
        }
        else
        {
            MainObject.transform.localEulerAngles = new Vector3(0, info.face * 45, 0);
        }
        MainObject.transform.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(info.pos));

		this.IsInitial = true;
		
		// Character-body models and plain models take different ModelReadyInit paths.
		if (info.showinfo != null)
		{
			ModelReadyInit();
		}
		else
		{
			ModelReadyInit(false);
		}

        // A side id of 0 never counts as friendly; only a non-zero id equal to the player's own
        // makes the monster an ally.
        if(info.lvlsideid != 0 && info.lvlsideid == PlayerManager.characterInfo.lvlsideid)
        {
            allianceType = AllianceType.FriendMonster;    //boss是友方
        }
        else
        {
            allianceType = AllianceType.EnemyMonster; //敌方
        }
		
		SkillManager.CreateShadow(CoreModel, 1f, delegate(GameObject go){
			this.shadow = go.transform;
		});
		
		PlayerManager.Instance.AddHeadHudText(this.GUID);
		PlayerManager.Instance.InitialHudtext(this);

		this.CanShowName = false;

		// 显示头顶文件
		if (MonsterManager.Instance.CanShowNameOnBorn(info.mid))
		{
			this.CanShowName = true;
		}
		
		WhenSpawned(modelId);
        if (GUIManager.headsDisplay)
        {
            string temp;
            // The placeholder name "randpname" is shown as the name returned by
            // PlayerManager.getPlayerName.
            if (monsterIndex.name.Equals("randpname"))
            {
                temp = PlayerManager.Instance.getPlayerName();
            }
            else
            {
                temp = monsterIndex.name;
            }
            // With show info, the head display uses its name and camp; otherwise it uses the
            // database name.
            if (info.showinfo != null)
            {
                mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo(this.CoreModel, (int)this.ObType, info.showinfo.name, info.showinfo.camp);
            }
            else
            {
                mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo(this.CoreModel, (int)this.ObType, temp);
            }
            GUIManager.headsDisplay.UpdateHeadDisplay(this, false, mid);            
        }

        IsLeaveHide = false;
		
		// A monster that spawns already dead is hidden and sent through OnDeath, skipping camera
		// lock, shield and rank display.
		if (IsDead)
		{
			MainObject.SetActive(false);
			OnDeath();
		}
		else
		{
			CheckBossLock();
			RefreshShiedShow(); //复活时重整护盾显示
			//显示护崽级别
			if (monsterIndex.wuxunLevel > 0)
			{
				PlayerManager.Instance.SetnNobName(this, monsterIndex.wuxunLevel, monsterIndex.camp, true, true);
			}
		}
	}
	/// <summary>
	/// A lock-camera action of -1 means none, and only then is a boss show camera used, when its
	/// value is positive; mid 0 skips both.
	/// </summary>
	private void CheckBossLock()
	{
       
		if (mid == 0)
		{
			return;
		}
		int lockCamera = MonsterManager.Instance.GetLockBossAction((uint)mid);
		
		if (lockCamera != -1)
		{
			CameraEffectManager.Instance.SubCamera.LockBoss((uint)mid, lockCamera);
		}
		else
		{
			float showCamera = MonsterManager.Instance.GetBossShowCamAction((uint)mid);
			if (showCamera > 0)
			{
				CameraEffectManager.Instance.SubCamera.BossShowCamera((uint)mid, showCamera);
			}
		}
	}
	
	/// <summary>
	/// Plays a fade-in and shows the model unless the cutscene manager hides this model id;
	/// collectibles show without the fade.
	/// </summary>
	void WhenSpawned(int mmodelid)
	{
		if (!GameManager.Cutscenemgr.CheckMonsterHide(mmodelid))
		{
			IsCutsceneHide = false;
			if (!IsCollect) //采集物不需要播放
			{
				ShaderEfectManagerN.PlayMonsterFadeShaderEffect(this, eShaderEffectType.MonsterFadeIn);
			}
			
			CoreModel.SetActive(true);
		}
		else
		{
			IsCutsceneHide = true;
            CoreModel.SetActive(false);
		}
		
		if (MapManager.Instance.IsCurmapCutSceneMap())
		{
			CanShowName = true;
		}

		if(_info.showinfo != null)
		{
			// Education equipment state is copied into the base attributes only if either the
			// weapon part or the equip part is active.
			if((_info.showinfo.edu_equip != null && _info.showinfo.edu_equip.is_active)||(_info.showinfo.edu_weapon != null && _info.showinfo.edu_weapon.is_active))
			{
				BaseAttrInfo _baseAttrib = components.attr.mBaseAttrib;
				_baseAttrib.edu_weapon = _info.showinfo.edu_weapon;
				_baseAttrib.edu_equip = _info.showinfo.edu_equip;
				UpdateEduShow();
			}
		}
	}
	void Update()
	{		
		if (ObState == ObjectState.Run)
		{
			// Re-projects onto the terrain at most once per 0.3 seconds while running;
			// raycastPosTime advances by 0.3 per call rather than jumping to the current time.
			if (Time.time > raycastPosTime)
			{
                MainObject.transform.position = TerrainWorldManager.RaycastPos(MainObject.transform.position);
				raycastPosTime += 0.3f;
			}
		}
		
		// State updates run only when the attribute chain exists and holds at least one state.
		if(components != null && components.attr != null && components.attr.mBaseAttrib != null && components.attr.mBaseAttrib._selfStates.Count != 0)  //具备状态才需要转换
		{
			UpdateStates();
		}
	}

	public void InitConf(uint mid)
	{
		Cross.Variant cVar = LoadConfigManager.svrMonsterConfig.get_monster_data(mid);
		// Without a "collect_tar" key, both is_collect and the layer are left unchanged.
		if (cVar.ContainsKey("collect_tar"))
		{
			is_collect = (cVar["collect_tar"]._int > 0);
			if (is_collect)
			{
				MainObject.layer = LayerMask.NameToLayer("Plant");
			}
			else
			{
				MainObject.layer = LayerMask.NameToLayer("Monster");
			}
		}
	}

	public bool IsCollect
	{
		get { return is_collect; }
	}

	public void UpdateMonster(MonsterInfo info)
	{
		// EnterShow runs before the validity check, so it applies even when the rest of the update
		// is skipped.
		this.EnterShow(info.x, info.y);
		
		if (!this.IsValid())
		{
			return;
		}
		
		if (components == null || components.attr == null)
		{
			Debug.LogError("  monster = null " + info.mid);
			return;
		}

        components.attr.SetMonsterTemplate(SystemManager.database.GetMonster((int)info.mid), info);

        // These checks only ever turn name display on; nothing here turns it back off.
        if (MonsterManager.Instance.CanShowNameOnBorn(info.mid))
		{
			this.CanShowName = true;
		}

        if (MapManager.Instance.IsCurmapCutSceneMap())
        {
            CanShowName = true;
        }

        CheckBossLock();
	}
	
	#region Monster ReSpawn

	public void WhenMonsterReSpawn(MonsterRespawnInfo mr)
	{
		// A pending fade timer is cancelled and the object hidden first, so the fade cannot fire
		// after the monster has revived.
		if (FadeTimer != 0)
		{
			if (MainObject != null)
			{
				MainObject.SetActive(false);
			}
			FrameTimerHeap.DelTimer(FadeTimer);
			FadeTimer = 0;
		}

		On_Off_Shadow(true);
		BaseRelive();

        if (MainObject != null)
        {
            ShaderEfectManagerN.PlayMonsterFadeShaderEffect(this, eShaderEffectType.MonsterFadeIn);
            MainObject.SetActive(true);

            // The server x and y become world x and z, with a height of 20 passed in before
            // RaycastPos gives the terrain position.
            MainObject.transform.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(new Vector3(mr.x, 20, mr.y)));
        }	
		
		
		if (components != null)
		{
			//不需要创建模型信息，已经在创建怪物时做了
			//调整血量
			if (components.health != null)
			{
				components.health.currenthp = (int)mr.hp;
                components.health.maxHp = (int)mr.max_hp;
                components.health.UpdateUI();
			}
			//调整速度
			if (components.attr != null)
			{
				components.attr.mBaseAttrib._speed = mr.speed;
			}
		}
		CheckBossLock();
		RefreshShiedShow(); //复活时重整护盾显示
	}
		
	#endregion
	
	public void OnLeave()
	{
		if (AnimState != null) Destroy(AnimState);
		if (animevents != null) Destroy(animevents);
		if (components.locomotor != null) Destroy(components.locomotor);
		
		// Restores the pre-override scale so the pooled model is reused at its original size.
		if (ScaleChanged)
		{
			CoreModel.transform.localScale = Vector3.one * InitialScale;
		}
		
		// If the cache manager cannot despawn the model, it is put into cache pool 5 under its
		// modelId instead.
		if (GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, CoreModel) == false)
		{
			GameManager.objectCacheMgr.CacheExsistGOToCachePool(5, modelId, string.Empty, CoreModel);
		}
        RemoveFromScene(false);
	}
}
