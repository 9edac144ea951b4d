/*
 * Holds the runtime state of one scene entity (the local player, remote players, monsters, bosses,
 * NPCs, elves and baby pets) and provides the low-level actions that other systems call on it. The
 * constructor draws a GUID from a static counter and creates the skill, health and magic
 * components. Once the model exists, ModelReadyInit adds animator helpers, collider layers, a
 * Locomotor and, for players, mount, pet and equipment managers, then raises BcInitialReady. The
 * ObState, IsInitial, IsLeaveHide, IsDead and IsSheildHide flags gate most actions through IsValid
 * and its variants. An entity moves from LeaveHide/EnterShow through OnDeath and
 * WhenReSpawn/BaseRelive to RemoveFromScene, which releases the components and can destroy the
 * GameObject. Mount handling moves readyState between Normal, Mount and HideMount, and checks
 * cacheReadyState while readyState is Taitan.
 */
#region using

using System;
using System.Collections.Generic;
using Nordarix;
using Mogo.Util;
using UnityEngine;
using XLua;
using Welrovo.Util;

#endregion

//存储了行为树要拿到的上下文，供条件节点进行判断
//提供行为底层接口
//身体，UI显示

//玩家状态(移动，攻击)
[Hotfix]
public class BaseController : MonoBehaviour
{
    #region Fields

    public const int EQP_MAX = 15;

    public CharacterGene characterGene;
    /// <summary>
    /// Instance id used as the key into MonsterManager.MonsterControllers, the minimap icon and
    /// state particles, and compared with PlayerManager.characterInfo.iid to detect the local
    /// player. It is separate from GUID, which is generated on the client.
    /// </summary>
    public uint IID;
    public AnimStateHelper AnimState;
    public AnimEventsController animevents;
    /// <summary>
    /// Root object that LeaveHide, EnterShow and the death fade switch on and off, and that
    /// receives the Locomotor. Cutscene and shield hiding switch only CoreModel, so the two can be
    /// hidden independently.
    /// </summary>
    public GameObject MainObject;
    public GameObject CoreModel;
    /// <summary>
    /// Target of SetEntityPosition, SetRotation and LookAtTargePos. SetEntityPosition and
    /// SetRotation use it without a null check, so it must be assigned before they are called.
    /// </summary>
    public Transform CacheTrans;

    /// <summary>
    /// Selects the branch taken in nearly every method here: naming, collider layer, which
    /// components get created, death handling, and who may leave or be removed.
    /// </summary>
    public ObjectType ObType;

    /// <summary>
    /// 对象状态
    /// </summary>
    private ObjectState _ObState;

    /// <summary>
    /// Setting the state also stamps idelTime. Entering Idel records the real time since startup,
    /// and every other state resets it to 0, so idelTime is non-zero only while idle.
    /// </summary>
    public ObjectState ObState
    {
        get { return _ObState; }
        set
        {
            if (value == ObjectState.Idel)
            {
                // realtimeSinceStartup ignores Time.timeScale, so the idle timestamp is unaffected
                // by slow motion or pause.
                idelTime = Time.realtimeSinceStartup;
            }
            else
            {
                idelTime = 0.0f;
            }
            _ObState = value;
        }
    }

    public bool isJoyStick = false;
    //角色是否骑坐骑；
    public eReadyState readyState = eReadyState.Normal;

    /// <summary>
    /// Used only while readyState is Taitan. GetOnMount refuses to mount when it holds Mount or
    /// HideMount, and GetDownMount dismounts and resets it to Normal without changing readyState.
    /// </summary>
    public eReadyState cacheReadyState = eReadyState.Normal;

    /// <summary>
    /// Read by isEnemy and isFriend. For monsters only FriendMonster matters; for remote
    /// characters, EnemyCharacter, FriendCharacter and TeammateCharacter decide the result.
    /// </summary>
    public AllianceType allianceType;
    /// <summary>
    /// Bundle of per-entity subsystems. Skill, health and magic are created in the constructor, and
    /// locomotor, mount, pets and equipment are added in ModelReadyInit. RemoveFromScene sets the
    /// whole bundle to null, so afterwards only methods that check for null can be called.
    /// </summary>
    public Components components;
    /// <summary>
    /// Found on or added to CoreModel in InitialCoreModel. Supplies the body collider, skinned mesh
    /// renderers and name anchor used elsewhere.
    /// </summary>
    public CacheModelInfo cacheModelInfo;
    //shader特效
    #endregion

    #region Properties

    public bool IsCompInitialed_get
    {
        // True only when both IsInitial and isModelSpawnedOver are set. AddShowEquip,
        // RemoveShowEquip and UpdateEduShow rely on this before they read components.attr.
        get { return IsInitial && isModelSpawnedOver; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Pre-increments the shared counter, so the first entity gets 100000001, the next 100000002,
    /// and so on.
    /// </summary>
    public static uint GetGUID()
    {
        return ++currentGUID;
    }

    #endregion

    #region Fields

    public int lastEffectShaderType = -1;
    public eShaderEffectType lastShaderEffType;
    /// <summary>
    /// LeaveHide clears this for monsters and bosses.
    /// </summary>
    public bool CanShowName = true;

    /// <summary>
    /// Seed for GetGUID. Because of the pre-increment, this value itself is never handed out.
    /// </summary>
    private static uint currentGUID = 100000000;

    /// <summary>
    /// Runs when Unity creates the component. Sets the head info index to -1, which RemoveFromScene
    /// later passes to RemoveHeadInfo, assigns the GUID, and builds the components that exist for
    /// every type. Mount, pets, equipment and locomotion come later from ModelReadyInit.
    /// </summary>
    public BaseController()
    {
        mHeadInfoIndex = -1;
        GUID = GetGUID();
        //生成组件
        components = new Components();
        components.skillmgr = new SkillMgr(this);
        components.health = new Nordarix.Health(this);
        components.magic = new Magic(this);
    }

    

    /// <summary>
    /// A value of 0 skips both the per-model die effect and the per-model fade duration in OnDeath.
    /// </summary>
    public int modelId;//主要是为了死亡特效，与skillResourceId一致
    public int mHeadInfoIndex;
    public uint GUID; 

    /// <summary>
    /// Picks the name source by ObType. For monsters and bosses the showinfo name wins over the
    /// template name when showinfo is present. Other types, such as Taitan-less or unlisted kinds,
    /// fall to "Unknow". OnDeath passes the killer's Name to the death tip.
    /// </summary>
    public string Name
    {
        get
        {
            switch (ObType)
            {
                case ObjectType.Monster:
                case ObjectType.Boss:
                    if (null != components.attr.monsterInfo.showinfo)
                    {
                        return components.attr.monsterInfo.showinfo.name;
                    } else
                    {
                        return components.attr.monsterTemplate.name;
                    }
                case ObjectType.MajorCharacter:
                    return components.attr.characterInfo.name;
                case ObjectType.RemoteCharacter:
                    return components.attr.RemotePlayerInfo.name;
                case ObjectType.Npc:
                    return components.attr.npcTemplate.name;
                case ObjectType.Elf:
                case ObjectType.Baobao:
                    return components.attr.elfTemplate.Name;
                default:
                    return "Unknow";
            }
        }
    }

    /// <summary>
    /// Constant 1 regardless of entity type.
    /// </summary>
    public int Carr
    {
        get
        {
            return 1;
        }
    }

    //初始化CoreModel
    public void InitialCoreModel()
    {
        // The animation helpers are attached only when the model has an Animator. Existing
        // AnimStateHelper and AnimEventsController components are reused, and missing ones are
        // added, so calling this again does not duplicate them.
        Animator animator = CoreModel.GetComponent<Animator>();
        if (animator != null)
        {
            AnimState = CoreModel.GetComponent<AnimStateHelper>();
            if (AnimState == null)
            {
                AnimState = CoreModel.AddComponent<AnimStateHelper>();
            }
            AnimState.SetController(this, animator);
            animevents = CoreModel.GetComponent<AnimEventsController>();
            if (animevents == null)
            {
                animevents = CoreModel.AddComponent<AnimEventsController>();
            }
            animevents.SetObjectType(ObType);
        }

        // An existing CacheModelInfo is reused. A new one is added and Init'ed only when AnimState
        // is set, so a model without an Animator and without a prebuilt CacheModelInfo ends up
        // with none, and the layer setup below is skipped.
        cacheModelInfo = this.CoreModel.GetComponent<CacheModelInfo>();

        if (cacheModelInfo == null)
        {
            if (AnimState != null)
            {
                cacheModelInfo = this.CoreModel.AddComponent<CacheModelInfo>();
                cacheModelInfo.Init();
            }
        }


        // Moves the body collider to a layer that depends on the entity type. NPCs, elves and baby
        // pets keep whatever layer the prefab had. Monsters and bosses also have the collider
        // force-enabled.
        if (cacheModelInfo != null && cacheModelInfo.bodyCollider != null)
        {

            //设置为上层
            if (ObType == ObjectType.MajorCharacter)
            {
                cacheModelInfo.bodyCollider.gameObject.layer = 8;//freeshow
            }

            if (ObType == ObjectType.RemoteCharacter)
            {
                cacheModelInfo.bodyCollider.gameObject.layer = 14;//pvp
            }
            if (ObType == ObjectType.Monster || ObType == ObjectType.Boss)
            {
                cacheModelInfo.bodyCollider.enabled = true;
                // is_collect must be set before this runs, because it chooses between the two
                // monster layers only here.
                if (!is_collect)
                    cacheModelInfo.bodyCollider.gameObject.layer = 10;//monster
                else
                    cacheModelInfo.bodyCollider.gameObject.layer = 18;//monster
            }
        }
    }

    /// <summary>
    /// Must run after CoreModel and MainObject are assigned, because InitialCoreModel uses
    /// CoreModel directly and the Locomotor is added to MainObject. Passing robot = true gives a
    /// non-player type the player-only components.
    /// </summary>
    public void ModelReadyInit(bool robot = false)
    {
        InitialCoreModel();
        //初始化组件
        //locomtor
        if (components.locomotor == null && ObType != ObjectType.Elf && ObType != ObjectType.Baobao)
        {
            components.locomotor = MainObject.AddComponent<Locomotor>();
            components.locomotor.SetEntityScript(this);
        }
        //Transmit
        if (ObType == ObjectType.MajorCharacter || ObType == ObjectType.RemoteCharacter || robot)
        {
            components.mount = new Mount(this);

            //pet
            components.petMgr = new PetsManager(this);

            //equipmgr
            if (cacheModelInfo != null && cacheModelInfo.skinnedMeshRenders != null)
            {
                components.equipModelMgr = new EquipModelMgr();
                components.equipModelMgr.SetEntityScript(this);
            }
        }

        // The callback is not cleared after it is invoked, so every call to ModelReadyInit fires
        // it again.
        if (BcInitialReady != null)
        {
            BcInitialReady();
        }
    }

    /// <summary>
    /// Set by OnShiedStateEnter, and cleared by OnShieldStateExit and OnDeath. While set,
    /// HandleUnderAttack and ShowMount do nothing.
    /// </summary>
    [SerializeField] protected bool IsSheildHide;
    [SerializeField] protected bool IsInitial;                //模型初始化完成
    [SerializeField] protected bool isModelSpawnedOver;
    /// <summary>
    /// Set by LeaveHide and RemoveFromScene, and cleared by EnterShow. Any set value makes IsValid,
    /// IsValidToSee and IsInitialedAndNotHide return false.
    /// </summary>
    [SerializeField] protected bool IsLeaveHide;      //离开挂起
    [SerializeField] protected bool IsCutsceneHide;
    /// <summary>
    /// Kept separately from ObState so IsValid can reject an entity flagged dead even when ObState
    /// has already moved on. BaseRelive clears it.
    /// </summary>
    [SerializeField] protected bool IsDead;
    /// <summary>
    /// Set only by RemoveFromScene and never cleared here, so a removed entity stays marked.
    /// </summary>
    [SerializeField] protected bool IsRemoved;
    public System.Action BcInitialReady;


    public bool isCutsceneHide()
    {
        return IsCutsceneHide;
    }

    /// <summary>
    /// Toggles only CoreModel and the flag. MainObject, mount and pets are untouched. LeaveHide and
    /// EnterShow also reset the flag.
    /// </summary>
    public void OnCutSceneHide(bool isHide)
    {
        if (isHide)
        {
            CoreModel.SetActive(false);
            IsCutsceneHide = true;
        }
        else
        {
            CoreModel.SetActive(true);
            IsCutsceneHide = false;
        }
    }

    public bool isDead()
    {
        return IsDead;
    }

    public void SetDeathFlag(bool flag)
    {
        IsDead = flag;
    }

    public bool isRemoved { get { return IsRemoved; } }

    /// <summary>
    /// One-shot hook. OnDeath invokes it and then nulls it, so it must be registered again for the
    /// next death.
    /// </summary>
    public Action DieAction;
    /// <summary>
    /// Holds the FrameTimerHeap id of the pending death fade, and is reset to 0 when that timer
    /// fires.
    /// </summary>
    public uint FadeTimer;
    /// <summary>
    /// Cached by On_Off_Shadow on first lookup. RemoveFromScene returns it to the object pool and
    /// nulls it.
    /// </summary>
    public Transform shadow;
    public Transform taitanShadow;
    

    /// <summary>
    /// Strictest liveness check: not in the Death state, initialised, not left, and not flagged
    /// dead. IsValidToSee skips the dead flag, so an entity flagged dead whose ObState is not Death
    /// is still visible but not valid.
    /// </summary>
    public bool IsValid()
    {
        return ObState != ObjectState.Death && IsInitial && !IsLeaveHide && !IsDead;
    }

    public bool IsValidToSee()
    {
        return ObState != ObjectState.Death && IsInitial && !IsLeaveHide;
    }

    public bool IsInitialedAndNotHide()
    {
        // Ignores death entirely. It only asks whether the entity is initialised and still in the
        // scene.
        return IsInitial && !IsLeaveHide;
    }

    /// <summary>
    /// 判断bc是否处于盾牌隐藏状态（被roundmgr隐藏）
    /// </summary>
    /// <returns></returns>
    public bool IsShield()
    {
        return IsSheildHide;
    }

    public bool IsLeave()
    {
        return IsLeaveHide;
    }

    /// <summary>
    /// A boss may show only when health exists and is full, and the entity is neither attacking nor
    /// dead. Any damage or combat makes this return false.
    /// </summary>
    public bool BossCanShow()
    {
        if (components == null)
        {
            return false;
        }
        if (components.health == null)
        {
            return false;
        }
        if (!components.health.isFullBlood())
        {
            return false;
        }
        if (ObState == ObjectState.Attack || ObState == ObjectState.Death)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 按理说该方法属于指挥中心，凡是后端作为条件触发的技能都应该调用此方法来检测玩家是否可进行技能或攻击释放；
    /// 目前影响玩家攻击的情况有：技能CD ,传送中，跳跃中，技能/攻击动作播放中，跳至npc侧，商会跳转过来后的1.8s内，击飞状态，眩晕状态，BUFF禁止中，PVP准备阶段，PVP战场外;
    /// 触发流程为：玩家按技能按钮/后端技能或攻击作为条件触发时/前端根据选中怪AI攻击时-> skillmgr.Want_to_Attack -> cast_skill_real -> controllor.canCastSkill
    /// 跳转类技能由客户端发起，不用该方法判断
    /// </summary>
    public bool CanCastSkill()
    {
        // Ordered cheapest-first. Each failing condition vetoes the cast, and reaching the end
        // means every check passed.
        if(!IsValid())
        {
            return false;
        }
        if(ObState == ObjectState.Jump)
        {
            return false;
        }
        if (readyState == eReadyState.HugNpc)
        {
            return false;
        }
        // A global PVP readiness flag, so this blocks every entity, not just this one.
        if(PvpGuide.InPvpReadyTime)
        {
            return false;
        }
        // All bits of PST_CANT_ATTACK must be set in the state mask to block. A mask sharing only
        // some of those bits still allows casting.
        if ((components.attr.mBaseAttrib._StateEffectmark & Const.PST_CANT_ATTACK) == Const.PST_CANT_ATTACK)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 目标是否是此角色的敌人
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool isEnemy(BaseController target)
    {
        // Any monster or boss counts as an enemy unless it is a FriendMonster, whoever the caller
        // is, including another monster.
        if (target.ObType == ObjectType.Boss ||target.ObType == ObjectType.Monster)
        {
            if(target.allianceType == AllianceType.FriendMonster)
            {
                return false;
            }

            return true;
        }

        // A remote character is an enemy only from the local player's point of view and only when
        // marked EnemyCharacter. NPCs, pets and remote-to-remote pairs fall through to false.
        if (ObType == ObjectType.MajorCharacter && target.ObType == ObjectType.RemoteCharacter)
        {
            if (target.allianceType == AllianceType.EnemyCharacter)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// bc的友方对象
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool isFriend(BaseController target,bool isIncludeSefl)
    {
        // With isIncludeSefl, any MajorCharacter target counts as a friend. The target is not
        // compared with this instance.
        if (isIncludeSefl)
        {
            if (target.ObType == ObjectType.MajorCharacter)
            {
                return true;
            }
        }

        if (target.ObType == ObjectType.RemoteCharacter)
        {
            if (target.allianceType == AllianceType.FriendCharacter
                || target.allianceType == AllianceType.TeammateCharacter)
            {
                return true;
            }
        }
        else if (target.ObType == ObjectType.Monster)
        {
            if(target.allianceType == AllianceType.FriendMonster)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 离开场景
    /// </summary>
    public void LeaveHide()
    {
        // The local player is never hidden this way. The call logs an error and changes nothing.
        if (ObType == ObjectType.MajorCharacter)
        {
            Debug.LogError("major can not leave");
            return;
        }

        if (ObType == ObjectType.Monster || ObType == ObjectType.Boss)
        {
            // The MonsterController is found through the manager by IID, and its CoreModel is the
            // one searched for the two named effect children, which are turned off before the
            // entity disappears.
            if (MonsterManager.Instance != null && MonsterManager.Instance.MonsterControllers.ContainsKey(IID))
            {
                MonsterController mc = MonsterManager.Instance.MonsterControllers[IID];
                if (mc != null)
                {
                    //关闭可能的头像特效
                    if (MonsterManager.Instance.OwnCameraMon(mc.modelId))
                    {
                        if (mc != null && mc.CoreModel != null)
                        {
                            var obj = mc.CoreModel.transform.FindChild("xiangji");
                            if (obj != null && obj.gameObject.activeSelf)
                            {
                                obj.gameObject.SetActive(false);
                            }

                            var obj1 = mc.CoreModel.transform.FindChild("showeffect");
                            if (obj1 != null && obj1.gameObject.activeSelf)
                            {
                                obj1.gameObject.SetActive(false);
                            }
                        }
                    }
                }


            }
        }

        // Clearing shield state first reactivates CoreModel and, for remote characters, mount and
        // pets. MainObject is then deactivated, so nothing reappears on screen, and a later
        // EnterShow starts without stale shield flags.
        OnShieldStateExit();   // 不管实体是被隐藏还是离开，都清除异常状态

        // IsLeaveHide is set only when MainObject exists. Without it the entity stays valid even
        // though the rest of the hide logic ran.
        if (MainObject != null)
        {
            MainObject.SetActive(false);
            IsLeaveHide = true;
        }
        IsCutsceneHide = false;

        if (ObType == ObjectType.Boss)
        {
            CanShowName = false;
            // If this boss owns the boss health bar, UpdateBossBlood is called with true for its
            // GUID.
            if (Nordarix.Health.CurrentBossBloodGuid == GUID)
            {
                Nordarix.Health.UpdateBossBlood(GUID, true);
            }
        }

        if (ObType == ObjectType.Monster)
        {
            CanShowName = false;
        }


        if (HeadTextEffectManager.Instance != null)
        {
            HeadTextEffectManager.Instance.SetHpShowState(GUID, false);
        }

        RefreshShiedShow();
    }

    /// <summary>
    /// 出现在场景
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    public void EnterShow(uint posX, uint posY)
    {
        // Nothing happens if MainObject is missing, so the flags stay as they were.
        if (MainObject != null)
        {
            IsLeaveHide = false;
            IsCutsceneHide = false;

            // BaseRelive resets ObState to Idel and clears the dead flag, so an entity that died
            // before leaving comes back alive.
            BaseRelive();


            // posX and posY become x and z. The current height is scaled by 100 to match the
            // server units that APP.GetGamePos takes; SendStopMsg applies the same factor in the
            // opposite direction.
            MainObject.transform.position = APP.GetGamePos(new Vector3(posX, MainObject.transform.position.y * 100f, posY));

            if (ObType == ObjectType.Monster || ObType == ObjectType.Boss)
            {
                // The fade-in is started before MainObject is activated, so monsters and bosses
                // appear through the effect.
                ShaderEfectManagerN.PlayMonsterFadeShaderEffect(this, eShaderEffectType.MonsterFadeIn);
            }

            MainObject.SetActive(true);

            RefreshShiedShow();
        }
    }

    /// <summary>
    /// Showing turns on both named effect children and starts the boss show animation. Hiding turns
    /// off only the children and leaves the animation alone.
    /// </summary>
    public void BossShowBornEffect(bool isShow)
    {
        if (CoreModel == null)
        {
            return;
        }
        if(isShow)
        {
            
            Transform objTransform = CoreModel.transform.FindChild("xiangji");
            if (objTransform != null)
            {
                objTransform.gameObject.SetActive(true);
            }

            Transform objTransform1 = CoreModel.transform.FindChild("showeffect");
            if (objTransform1 != null)
            {
                objTransform1.gameObject.SetActive(true);
            }
            if (AnimState != null)
            {
                AnimState.BossShow();
            }
        }
        else
        {
            Transform objTransform = CoreModel.transform.FindChild("xiangji");
            if (objTransform != null)
            {
                objTransform.gameObject.SetActive(false);
            }

            Transform objTransform1 = CoreModel.transform.FindChild("showeffect");
            if (objTransform1 != null)
            {
                objTransform1.gameObject.SetActive(false);
            }
        }
        
    }

    //type 1.normal 2.one hit kill
    /// <summary>
    /// 角色死亡
    /// </summary>
    public void OnDeath(int type = 1, float delayTime = 1f, BaseController from = null)
    {
        // Riding players have their mount hidden rather than dismounted, so readyState becomes
        // HideMount and the mount can be shown again after respawn.
        if (ObType == ObjectType.MajorCharacter || ObType == ObjectType.RemoteCharacter)
        {
            if(readyState == eReadyState.Mount)
            {
                HideMount();
            }
        }

        IsSheildHide = false;

        // Setting Death also resets idelTime to 0 through the property setter.
        ObState = ObjectState.Death;

        SetDeathFlag(true);

        // With no AnimState the method returns here. The death flags are already set, but states,
        // animation, effects, DieAction, fade and respawn UI are all skipped.
        if (AnimState == null)
        {
            Debug.LogError(" animstate is null  ");
            return;
        }

        // Passing true keeps any state whose config has die_keep set to 1.
        RemoveAllState(true);

        // For monsters, type 2 plays DEAD2. Type 3 plays DEAD and slides the body 2 to 2.5 units
        // away from the killer over 0.3. With the killer at (0,0,0) and this monster at (3,0,4),
        // the direction is (0.6,0,0.8) and the end point lies between (4.2,0,5.6) and (4.5,0,6.0).
        // With no killer, the body slides backwards along its own forward.
        if (ObType == ObjectType.Monster)
        {
            if (type == 2)
            {
                AnimState.SetAction(BaseAnimation.DEAD2);
            }
            else if (type == 3)
            {
                AnimState.SetAction(BaseAnimation.DEAD);
                Vector3 pos;
                if (from != null && from.CacheTrans != null)
                {
                    pos = (CacheTrans.position - from.CacheTrans.position).normalized
                        * UnityEngine.Random.Range(2f, 2.5f) + CacheTrans.position;
                }
                else
                {
                    pos = CacheTrans.position - CacheTrans.forward * UnityEngine.Random.Range(2f, 2.5f);
                }
                if (AnimState != null)
                {
                    AnimState.StartShiftDie(pos, 0.3f);
                }
            }
            else
            {
                AnimState.SetAction(BaseAnimation.DEAD);
            }
        }
        else
        {
            AnimState.SetAction(BaseAnimation.DEAD);
        }

        if (modelId != 0)
        {
            //死亡特效
            PlayDieEffect(modelId);
        }

        if (this.DieAction != null)
        {
            this.DieAction();
            this.DieAction = null;
        }

        if (ObType == ObjectType.Monster || ObType == ObjectType.Boss)
        {

            // Clears the player's selection if it points at this corpse.
            if (PlayerManager.Instance.SelectRootGuid == GUID)
            {
                PlayerManager.Instance.RemoveSelectRoot();
            }

            On_Off_Shadow(false);

            // Fade delay in milliseconds. A positive per-model value from clientGeneralConfig
            // replaces the delayTime-based default.
            uint surviveTime = (uint)(delayTime) * 1000;
            if (this.modelId != 0)
            {
                float featureSurviveTime = (float)LoadConfigManager.clientGeneralConfig.GetModelDieFadetm(this.modelId);
                if (featureSurviveTime > 0)
                {
                    surviveTime = LoadConfigManager.clientGeneralConfig.GetModelDieFadetm(this.modelId);
                }
                
            }

            // When the timer fires, the fade-out and deactivation run only if the entity is still
            // invalid. An entity revived during the delay keeps its MainObject active.
            this.FadeTimer = FrameTimerHeap.AddTimer(surviveTime, 0, new System.Action(() =>
            {
                if (MainObject != null && !IsValid())
                {
                    ShaderEfectManagerN.PlayMonsterFadeShaderEffect(this, eShaderEffectType.MonsterFadeOff, () =>
                        {
                            if (MainObject != null)
                            {
                                MainObject.SetActive(false);
                            }
                        });
                }
                this.FadeTimer = 0;
            }));
            
            // The kill is reported by the monster's mid, which requires this instance to be a
            // MonsterController. Bosses take this path too.
            GameDataManager.levelData.LevelKillMonster((this as MonsterController)._info.mid);

            // Boss slow motion plays only on a cutscene map or when the local player dealt the
            // killing blow.
            if (ObType == ObjectType.Boss)
            {
                if (SlowPlay.instance != null )
                {
                    if (MapManager.Instance.IsCurmapCutSceneMap(false)
                        || (from != null && from.ObType == ObjectType.MajorCharacter))
                    {
                        SlowPlay.instance.bossDie();
                    }
                }
            }
        }

        // Respawn flow for the local player. With no level config, auto-respawn is tried and the
        // death tip is the fallback. A die_out level opens the end panel in mode 2, a travel
        // script opens it in mode 1, and any other level falls back to auto-respawn or the tip.
        if (ObType == ObjectType.MajorCharacter)
        {
            if (PlayController.Instance != null)
            {
                var lvl_conf = GameDataManager.levelData.get_curr_lvl_conf();
                if (lvl_conf == null)
                {
                    if (!this._doAutoRespawn())
                    {
                        // The tip's two callbacks send respawn messages (1,1) and (0,0). The
                        // killer's name is shown when known, and an empty string is shown
                        // otherwise.
                        UIToolTipManager.Instance.ShowDeathTip(from != null ? from.Name : string.Empty, () =>
                        {
                            PlayController.Instance.SendRespawnMessage(1, 1);
                        }, () =>
                        {
                            PlayController.Instance.SendRespawnMessage(0, 0);
                        });
                    }
                }
                else if (lvl_conf.ContainsKey("die_out") && lvl_conf["die_out"]._bool)
                {
                    GUIManager.CopyEndPanel.SetLeveTpid((int)lvl_conf["tpid"]);
                    GUIManager.CopyEndPanel.ShowPad(true, 2);
                }
                else if (GameDataManager.levelData.in_travel_script())
                {
                    GUIManager.CopyEndPanel.ShowPad(true, 1);
                }
                else if (!this._doAutoRespawn())
                {
                    UIToolTipManager.Instance.ShowDeathTip(from != null ? from.Name : string.Empty, () =>
                    {
                        PlayController.Instance.SendRespawnMessage(1, 1);
                    }, () =>
                    {
                        PlayController.Instance.SendRespawnMessage(0, 0);
                    });
                }
            }

        }
    }

    /// <summary>
    /// Auto-respawn needs the autoRespawn setting and a bag item whose tpid comes from the "live"
    /// feature config. The respawn request is then sent after 2000 - 400 = 1600 ms and true is
    /// returned. Without the item, the AI is stopped and false is returned, so the caller shows the
    /// death tip instead.
    /// </summary>
    private bool _doAutoRespawn()
    {
        if (GameDataManager.systemData != null && GameDataManager.systemData._autoData != null)
        {
            if (GameDataManager.systemData._autoData["autoRespawn"]._bool)
            {
                UInt32 tpid = LoadConfigManager.clientGeneralConfig.get_itemId_byFeatures("live");
                BagItem item = PlayerManager.bagPacks.GetItemDataBytpid(tpid);
                if (item != null && item.info.tpid != 0)
                {
                    APP.Instance.timer.doOnce(2000 - 400, () =>
                    {
                        PlayController.Instance.SendRespawnMessage(1, 1);
                    }, true);

                    return true;
                }
                else
                {
                    this.components.aiMgr.stop();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 默认下，只有怪物和宠物能从场景中移除
    /// </summary>
    public void RemoveFromScene(bool isMajor = false)
    {
        // The local player is removed only when isMajor is passed explicitly. Every other type is
        // always removed.
        if (ObType == ObjectType.MajorCharacter && !isMajor)
        {
            return;
        }

        IsRemoved = true;

        // The head display check also gates removal from the head text effects and the minimap.
        if (GUIManager.headsDisplay != null)
        {
            GUIManager.headsDisplay.RemoveHeadInfo(mHeadInfoIndex);
            HeadTextEffectManager.Instance.RemoveParticipant(GUID);

            if (MiniMap.instance != null)
            {
                MiniMap.instance.RemoveIcon((int)IID);
            }
        }

        // A remote character that is the current trade target also has its head panel closed
        // before deselection.
        if (GUIManager.TradPanel != null 
            && GUIManager.MainGUIPanel != null 
            && ObType == ObjectType.RemoteCharacter 
            && GUID == GUIManager.TradPanel.currentChoseGUID)
        {
            GUIManager.MainGUIPanel.ShowOtherPlayerHead(false, null);
            PlayerManager.Instance.RemoveSelectRoot(1);
        }

        if (PlayerManager.Instance.SelectRootGuid == GUID)
        {
            PlayerManager.Instance.RemoveSelectRoot();
        }

        //boss血条显示处理
        if (ObType == ObjectType.Boss)
        {
            // The boss health bar is updated only if it is showing and belongs to this boss.
            if (Health.IsBossBloodShow && Health.CurrentBossBloodGuid == GUID)
            {
                Nordarix.Health.UpdateBossBlood(GUID, true);
            }
        }

        // The shadow is handed back to the particle pool. If DeSpawnGameobject reports failure, it
        // is put into the cache pool under "shadow" instead.
        if (CoreModel != null)
        {
            if(shadow != null)
            {
                if(!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, shadow.gameObject))
                {
                    GameManager.objectCacheMgr.CacheExsistGOToCachePool(20, 0, "shadow", shadow.gameObject);
                }
            }
            else
            {
                // Without a cached shadow, only the first child whose name contains "shadow" is
                // returned to the pool.
                for (int i = 0, length = CoreModel.transform.childCount; i < length; i++)
                {
                    Transform temp = CoreModel.transform.GetChild(i);
                    if (temp.name.Contains("shadow"))
                    {
                        if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, temp.gameObject))
                        {
                            GameManager.objectCacheMgr.CacheExsistGOToCachePool(20, 0, "shadow", temp.gameObject);
                        }
                        break;
                    }
                }
            }
        }

        shadow = null;

        // After these resets, every IsValid-style check returns false.
        IsInitial = false;
        IsLeaveHide = true;
        IsCutsceneHide = false;
        // All component references are dropped. The mount instance is told to leave, and pets are
        // force-removed and then destroyed before their manager is released.
        if (components != null)
        {
            components.locomotor = null;

            components.attr = null;

            components.health = null;

            components.magic = null;

            components.skillmgr = null;

            if (components.mount != null)
            {
                if (components.mount.mountInst != null)
                {
                    components.mount.mountInst.OnLeave();
                }
            }
            if (components.petMgr != null)
            {
                if (this.components.petMgr != null)
                {
                    this.components.petMgr.ForceRemovePets(true, true);
                }
                this.components.petMgr.Destroy();
            }

            components.mount = null;
            components.petMgr = null;
            components.equipModelMgr = null;
            components.aiMgr = null;
            components.master = null;
            cacheModelInfo = null;
            components = null;
        }


        AnimState = null;
        animevents = null;

        // The character model and this GameObject are destroyed only when the model had finished
        // spawning. Otherwise the object is left in place with its components cleared.
        if (isModelSpawnedOver)
        {
            if (characterGene != null)
            {
                characterGene.DestroyCha();
            }
            characterGene = null;

            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
            isModelSpawnedOver = false;
        }

    }


    /// <summary>
    /// 重生
    /// </summary>
    public void WhenReSpawn(PlayerRespawnInfo pr)
    {
        // Revives first so later code sees ObState Idel and no dead flag.
        BaseRelive();

        // Moves whichever object is currently acting, the mount while riding and otherwise this
        // entity. It casts from height 20 at the server position down to the terrain to find the
        // ground point.
        if (GetReadyBc() != null && GetReadyBc().CacheTrans != null)
        {
            GetReadyBc().CacheTrans.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(new Vector3((float)pr.x, 20f, (float)pr.y)));
        }

        if (components.health != null)
        {
            // Health comes from the respawn packet, and the UI is refreshed right away.
            components.health.currenthp = (int)pr.hp;
            components.health.UpdateUI();
        }

        if (ObType == ObjectType.MajorCharacter)
        {
            PlayerManager.characterInfo.hp = (int)pr.hp;
            // A shield value at or below -9999999 leaves the stored shield unchanged.
            if (pr.shield > -9999999)
                PlayerManager.characterInfo.shield = (uint)pr.shield;

            if (GUIManager.MainGUIPanel != null)
            {
                GUIManager.MainGUIPanel.UpdateRoleValue();
            }
            if(WorldManager.Instance != null)
            {
                WorldManager.Instance.ShowJoyStick(true);
            }

        }

        RefreshShiedShow();
    }

    /// <summary>
    /// Resets to Idel, which stamps idelTime, lets AnimState recover if present, and then clears
    /// the dead flag.
    /// </summary>
    public void BaseRelive()
    {
        ObState = ObjectState.Idel;

        if(AnimState != null)
        {
            AnimState.OnRelive();
        }

        SetDeathFlag(false);
    }

    /// <summary>
    /// Skill effects are cleared only when no attack animation is playing. AnimState must be
    /// non-null here.
    /// </summary>
    public void InterruptSkillEffect()
    {
        if (!AnimState.IsInAttacking())
        {
            GameManager.particle.ClearSkillEffect(this);
        }
    }

    /// <summary>
    /// World coordinates are multiplied by 100 and cast to uint, so (1.5, 2.25) is sent as 150 and
    /// 225. stoppos.y fills msg.y, so callers pass the ground plane as x/y. The timestamp comes
    /// from the connection's server clock.
    /// </summary>
    public void SendStopMsg(Vector3 stoppos)
    {
        NetSocket.Request.c2s_stop msg = new NetSocket.Request.c2s_stop();
        msg.x = (uint)(stoppos.x * 100f);
        msg.y = (uint)(stoppos.y * 100f);
        msg.face = 2;
        msg.tm = (uint)NetSocket.Connection.cur_server_ms_tm;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// Invalid or shield-hidden entities ignore hits. Only player types react further.
    /// </summary>
    public void HandleUnderAttack()
    {
        if(!IsValid() || IsShield())
        {
            return;
        }

        if(ObType == ObjectType.MajorCharacter 
            || ObType == ObjectType.RemoteCharacter )
        {
            // A hit always hides the mount of a riding player, even when the hit animation is
            // skipped below.
            if (readyState == eReadyState.Mount)
            {
                HideMount();
            }

            // Random.value above 0.2 returns, so about one hit in five can play the reaction. It
            // then still needs the entity to be not attacking, not running and not jumping.
            float rate = UnityEngine.Random.value;
            if (rate > 0.2f) return;
            if (AnimState == null) return;
            if (AnimState.IsInAttacking() || ObState == ObjectState.Run) return;
            if (ObState == ObjectState.Jump) return;
            if (AnimState != null && IsValid())
            {
                AnimState.PlayHittedSkill(Vector3.zero, Vector3.zero, 0, false);
            }
            if (ObType == ObjectType.MajorCharacter)
            {
                ShaderEffectManager.PlayerHitEffect(this, 0.5f);
            }
        }
    }

    /// <summary>
    /// The first child whose name contains "shadow" is cached on first use. Later calls toggle the
    /// cached child without searching again.
    /// </summary>
    public void On_Off_Shadow(bool flag)
    {
        if (CoreModel != null)
        {
            if(shadow != null)
            {
                shadow.gameObject.SetActive(flag);
                return;
            }
            for (int i = 0, length = CoreModel.transform.childCount; i < length; i++)
            {
                Transform temp = CoreModel.transform.GetChild(i);
                if (temp.name.Contains("shadow"))
                {
                    shadow = temp;
                    shadow.gameObject.SetActive(flag);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Resolves the skill id to its template, then follows its resourceId to the effect data.
    /// Monsters and bosses also get the shader hit flash, but only when both lookups succeed.
    /// </summary>
    public void PlayHitSkillEffect(int skillid)
    {
        SkillTemplate skillTemplate = SystemManager.database.GetSkill(skillid);

        if (skillTemplate != null)
        {
            Skill hitskillTemplate = SystemManager.database.GetSkillEff(skillTemplate.resourceId);
            if (hitskillTemplate != null)
            {
                SkillManager.PlayBCHittedEffect(this, hitskillTemplate);
                if (this.ObType == ObjectType.Monster || this.ObType == ObjectType.Boss)
                {
                    ShaderEfectManagerN.PlayMonsterHitEffect(this);
                }
            }
        }
    }

    /// <summary>
    /// A configured effect id of 0 means the model has no die effect.
    /// </summary>
    public void PlayDieEffect(int modelid)
    {
        int effectid = LoadConfigManager.clientGeneralConfig.GetModelDieffect(modelid);
        if (effectid == 0)
        {
            return;
        }

        Skill skillTemplate = SystemManager.database.GetSkillEff(effectid);

        if (skillTemplate != null)
        {
            SkillManager.PlayBCDieEffect(this, skillTemplate);
        }
    }

    public void AddStates(List<msg_state_par> states)
    {
        // States arriving after death are dropped.
        if (IsDead) return;

        if (components != null && components.attr != null 
            && components.attr.mBaseAttrib != null)
        {
            components.attr.mBaseAttrib.AddStates(states);
        }
    }

    /// <summary>
    /// Ids are collected first and removed in one RemoveStates call, so _selfStates is not changed
    /// while it is being iterated.
    /// </summary>
    public void RemoveAllState(bool keep_die)
    {
        if (components == null || components.attr == null || components.attr.mBaseAttrib == null) return;

        List<uint> pre_remove = new List<uint>();
        for (int i = 0; i < components.attr.mBaseAttrib._selfStates.Count; ++i)
        {
            msg_state_par state = components.attr.mBaseAttrib._selfStates[i];
            // Movement-lock states are never removed here.
            if (state.id == (uint) Locomotor.STATUS_CANNOT_MOVE 
                || state.id == (uint)Locomotor.STATUS_CANNOT_WOLKE)
            {
                continue;
            }
            // An id that is neither a state nor a blessing in config is kept, because nothing
            // tells whether it may be removed.
            Cross.Variant data = LoadConfigManager.svrSkillConfig.get_state_desc((int)state.id);
            if (data == null)//如果不是状态，那就可能是祝福
                data = LoadConfigManager.svrSkillConfig.get_bless_data((int)state.id);
            if (data == null)
                continue;

            if (keep_die && data.ContainsKey("die_keep") && (int)data["die_keep"] == 1)
                continue;

            pre_remove.Add(state.id);
        }

        RemoveStates(pre_remove);
    }

    public void StopAllStateEff(uint iid)
    {
        if (components != null && components.attr != null && components.attr.mBaseAttrib != null)
        {
            components.attr.mBaseAttrib.StopAllStateEff(iid);
        }
    }

    public void RecreateAllStateEff()
    {
        if (components != null && components.attr != null && components.attr.mBaseAttrib != null)
        {
            components.attr.mBaseAttrib.RecreateAllStateEff();
        }
    }

    public void RemoveStates(List<uint> ids)
    {
        // Only the local player asks mBaseAttrib to raise events while removing states.
        bool isBinEvent = false;

        if (this.ObType == ObjectType.MajorCharacter)
        {
            isBinEvent = true;
        }

        if (components != null && components.attr != null && components.attr.mBaseAttrib != null)
        {
            components.attr.mBaseAttrib.RemoveStates(ids, isBinEvent);
        }
    }

    /// <summary>
    /// 所有状态时间往前移动500ms，用于补偿
    /// </summary>
    public void UpdateStates()
    {
        if (components != null && components.attr != null && components.attr.mBaseAttrib != null)
        {
            // Shifts each state's start time forward by the elapsed time, capped at 500. With
            // start_tm 1000 and server time 1800, delta 800 is capped to 500 and start_tm becomes
            // 1500. States 500 or less old are left unchanged.
            for (int i = 0; i < components.attr.mBaseAttrib._selfStates.Count; i++)
            {
                long ct = NetSocket.Connection.cur_server_tm;
                long delta = ct - (long)components.attr.mBaseAttrib._selfStates[i].start_tm;
                if (delta > 500)
                {
                    if (delta > 500) delta = 500;
                    components.attr.mBaseAttrib._selfStates[i].start_tm += (int)delta;
                }
            }
        }
    }

    /// <summary>
    /// The three Mvaction helpers return neutral values (false, empty or 0) when components or
    /// attributes are gone, so callers can use them after removal.
    /// </summary>
    public bool IsMvaction()
    {
        if (components == null || components.attr == null || components.attr.mBaseAttrib == null)
        {
            return false;
        }
        return components.attr.mBaseAttrib.IsMvaction();
    }

    public string GetStateMvaction()
    {
        if (components == null || components.attr == null || components.attr.mBaseAttrib == null)
        {
            return string.Empty;
        }
        return components.attr.mBaseAttrib.GetStateMvaction();
    }

    public uint GetStateMvactionStateID()
    {
        if (components == null || components.attr == null || components.attr.mBaseAttrib == null)
        {
            return 0;
        }
        // A state id is returned only when a non-empty mvaction name exists.
        if (string.IsNullOrEmpty(GetStateMvaction()))
        {
            return 0;
        }
        return components.attr.mBaseAttrib.GetStateMvactionStateID();
    }

    /// <summary>
    /// 移动停止状态特效
    /// </summary>
    /// <param name="isMoving"></param>
    public void ControlStateParticle(bool isMoving)
    {
        // The particle for the movement-linked state is shown while moving and hidden when
        // stopped. Nothing happens for state id 0 or when no particle system is present.
        if (this.IsMvaction())
        {
            uint id = this.GetStateMvactionStateID();
            if (GameManager.particle != null && id != 0)
            {
                if (isMoving)
                {
                    SkillManager.ShowStateParticle((int)id, IID);
                }
                else
                {
                    SkillManager.HideStateParticle((int)id, IID);
                }
            }
        }
    }

    public void AddShowEquip(uint tpid, bool isFashion = false, int fashioPos = -1, uint avatar_id = 0)
    {
        // The slot comes from the item config before the initialised check. Nothing is shown until
        // IsCompInitialed_get is true.
        int pos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(tpid);
        if(!IsCompInitialed_get)
            return;

        BaseAttrInfo attr = components.attr.mBaseAttrib;
        if(pos == (int)PlayerManager.Propertys.pos_baobao)//宝宝
        {
            // An active baby-pet edu appearance takes priority, so equipping a baby pet item does
            // nothing while it is active.
            if (attr.edu_baobao != null && attr.edu_baobao.is_active)
                return;
            // The panda state is set only when this entity is the local player.
            if (IID == PlayerManager.characterInfo.iid)
                PlayerManager.characterInfo.SetPandaState(true);
            PlayerManager.Instance.ChangeBaoBao(IID, true, tpid);
        }
        else if (pos == (int)PlayerManager.Propertys.pos_cmp)//宠物
        {
            if (attr.edu_pet != null && attr.edu_pet.is_active)
                return;
            PlayerManager.Instance.ChangeFollowPet(IID, true, tpid);
        }
        else if (pos == (int)PlayerManager.Propertys.pos_mout)//坐骑
        {
            // Monsters and bosses never mount.
            if (ObType == ObjectType.Monster || ObType == ObjectType.Boss)
            {
                return;
            }
            if (attr.edu_monster != null && attr.edu_monster.is_active)
            {
                return;
            }
            // A non-zero avatar_id is used as the mount id directly. Otherwise the mount comes
            // from the ride config's "obj" for this tpid.
            if (avatar_id != 0)
            {
                GetOnMount((int)avatar_id);
            }
            else
            {
                Cross.Variant ride = LoadConfigManager.clientGeneralConfig.GetRideObj((int)tpid);
                if (ride != null && ride.ContainsKey("obj"))
                {
                    GetOnMount(ride["obj"]._int);
                }
            }
        }
        else
        {
            if (components == null || components.equipModelMgr == null)
                return;

            // fashioPos lets a fashion item target the weapon or cloth slot. An active edu weapon
            // or equip blocks only plain equipment: isFashion false and fashioPos -1.
            if (pos == (int)PlayerManager.Propertys.pos_weapon
                || fashioPos == (int)PlayerManager.Propertys.pos_weapon)//武器
            {
                if (attr.edu_weapon != null && attr.edu_weapon.is_active && !isFashion && fashioPos == -1)
                    return;
                components.equipModelMgr.AddWeapon(tpid, isFashion, fashioPos);
            }
            if (pos == (int)PlayerManager.Propertys.pos_cloth
                || fashioPos == (int)PlayerManager.Propertys.pos_cloth)//衣服
            {
                if (attr.edu_equip != null && attr.edu_equip.is_active && !isFashion && fashioPos == -1)
                    return;
                components.equipModelMgr.AddCloth(tpid, isFashion, fashioPos);
            }
        }
    }

    public void RemoveShowEquip(uint tpid, int fashioPos = -1, uint avatarId = 0)
    {
        // Resolves the slot, and returns without effect until both initialisation flags are set.
        int pos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(tpid);
        if(!IsCompInitialed_get)
            return;
        BaseAttrInfo attr = components.attr.mBaseAttrib;
        switch (pos)
        {
            case (int)PlayerManager.Propertys.pos_baobao:
                if (attr.edu_baobao != null && attr.edu_baobao.is_active)
                    return;
                if (IID == PlayerManager.characterInfo.iid)
                    PlayerManager.characterInfo.SetPandaState(false);
                PlayerManager.Instance.ChangeBaoBao(IID, false, tpid);
                // Also clears the baby pet id on PlayerManager.characterInfo, closes its speech
                // bubble and refreshes the bag panel model.
                PlayerManager.characterInfo.BaoBao_id = 0;
                //对话消除
                GUIManager.headsDisplay.ElfSpeak(this, false);
                GUIManager.BagPanel.AddModeToPanelBaobao();
                break;
            case (int)PlayerManager.Propertys.pos_cmp:
                if (attr.edu_pet != null && attr.edu_pet.is_active)
                    return;
                PlayerManager.Instance.ChangeFollowPet(IID, false, tpid);
                break;
            case (int)PlayerManager.Propertys.pos_mout:
                // While an edu mount is active, removing the mount item re-applies the edu rider
                // from the first "ava" entry instead of dismounting.
                if (attr.edu_monster != null && attr.edu_monster.is_active)
                {
                    Cross.Variant info = GetEduConfig(attr.edu_monster.id, attr.edu_monster.line);
                    if (info != null && info.ContainsKey("ava"))
                    {
                        PlayerManager.Instance.UpEduRider(IID, true, info["ava"][0]["id"]._uint);
                    }
                    return;
                }
                // The player dismounts only when the removed item has a ride config.
                Cross.Variant ride = LoadConfigManager.clientGeneralConfig.GetRideObj((int)tpid);
                if (ride != null && ride.ContainsKey("obj"))
                {
                    GetDownMount();
                }
                break;
            default :
                if (components == null || components.equipModelMgr == null)
                    return;
                components.equipModelMgr.RemoveWeaponAndCloth(tpid, fashioPos);
                // A fashion removal (fashioPos other than -1) also redraws all equipment.
                if (fashioPos != -1)
                {
                    components.equipModelMgr.RefreshEquips();
                }
                break;
        }
    }

    /// <summary>
    /// Delegates to GameManager, which recounts visible players. It is called after hide, show and
    /// respawn changes.
    /// </summary>
    public void RefreshShiedShow()
    {
        GameManager.Instance.RefreshPlayerNum(false);
    }

    /// <summary>
    /// Hides the model. A riding remote character also has the mount hidden and the idle timer
    /// dropped, and pets are hidden. Always returns true.
    /// </summary>
    public bool OnShiedStateEnter()
    {
        IsSheildHide = true;

        if (CoreModel != null)
        {
            if (CoreModel.activeInHierarchy)
                CoreModel.SetActive(false);
        }

        if (ObType == ObjectType.RemoteCharacter)
        {
            if(readyState == eReadyState.Mount)
            {
                HideMount();
                AnimState.RemoveIdleStateTimer();
            }
            ShowHidePets(false);
        }

        return true;
    }

    public void ShowHidePets(bool isshow)
    {
        if (components != null && components.petMgr != null)
        {
            components.petMgr.HideShowPets(isshow);
        }
    }

    public bool OnShieldStateExit()
    {
        // The flag must be cleared before ShowMount below, because ShowMount refuses while
        // shield-hidden.
        IsSheildHide = false;

        if (CoreModel != null)
        {
            if (!CoreModel.activeInHierarchy)
                CoreModel.SetActive(true);
        }

        if (ObType == ObjectType.RemoteCharacter)
        {
            // Only a mount hidden by HideMount is shown again.
            if (readyState == eReadyState.HideMount)
            {
                ShowMount();
            }

            ShowHidePets(true);
        }

        return true;
    }

    public void GetOnMount(int id)
    {
        // Ids of 0 or less are rejected with a warning.
        if (id <= 0)
        {
            Debug.LogWarning("  mount id in invalid!!!!  ");
            return;
        }
        // When already mounted, the current mount is dismounted only if the mount component says
        // the new id needs it. Otherwise the call ends and the existing mount stays.
        if (readyState == eReadyState.Mount || readyState == eReadyState.HideMount)
        {
            if (components.mount != null)
            {
                if (components.mount.NeedGetDownMount(id))
                {
                    GetDownMount();
                }
                else
                {
                    return;
                }
            }
            else
            {
                Debug.LogError("components.mount == null ");
            }
        }

        // While in Taitan with a cached mount state, mounting is refused.
        if (readyState == eReadyState.Taitan)
        {
            if (cacheReadyState == eReadyState.Mount || cacheReadyState == eReadyState.HideMount)
            {
                return;
            }
        }

        if (components.mount != null)
        {
            components.mount.GetOnMount(id);
        }
        On_Off_Shadow(false);
    }

    /// <summary>
    /// 下座骑，切换回本体 
    /// </summary>
    public void GetDownMount()
    {
        // In Taitan with a cached mount state, only the mount component and cacheReadyState are
        // reset. readyState stays Taitan.
        if(readyState == eReadyState.Taitan)
        {
            if(cacheReadyState == eReadyState.Mount || cacheReadyState == eReadyState.HideMount)
            {
                if (components.mount != null)
                {
                    components.mount.GetDownMount();
                }

                cacheReadyState = eReadyState.Normal;
                return;
            }
        }

        // Dismounting from any state other than Mount or HideMount does nothing.
        if (readyState != eReadyState.Mount && readyState != eReadyState.HideMount)
        {
            return;
        }

        if (components.mount.mountInst != null)
        {
            // A hidden mount is first moved to the rider. The rider is then snapped to the mount's
            // position and yaw, so both end at the same spot.
            if (readyState == eReadyState.HideMount)
            {
                components.mount.mountInst.SetEntityPosition(CacheTrans.position);
                components.mount.mountInst.SetRotation(CacheTrans.eulerAngles.y);
            }

            if (components.mount.mountInst.CacheTrans != null)
            {
                SetEntityPosition(components.mount.mountInst.CacheTrans.position);
                SetRotation(components.mount.mountInst.CacheTrans.localEulerAngles.y);
            }
        }

        if (components.mount != null)
        {
            components.mount.GetDownMount();
        }

        // After the state reset, the animation matching ObState plays, followed by the dismount
        // action, the name anchor reset and the shadow being shown again.
        readyState = eReadyState.Normal;

        if (ObState == ObjectState.Idel)
        {
            AnimState.PlayIdelAnim();
        }
        else if (ObState == ObjectState.Run)
        {
            AnimState.PlayMoveAnim();
        }
        AnimState.SetAction(BaseAnimation.DOWN_HORSE);

        UpDownNameTrans(false);
        On_Off_Shadow(true);
    }

    /// <summary>
    /// Works only while mounted with a valid mount instance, and returns false otherwise. The rider
    /// takes the mount's position and yaw, the mount is hidden and not destroyed, and readyState
    /// becomes HideMount so ShowMount can bring it back.
    /// </summary>
    public bool HideMount()
    {
        if (readyState != eReadyState.Mount)
        {
            return false;
        }
        if (this.components.mount.mountInst == null || !this.components.mount.mountInst.IsValid())
        {
            return false;
        }

        if (this.components.mount.mountInst != null)
        {
            SetEntityPosition(components.mount.mountInst.CacheTrans.position);
            SetRotation(components.mount.mountInst.CacheTrans.localEulerAngles.y);
        }

        if (this.components.mount != null)
        {
            this.components.mount.HideMount();
        }

        readyState = eReadyState.HideMount;

        if(ObState == ObjectState.Idel)
        {
            AnimState.PlayIdelAnim();
        }
        else if(ObState == ObjectState.Run)
        {
            AnimState.PlayMoveAnim();
        }
        AnimState.SetAction(BaseAnimation.DOWN_HORSE);

        this.UpDownNameTrans(false);
        this.On_Off_Shadow(true);
        return true;
    }

    public void ShowMount()
    {
        // Refused when the entity is invalid, shield-hidden, on a map that hides pets, or when no
        // hidden mount exists.
        if (!IsValid())
        {
            return;
        }

        if (IsSheildHide)   // 盾牌隐藏状态不能显示坐骑
        {
            return;
        }

        if(MapManager.Instance.IsCurMapHidePets())
        {
            return;
        }

        if (readyState != eReadyState.HideMount)
        {
            return;
        }

        if(AnimState != null)
        {
            AnimState.SetAction(BaseAnimation.DOWN_HORSE);
        }

        if (this.components.mount != null)
        {
            this.components.mount.ShowMount();
        }

        // Marks the entity as riding again and hides the rider's shadow.
        readyState = eReadyState.Mount;
        On_Off_Shadow(false);
    }

    public void CheckAndShowMount()
    {
        if (readyState == eReadyState.HideMount)
        {
            ShowMount();
        }
    }

    /// <summary>
    /// 排除误差对遮挡进行处理
    /// </summary>
    public void UpDownNameTrans(bool isUp)
    {
        // nameT is cached from CacheModelInfo on first use. up_name_state records the last
        // request: isUp acts only when the name is not already up, and any other call made while
        // it is up clears it.
        if (components != null && cacheModelInfo != null && cacheModelInfo.nameTrans != null)
        {
            Vector3 v = Vector3.zero;

            if (nameT == null)
            {
                nameT = cacheModelInfo.nameTrans;
            }

            if (nameT == null)
            {
                return;
            }

            v = nameT.localPosition;

            if (isUp && !up_name_state)
            {
                nameT.localPosition = new Vector3(v.x, v.y, v.z);

                up_name_state = true;
            }
            else if (up_name_state)
            {
                nameT.localPosition = new Vector3(v.x, v.y, v.z);

                up_name_state = false;
            }
        }
    }

    #region 精灵&宝宝
    /// <summary>
    /// True only when a non-zero elf model id, an elf controller and a valid controller are all
    /// present.
    /// </summary>
    public bool HasElf()
    {
        if (components == null || components.petMgr == null || components.petMgr.currentElfModelId == 0 || components.petMgr.elfcontroller == null)
            return false;
        if (this.components.petMgr.elfcontroller.IsValid())
            return true;
        return false;
    }
    public void SpawnElf(int modelId)
    {
        if (components != null && components.petMgr != null)
        {
            components.petMgr.SpawnElf(this, modelId);
        }
    }
    /// <summary>
    /// ForceRemovePets(true,false) removes only the elf here. RemoveBaobao passes (false,true), and
    /// RemoveFromScene passes (true,true).
    /// </summary>
    public void RemoveElf()
    {
        if (components != null && components.petMgr != null)
        {
            this.components.petMgr.ForceRemovePets(true, false);
        }
    }

    /// <summary>
    /// Same checks as HasElf, but for the baby pet model id and controller.
    /// </summary>
    public bool HasBaoBao()
    {
        if (components == null || components.petMgr == null || components.petMgr.currentBaobaoModelId == 0 || components.petMgr.baobaocontroller == null)
            return false;
        if (this.components.petMgr.baobaocontroller.IsValid())
            return true;
        return false;
    }
    public void SpawnBaobao(int modelId)
    {
        if (components != null && components.petMgr != null)
        {
            components.petMgr.SpawnBB(this, modelId);
        }
    }
    public void RemoveBaobao()
    {
        if (components != null && components.petMgr != null)
        {
            this.components.petMgr.ForceRemovePets(false, true);
        }
    }

    #endregion

    public void SetEntityPosition(Vector3 vec)
    {
        CacheTrans.position = vec;
    }

    /// <summary>
    /// Sets yaw only and zeroes pitch and roll.
    /// </summary>
    public void SetRotation(float y)
    {
        CacheTrans.eulerAngles = new Vector3(0f, y, 0f);
    }

    /// <summary>
    /// Returns the mount instance while riding and the mount is fully initialised. In every other
    /// case, including HideMount, it returns this entity.
    /// </summary>
    public BaseController GetReadyBc()
    {
        BaseController bc = null;
        if (readyState == eReadyState.Mount)
        {
            if (components != null && components.mount != null 
                && components.mount.mountInst != null && components.mount.mountInst.IsCompInitialed_get)
            {
                bc = components.mount.mountInst;
            }
            else
            {
                bc = this;
            }
        }
        else
        {
            bc = this;
        }
        return bc;
    }

    public void LookAtTargePos(Vector2 targetPos)
    {
        if(CacheTrans == null)
        {
            return;
        }

        BaseController bc = GetReadyBc();

        if (bc != null && bc.CacheTrans != null)
        {
            // targetPos.y is used as world z, and the object's own height is kept, so only yaw
            // changes.
            bc.CacheTrans.LookAt(new Vector3(targetPos.x, bc.CacheTrans.position.y, targetPos.y));
        }
    }

    /// <summary>
    /// Re-applies every active edu appearance (mount, equip, weapon, follow pet) from its config.
    /// Each uses the first "ava" entry or the "followid" key.
    /// </summary>
    public void UpdateEduShow()
    {
        if (!IsCompInitialed_get)
        {
            return;
        }
        BaseAttrInfo attr = components.attr.mBaseAttrib;
        if (attr.edu_monster != null && attr.edu_monster.is_active)
        {
            Cross.Variant info = GetEduConfig(attr.edu_monster.id, attr.edu_monster.line);
            if (info != null && info.ContainsKey("ava"))
            {
                PlayerManager.Instance.UpEduRider(IID, true, info["ava"][0]["id"]._uint);
            }
        }

        if (attr.edu_equip != null && attr.edu_equip.is_active)
        {
            Cross.Variant info = GetEduConfig(attr.edu_equip.id, attr.edu_equip.line);
            if (info != null && info.ContainsKey("ava"))
            {
                PlayerManager.Instance.AddFashionEquip(IID, info["ava"][0]["id"]._uint, true, info["ava"][0]["pos"]._int);
            }
        }

        if (attr.edu_weapon != null && attr.edu_weapon.is_active)
        {
            Cross.Variant info = GetEduConfig(attr.edu_weapon.id, attr.edu_weapon.line);
            if (info != null && info.ContainsKey("ava"))
            {
                PlayerManager.Instance.AddFashionEquip(IID, info["ava"][0]["id"]._uint, true, info["ava"][0]["pos"]._int);
            }
        }

        if (attr.edu_pet != null && attr.edu_pet.is_active)
        {
            Cross.Variant info = GetEduConfig(attr.edu_pet.id, attr.edu_pet.line);
            if (info != null && info.ContainsKey("followid"))
            {
                PlayerManager.Instance.ChangeFollowPet(IID, true, info["followid"]._uint);
            }
        }
    }

    /// <summary>
    /// When the config has a "cha" array, the first entry whose attchk passes for the local player,
    /// or the first with no attchk, replaces the base entry. For example, if entry 0 fails its
    /// check and entry 1 has no check, entry 1 is returned. If no entry qualifies, the base config
    /// is returned unchanged.
    /// </summary>
    private Cross.Variant GetEduConfig(uint id, uint line)
    {
        Cross.Variant info = LoadConfigManager.clientGeneralConfig.GetEduConfByIdAndLine(id, line);
        if (info == null)
        {
            return null;
        }

        if (info.ContainsKey("cha"))
        {
            for (int i = 0; i < info["cha"]._arr.Count; i++)
            {
                Cross.Variant cha = info["cha"]._arr[i];
                if (cha.ContainsKey("attchk"))
                {
                    if (PlayerManager.chks.attchk(PlayerManager.characterInfo, cha["attchk"]._arr[0]))
                    {
                        info = cha;
                        break;
                    }
                }
                else
                {
                    info = cha;
                    break;
                }
            }
        }

        return info;
    }
    #endregion


    

    protected int _pathLen = 0;
    /// <summary>
    /// Written by the ObState setter: the real time when the entity became idle, or 0 otherwise.
    /// </summary>
    public float idelTime = 0.0f;
    public float raycastPosTime = 0.0f;
    /// <summary>
    /// Read only by InitialCoreModel when it picks the monster collider layer, so it must be set
    /// before the model is initialised.
    /// </summary>
    public bool is_collect = false;

    /// <summary>
    /// Name anchor cached from CacheModelInfo by UpDownNameTrans.
    /// </summary>
    private Transform nameT;
    bool up_name_state = false;
}
