/*
 * Drives the main player character. Spawn builds the model over several frames, sets up layers,
 * attributes, AI, shadow and HUD, and registers the controller with PlayerManager. Each frame,
 * Update snaps the body to the terrain while moving, returns from attack to standing, and steps
 * the cross process and NPC spawning. It also turns joystick input into one-step moves. The static
 * Instance points to the controller that woke last.
 */
using System.Collections;
using System.Collections.Generic;
using Cross;
using UnityEngine;

//主角：模型生成、AI与技能组件、复活请求、飞行参数
public class PlayController : MovCharacterController
{
    private static PlayController _instance;

    public static PlayController Instance
    {
        get { return _instance; }
    }

    #region 飞行参数
    public float sprintMaxSpeed = 20f;
    public float sprintMinSpeed = 10f;
    public float sprintChangeSpeed = 2f;
    public float turnAroundMaxSpeed = 12f;
    public float turnAroundMinSpeed = 6f;
    public float turnAroundChangeSpeed = 2f;
    public float DrivelegMaxSpeed = 15f;
    public float DrivelegMinSpeed = 8f;
    public float DrivelegChangeSpeed = 2f;
    public float downDefaultDistance = 10f;
    public float downMinDistance = 5f;
    public float shotSpeed = 15f;
    public float g = -9.8f;
    public float downSprintSpeed = 10f;
    public float downSprintAccelerate = 5f;
    public bool isStartFly;
    public bool isEndFly;
    #endregion

    void Awake()
    {
        // Set in Awake so Instance is available before Spawn finishes.
        _instance = this;
        ObType = ObjectType.MajorCharacter;
        // The AI manager is made here; _Spawn makes another only if this one is null.
        components.aiMgr = new AImgr(this);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void Spawn(RoleInfo info)
    {
        StartCoroutine(_Spawn(info));
    }

    public IEnumerator _Spawn(RoleInfo info)
    {
        // Waits one frame first, so the caller's frame finishes before the model is built.
        yield return null;

        // An existing characterGene is reused; otherwise one is built from the role's job and sex,
        // and the coroutine waits until it reports isDone.
        if (characterGene == null)
        {
            characterGene = new CharacterGene(ObjectType.MajorCharacter);
            characterGene.CreateCharByJobAndSex((int)info.carr, (int)info.sex, false, true);
            while (!characterGene.isDone)
                yield return null;
        }

        modelId = characterGene.baseModelId;
        isModelSpawnedOver = true;

        Transform characterRoot = characterGene.characterRoot.transform;
        MainObject = gameObject;
        CoreModel = characterGene.normalRoot;
        //角色预设的模型带着 Animator 和蒙皮(美术资源缺失时是空白占位)
        if (CoreModel.GetComponent<Animator>() == null)
        {
            // Added only when the model has no Animator, so later code that reads these components
            // finds them.
            CoreModel.AddComponent<Animator>();
            CoreModel.AddComponent<SkinnedMeshRenderer>();
        }
        CacheTrans = MainObject.transform;
        MainObject.name = "SelfPlayer";

        characterRoot.parent = transform;
        characterRoot.localPosition = Vector3.zero;
        characterRoot.localEulerAngles = Vector3.zero;

        // Layer and tag are set on the root and on every child, so the whole model counts as the
        // player in layer masks and tag checks.
        MainObject.layer = LayerMask.NameToLayer("Player");
        NGUITools.SetChildLayer(MainObject.transform, LayerMask.NameToLayer("Player"));
        MainObject.tag = "Player";
        APP.SetChildTag(MainObject.transform, "Player");

        IID = info.iid;
        IsInitial = true;

        components.attr = new Nordarix.AttributeInfo(this);
        components.attr.SetPlayerAttribValue(info);
        characterGene.characterRoot.SetActive(true);
        ModelReadyInit();
        if (components.aiMgr == null)
        {
            components.aiMgr = new AImgr(this);
        }

        // shadow is set by this callback when it runs, not by this line.
        SkillManager.CreateShadow(CoreModel, 1f, (GameObject go) =>
        {
            shadow = go.transform;
        });

        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.PlayerController = this;
            // Registered under its IID, so lookups by IID find this controller.
            PlayerManager.Instance.Recipients[IID] = this;
            PlayerManager.Instance.AddHeadHudText(GUID);
            PlayerManager.Instance.InitialHudtext(this);
        }

        IsLeaveHide = false;

        if (GUIManager.headsDisplay)
        {
            mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo(CoreModel, (int)ObType, info.name, info.camp);
        }

        UpdateEduShow();
        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.AddWaitingEquip(this);
            PlayerManager.Instance.AddWaitingState(this);
        }
        // Standing is set last, after the model and components are ready; it has the same value as
        // Idel.
        ObState = ObjectState.Standing;
    }

    //复活：tp 1原地复活(使用道具) 0回城复活
    public void SendRespawnMessage(int tp, int useitm)
    {
        NetSocket.Request.c2s_respawn msg = new NetSocket.Request.c2s_respawn();
        msg.tp = (uint)tp;
        msg.useitm = (uint)useitm;
        NetworkManager.ClientHandle.Send(msg);
    }

    //摇杆推动时朝镜头看向的方向走: 每帧把目标点放在前方1米, 由 Locomotor 移动
    private void JoystickMove(Vector2 axis)
    {
        // On the first frame of a push, the AI is stopped and the locomotor switched to rocker
        // mode; later frames skip this.
        if (!isJoyStick)
        {
            isJoyStick = true;
            components.locomotor.isRocker = true;
            components.aiMgr.stop();
        }
        Vector3 dir = new Vector3(axis.x, 0f, axis.y).normalized;
        if (FreeLookCam.Instance != null)
        {
            // Rotates the input by camera yaw: with axis (0,1) and a yaw of 90, dir becomes
            // (1,0,0), so pushing up walks along world +x.
            dir = Quaternion.Euler(0f, FreeLookCam.Instance.transform.eulerAngles.y, 0f) * dir;
        }
        //前方是阻挡或地图外时不走
        Vector3 next = GetReadyBc().CacheTrans.position + dir;
        // The cell comes from truncating x and z, e.g. 3.7 gives 3; the step is skipped when that
        // cell is not walkable.
        if (!MapManager.Instance.IsWalkAble((int)next.x, (int)next.z))
        {
            return;
        }
        List<Vector3> path = new List<Vector3>();
        path.Add(next);
        components.locomotor.MoveTo(path, null);
    }

    void Update()
    {
        if (!IsCompInitialed_get)
        {
            return;
        }
        if (ObState == ObjectState.Run || ObState == ObjectState.Attack)
        {
            // Snaps the position onto the terrain at most once every 0.1 seconds while running or
            // attacking.
            if (Time.time > raycastPosTime)
            {
                BaseController bc = GetReadyBc();
                if (bc != null && bc.IsCompInitialed_get)
                {
                    bc.CacheTrans.position = TerrainWorldManager.RaycastPos(bc.CacheTrans.position);
                }
                raycastPosTime = Time.time + 0.1f;
            }
        }
        //技能动作结束后回到站立
        if (ObState == ObjectState.Attack && (AnimState == null || !AnimState.IsInAttacking()))
        {
            ObState = ObjectState.Standing;
        }

        cross_process();

        //走近时生成等待中的NPC
        if (NpcManager.Instance != null)
        {
            NpcManager.Instance.CheckSapwnNpc();
        }

        //摇杆移动主角, 松开时停下(Locomotor.Stop 告诉服务器停在哪里)
        Vector2 axis = Vector2.zero;
        // Input counts only while the joystick object is active in the hierarchy; otherwise axis
        // stays zero, which acts as a release.
        if (ETCJoystick.Instance != null && ETCJoystick.Instance.gameObject.activeInHierarchy)
        {
            axis = ETCJoystick.Instance.axisValue;
        }
        if (axis != Vector2.zero && IsValid())
        {
            JoystickMove(axis);
        }
        else if (isJoyStick)
        {
            // Only the first frame after release stops the locomotor, since isJoyStick is cleared
            // here.
            isJoyStick = false;
            components.locomotor.isRocker = false;
            components.locomotor.Stop();
        }

        if (components != null)
        {
            if (components.aiMgr != null)
            {
                components.aiMgr.process();
            }
            // UpdateStates runs only while the player has at least one self state.
            if (components.attr != null && components.attr.mBaseAttrib != null && components.attr.mBaseAttrib._selfStates.Count != 0)
            {
                UpdateStates();
            }
        }
    }
}
