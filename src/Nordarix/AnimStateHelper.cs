/*
 * Drives a character's Animator for its BaseController and copies animator states back into the
 * controller's ObState. Callers request animations by writing the integer Action parameter through
 * SetAction and the Speed parameter through SetMoveSpeed. Each Update, UpdateCurrState notices
 * when the animator has reached a new state and resets Action to -1; TriggerStateEvent then
 * compares the current state with the InStateFlags array so that each state change fires one enter
 * or exit. Coroutines move the character for dash, death and knockback shifts and bake afterimage
 * meshes, while FrameTimerHeap timers schedule idle variations and remounting. OnAnimatorMove
 * applies root motion itself, and SetController must run first because nearly every method reads
 * controller or animator.
 */
using System.Collections;
using UnityEngine;
using Welrovo.Util;
using System;

namespace Nordarix
{
    public class AnimStateHelper : MonoBehaviour
    {
        /// <summary>
        /// Animator parameter name that OnDead writes by string rather than through a precomputed
        /// hash.
        /// </summary>
        private static readonly string ActionCMD = "ActionCMD";
        /// <summary>
        /// Slot numbers into InStateFlags, one per tracked animator state. Idle has no initializer,
        /// so it is 0. The largest index, Push at 12, fits inside the 20-element flag array.
        /// </summary>
        private class StateNameIndex
        {
            public static readonly int Idle;
            public static readonly int Born = 1;
            public static readonly int Death = 2;
            public static readonly int UnderAttack = 3;
            public static readonly int RunForward = 4;
            public static readonly int Attack = 5;
            public static readonly int knockdown = 6;
            public static readonly int Idle1 = 10;
            public static readonly int Stun = 11;
            public static readonly int Push = 12;
        }

        /// <summary>
        /// Length in seconds of the afterimage window that StartCaptureAnim passes to
        /// CaptureAnimIE, which also divides it by the snapshot count to get the spacing.
        /// </summary>
        private float captureTotalTime;
        /// <summary>
        /// Running counter appended to each baked mesh name. It only increases, so every mesh name
        /// within this component's life is distinct.
        /// </summary>
        private int index;
        /// <summary>
        /// Source of the afterimage pose. SetController assigns it only for MajorCharacter and
        /// RemoteCharacter types, and only when the found renderer is enabled, so CaptureAnim
        /// depends on that having happened.
        /// </summary>
        private SkinnedMeshRenderer m_skinnedMeshRenderer;
        /// <summary>
        /// Knockback direction, speed and duration. PlayHittedSkill writes them and BackShift reads
        /// the direction and speed every frame. A second hit therefore also redirects a BackShift
        /// coroutine that is still running.
        /// </summary>
        private Vector3 backShiftDir;
        private float backShiftSpeed = 2f;
        private float BackShiftTime;

        public Animator animator;
        public BaseController controller;

        /// <summary>
        /// Last value written to the Action parameter by SetAction. ActChange sets it back to -1
        /// once the animator moves on. It is not updated when SetAction returns early because the
        /// animator is missing or disabled.
        /// </summary>
        public int currentActionId = -1;
        /// <summary>
        /// Fake-death flag, set only for the main character through EnterFakeDie. While it is true,
        /// PlayFunnyIdle1 does nothing.
        /// </summary>
        private bool IsDeadAction = false;

        /// <summary>
        /// Left-hand equipment bind points and the item currently attached to one of them.
        /// ChangeLeftHandEquip looks these up lazily and moves the item between the two points.
        /// </summary>
        public Transform addon_lefthand;
        public Transform addon_lefthand_back;
        public Transform addon_lefthand_child;

        public int LastAnimatorStateNameHash;

        /// <summary>
        /// One "currently inside" flag per StateNameIndex slot. TriggerStateEvent sets a flag on
        /// entry and clears it on exit, so each enter or exit handler fires once per state change
        /// instead of every frame.
        /// </summary>
        private bool[] InStateFlags = new bool[20];

        /// <summary>
        /// Length and width of the rectangle in front of the character that CheckCanAnimatorMove
        /// scans for other players. AnimMoveWidth is also the distance threshold used when a
        /// controller is passed in.
        /// </summary>
        public float AnimMoveHeigh = 4f;

        public float AnimMoveWidth = 2f;

        /// <summary>
        /// Gate for root motion in every ObState except Jump, Run and Idel. It is exposed through
        /// CanAnimatorMove.
        /// </summary>
        private bool _canAnimatorMove = true;

        /// <summary>
        /// When false, a jumping character skips the terrain-clamped jump branch of OnAnimatorMove.
        /// It then falls through to the general root-motion path.
        /// </summary>
        public bool CanUpdateJumpMove = true;
        public bool changeSkillButtonGray;
        /// <summary>
        /// Stops the shift, capture, knockback and delayed-action coroutines before clearing the
        /// references they read each frame. This keeps them from touching a controller that is
        /// being torn down.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            controller = null;
            animator = null;
            addon_lefthand = null;
            addon_lefthand_back = null;
            addon_lefthand_child = null;
        }

        /// <summary>
        /// 切换地图时调用，恢复待机动画
        /// </summary>
        public void OnChangeMapState()
        {
            // Coroutines are stopped first, so any dash or knockback in progress ends where it is
            // without snapping to its target and without running its callback. The character is
            // then put back to Idle0, and PlayIdelAnim restarts the idle timers.
            StopAllCoroutines();
            SetAction((int)eActionGraph.Idle0);
            PlayIdelAnim();
        }
        /// <summary>
        /// 有目标的瞬间位置偏移效果
        /// </summary>
        public void StartShiftAttack(Vector3 targetPos, float totaltime, Action ac = null)
        {
            // Turns the character toward the target and plays the BossShow skill effect before
            // starting the dash. If the object is inactive in the hierarchy, no coroutine starts
            // and the callback ac is never called.
            controller.MainObject.transform.LookAt(targetPos);
            SkillManager.PlaySkillEffect(controller, (int)eActionGraph.BossShow, null);
            if (gameObject.activeInHierarchy)
                StartCoroutine(ShiftToEnemy(targetPos, totaltime, ac));
        }

        /// <summary>
        /// The same dash as StartShiftAttack without the facing turn or the effect. It is guarded
        /// the same way, so ac is skipped when the object is inactive.
        /// </summary>
        public void StartShiftDie(Vector3 targetPos, float totaltime, Action ac = null)
        {
            if (gameObject.activeInHierarchy)
                StartCoroutine(ShiftToEnemy(targetPos, totaltime, ac));
        }
        /// <summary>
        /// 瞬间位置偏移效果
        /// </summary>
        private IEnumerator ShiftToEnemy(Vector3 targetPos, float totaltime, Action ac)
        {
            // Moves the transform of controller.GetReadyBc() at constant velocity. For example, a
            // target 10 units away with totaltime 0.5 gives shiftVector = 20 units per second.
            // Once the accumulated frame time exceeds totaltime, the transform is snapped exactly
            // onto targetPos and ac runs, which absorbs any overshoot caused by uneven frame
            // times.
            float passtime = 0f;
            float maxtime = Time.time + totaltime;
            Transform trans = controller.GetReadyBc().CacheTrans.transform;
            Vector3 shiftVector = (targetPos - trans.position) / totaltime;
            while (maxtime > Time.time)
            {
                passtime += Time.deltaTime;
                if (passtime > totaltime)
                {
                    trans.position = targetPos;
                    if (ac != null)
                        ac();
                    yield break;
                }
                trans.Translate(shiftVector * Time.deltaTime, Space.World);
                yield return null;
            }
        }

        /// <summary>
        /// Unlike the shift methods, this starts its coroutine without checking activeInHierarchy.
        /// The deadline is now plus captureTotalTime.
        /// </summary>
        public void StartCaptureAnim(int count)
        {
            StartCoroutine(CaptureAnimIE(count, Time.time + captureTotalTime));
        }

        /// <summary>
        /// Waits one frame, then bakes a snapshot and waits captureTotalTime / count seconds,
        /// repeating until the deadline passes. For example, a total of 1 second with count 5
        /// spaces the snapshots 0.2 s apart, which gives about five afterimages.
        /// </summary>
        private IEnumerator CaptureAnimIE(int count, float timer)
        {
            yield return null;
            while (timer > Time.time)
            {
                CaptureAnim();
                yield return new WaitForSeconds(captureTotalTime / count);
            }
        }

        /// <summary>
        /// Freezes the current skinned pose into a standalone mesh object that stays behind as a
        /// translucent afterimage. It is reparented to WorldManager so it does not follow the
        /// character. Its position and rotation are copied from the renderer, and DelayDestroy is
        /// given 0.3 as its delay.
        /// </summary>
        public void CaptureAnim()
        {
            Mesh m = new Mesh();
            m.name = string.Format("BakedFrame{0}", index++);
            m_skinnedMeshRenderer.BakeMesh(m);
            GameObject go = new GameObject("BakedFrame");
            go.transform.parent = controller.CoreModel.transform;

            var tmpRotation = go.transform.eulerAngles;
            tmpRotation.Set(-90, go.transform.eulerAngles.y, go.transform.eulerAngles.z);
            MeshFilter mf = go.AddComponent<MeshFilter>();
            mf.mesh = m;

            go.transform.parent = WorldManager.Instance.transform;
            go.transform.position = m_skinnedMeshRenderer.transform.position;
            go.transform.rotation = m_skinnedMeshRenderer.transform.rotation;

            MeshRenderer mr = go.AddComponent<MeshRenderer>();
            // The material is instantiated before its color changes. Without the copy, the cyan
            // half-transparent tint would also be applied to the character's own shared material.
            mr.material = GameObject.Instantiate(m_skinnedMeshRenderer.material) as Material;
            mr.material.SetColor("_Color", new Color(0f, 1f, 1f, 0.5f));
            var dds = go.AddComponent<DelayDestroy>();
            dds.enabled = false;
            dds.delayTime = 0.3f;
            dds.enabled = true;
        }

        /// <summary>
        /// Plays a hit reaction and, for knockback hits, slides the character to targetPos. A hit
        /// without movement is ignored while an attack animation is playing, so only knockback
        /// interrupts attacks. A controller still flagged Attack is dropped to Idel first.
        /// </summary>
        public void PlayHittedSkill(Vector3 srcPos, Vector3 targetPos, int hitType, bool hitmove)
        {
            if (controller == null)
                return;
            if (!hitmove && IsInAttacking())
                return;
            if (controller.ObState == ObjectState.Attack)
                controller.ObState = ObjectState.Idel;


            Vector3 newsrcPos = new Vector3(srcPos.x, controller.MainObject.transform.position.y, srcPos.z);
            // Only monsters vary the reaction by hitType. Every other object type always plays
            // BeAttacked0.
            if (controller.ObType != ObjectType.Monster)
            {
                SetAction((int)eActionGraph.BeAttacked0);
            }
            else
            {
                // Values 0, 1 and 2 map to BeAttacked0, BeAttacked1 and BeAttacked2. Any other
                // hitType sets no action, although the knockback below still applies.
                switch (hitType)
                {
                    case 0:
                        {
                            SetAction((int)eActionGraph.BeAttacked0);
                            break;
                        }
                    case 1:
                        {
                            SetAction((int)eActionGraph.BeAttacked1);
                            break;
                        }
                    case 2:
                        {
                            SetAction((int)eActionGraph.BeAttacked2);
                            break;
                        }
                }
            }
            if (hitmove)
            {
                // Knockback always travels at 20 units per second, so its duration scales with
                // distance. A target 4 units away gives BackShiftTime = 4 / 20 = 0.2 seconds.
                backShiftDir = (targetPos - controller.MainObject.transform.position).normalized;
                backShiftSpeed = 20f;
                BackShiftTime = (targetPos - controller.MainObject.transform.position).magnitude / backShiftSpeed;
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(BackShift(controller.MainObject.transform, targetPos, Time.time + BackShiftTime));
                }
            }
        }

        /// <summary>
        /// Translates the target along backShiftDir every frame until the deadline, then places it
        /// exactly on targetPos so frame timing cannot leave it short or past the goal.
        /// </summary>
        private IEnumerator BackShift(Transform target, Vector3 targetPos, float timer)
        {
            while (timer > Time.time)
            {
                target.Translate(backShiftDir * backShiftSpeed * Time.deltaTime, Space.World);
                yield return null;
            }
            target.transform.position = targetPos;
        }
        #region animset

        //设置动画是否在主相机消失时不被更新
        public void SetAnimatorCullMode(AnimatorCullingMode modeType)
        {
            // With AlwaysAnimate, set by SetController, the animator keeps evaluating when
            // off-screen, so the state queries in Update still see live states.
            animator.cullingMode = modeType;
        }

        /// <summary>
        /// Writes the Action integer parameter that the animator's transitions read. It silently
        /// does nothing when the animator is missing or disabled. After the animator enters a new
        /// state, ActChange writes -1 here, so each call acts as a one-shot request.
        /// </summary>
        public void SetAction(int id)
            {
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return;
            }
            currentActionId = id;
            animator.SetInteger(Const.ParamHash_Action, id);
        }
        //设置假死状态
        public void EnterFakeDie(bool enter)
        {
            // Only the main character tracks fake death. Calls on any other type leave
            // IsDeadAction unchanged.
            if (controller != null && controller.ObType == ObjectType.MajorCharacter)
            {
                if (enter)
                {
                    IsDeadAction = true;
                }
                else
                {
                    IsDeadAction = false;
                }
            }
        }

        public void BossShow()
        {
            SetAction((int)eActionGraph.BossShow);
        }

        /// <summary>
        /// Moves the left-hand item between the hand bind point and the back bind point. Both
        /// points are looked up from the controller's bind transforms if either is missing, and an
        /// error is logged if the model lacks them.
        /// </summary>
        public void ChangeLeftHandEquip(bool toBack)
        {
            if(addon_lefthand_back == null || addon_lefthand == null) {
                addon_lefthand_back = controller.cacheModelInfo.equipBindTransform.GetBindParent("addon_lefthand_back");
                addon_lefthand      = controller.cacheModelInfo.equipBindTransform.GetBindParent("addon_lefthand");
            }

            if (addon_lefthand_back == null || addon_lefthand == null)
            {
                Debug.LogError("model not right");
                return;
            }
            // If both slots hold a child, the back slot's child wins because it is checked second.
            // If neither slot holds one, the child found on an earlier call is reused.
            if (addon_lefthand.childCount != 0)
            {
                addon_lefthand_child = addon_lefthand.GetChild(0);
            }
            if (addon_lefthand_back.childCount != 0)
            {
                addon_lefthand_child = addon_lefthand_back.GetChild(0);
            }
            if (addon_lefthand_child == null)
                return;
            if (!toBack)
            {
                TransferPosition(addon_lefthand_child, addon_lefthand, 0f);
            }
            else
            {
                TransferPosition(addon_lefthand_child, addon_lefthand_back, 0f);
            }
        }
        /// <summary>
        /// Assigning parent keeps the world position. The local position and rotation are therefore
        /// reset afterwards so the item sits exactly on the bind point, raised by positiony.
        /// </summary>
        private void TransferPosition(Transform start, Transform end, float positiony = 0)
        {
            if (start == null || end == null)
            {
                return;
            }
            start.parent = end;
            start.localPosition = new Vector3(0, positiony, 0);
            start.localEulerAngles = Vector3.zero;
        }
        /// <summary>
        /// Writes the Status parameter. Unlike SetAction, it has no animator null or enabled check.
        /// </summary>
        public void SetStatus(int id)
        {
            animator.SetInteger(Const.ParamHash_Status, id);
        }

         /// <summary>
         /// Same guard as SetAction, but the parameter is named at call time and hashed on every
         /// call. currentActionId is not updated.
         /// </summary>
         public void SetActionWidthName(string name, int id)
        {
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return;
            }
            
            animator.SetInteger(Animator.StringToHash(name), id);
        }

        public bool IsStatus(int id)
        {
            return animator.GetInteger(Const.ParamHash_Status) == id;
        }

        private void OnEnable()
        {
            if (controller == null)
                return;
        }
        #endregion

        /// <summary>
        /// Stores the controller and animator. When anim is null, it returns before cull mode and
        /// speed are applied. For player types it takes the first SkinnedMeshRenderer under
        /// CoreModel for afterimages; if that renderer is disabled, any earlier reference stays in
        /// place.
        /// </summary>
        public void SetController(BaseController bc, Animator anim)
        {
            controller = bc;
            animator = anim;
            if (animator == null)
                return;
            if (controller.ObType == ObjectType.MajorCharacter || controller.ObType == ObjectType.RemoteCharacter)
            {
                var smrs = controller.CoreModel.transform.GetComponentInChildren<SkinnedMeshRenderer>();
                if (smrs.enabled)
                    m_skinnedMeshRenderer = smrs;
            }
            SetAnimatorCullMode(AnimatorCullingMode.AlwaysAnimate);
            SetAnimSpeed(1.0f);
        }

        /// <summary>
        /// Besides the body animator, it drives the wing animator of player types with the same
        /// Speed value, so wings follow walking and standing.
        /// </summary>
        public void SetMoveSpeed(float speed)
        {
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return;
            }
            animator.SetFloat(Const.ParamHash_Speed, speed);
            if(controller != null) {
                if (controller.ObType == ObjectType.MajorCharacter || controller.ObType == ObjectType.RemoteCharacter) {
                    if(controller.IsValid() && controller.components.equipModelMgr.wingAnimator != null) {
                        controller.components.equipModelMgr.wingAnimator.SetFloat(Const.ParamHash_Speed, speed);
                    }
                }
            }
            
        }
        /// <summary>
        /// FrameTimerHeap handles for the pending funny-idle and remount timers. Zero means no
        /// timer is scheduled.
        /// </summary>
        uint funnyIdleTimer = 0;
        uint riderMountTimer = 0;
        private bool InstateMove;
        /// <summary>
        /// Cancels both pending idle timers and zeroes their handles, so that later code sees no
        /// timer scheduled.
        /// </summary>
        public void RemoveIdleStateTimer()
        {
            if (funnyIdleTimer != 0)
            {
                FrameTimerHeap.DelTimer(funnyIdleTimer);
                funnyIdleTimer = 0;
            }
            if(riderMountTimer != 0)
            {
                FrameTimerHeap.DelTimer(riderMountTimer);
                riderMountTimer = 0;
            }
        }
        /// <summary>
        /// Stops movement animation according to readyState. The main character's direction
        /// particle is hidden and the state particle is turned off.
        /// </summary>
        public void PlayIdelAnim()
        {
            if (controller == null)
                return;
            if (controller.ObType == ObjectType.MajorCharacter)
            {
                DirParticleShow.Instance.Hide();
            }
            if (controller.IsMvaction())
                controller.ControlStateParticle(false);
            switch (controller.readyState)
            {
                case eReadyState.HideMount:
                case eReadyState.Normal:
                case eReadyState.Taitan:
                    {
                        SetMoveSpeed(0.0f);
                        // Only player types get the idle-variation timer. Its delay is a random
                        // 6000 to 7999, because the integer Random.Range excludes its upper bound.
                        // The units are the same as PlayFunnyIdle1's clip length in seconds times
                        // 1000.
                        if (controller.ObType == ObjectType.MajorCharacter || controller.ObType == ObjectType.RemoteCharacter)
                        {
                            // The old timer is always deleted before a new one is added, so
                            // repeated idle calls never stack timers. The following zero check is
                            // then always true.
                            if (funnyIdleTimer != 0)
                            {
                                FrameTimerHeap.DelTimer(funnyIdleTimer);
                                funnyIdleTimer = 0;
                            }
                            if (funnyIdleTimer == 0)
                                funnyIdleTimer = FrameTimerHeap.AddTimer((uint)UnityEngine.Random.Range(6000, 8000), 0, () => { PlayFunnyIdle1(); });

                            if(controller.readyState == eReadyState.HideMount)
                            {
                                if (riderMountTimer != 0)
                                {
                                    FrameTimerHeap.DelTimer(riderMountTimer);
                                    riderMountTimer = 0;
                                }
                                // While the mount is hidden, the rider's mount is shown again
                                // after 20000 timer units, but only if the character is still in
                                // HideMount when the timer fires. The handle is zeroed inside the
                                // callback because the timer is spent by then.
                                riderMountTimer = FrameTimerHeap.AddTimer(20000, 0, () =>
                                {
                                    riderMountTimer = 0;
                                    if (controller != null && controller.readyState == eReadyState.HideMount)
                                    {
                                        controller.ShowMount();
                                    }
                                });
                            }
                        }
                        break;
                    }
                case eReadyState.HugNpc:
                    {
                        SetMoveSpeed(0.0f);
                        break;
                    }
                case eReadyState.Mount:
                    {
                        // When riding, the ridden controller's animator also gets speed 0 so the
                        // mount stops with the rider.
                        var rideBc = controller.GetReadyBc();
                        if (rideBc != null)
                        {
                            rideBc.AnimState.SetMoveSpeed(0f);
                        }
                        SetMoveSpeed(0f);
                        break;
                    }
                case eReadyState.Fast:
                    {
                        break;
                    }
                case eReadyState.Fly:
                    {
                        break;
                    }
                case eReadyState.Swimming:
                    {
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirror of PlayIdelAnim for starting movement: it shows the direction particle for the
        /// main character, enables the state particle and sets speed to 1 for each ready state.
        /// </summary>
        public void PlayMoveAnim()
        {
            if (controller == null)
                return;
            if (controller.ObType == ObjectType.MajorCharacter)
            {
                DirParticleShow.Instance.Show(Vector3.zero);
            }
            if (controller.IsMvaction())
                controller.ControlStateParticle(true);
            switch (controller.readyState)
            {
                case eReadyState.HideMount:
                case eReadyState.Normal:
                case eReadyState.Taitan:
                    {
                        // When the controller has a state move action, its id picks the move clip:
                        // "a11" gives Move0 and "a13" gives Run. Any other id is only logged and
                        // sets no action.
                        if (controller.IsMvaction())
                        {
                            var id = controller.GetStateMvaction();
                            switch (id)
                            {
                                case "a11":
                                    SetAction((int)eActionGraph.Move0);
                                    InstateMove = true;
                                    break;
                                case "a13":
                                    SetAction((int)eActionGraph.Run);
                                    InstateMove = true;
                                    break;
                                default:
                                    Debug.LogError("state move action =" + id);
                                    break;
                            }
                        }
                        else
                        {
                            // Without a state move action, the action is set to Idle0, and the
                            // Speed of 1 written next carries the movement.
                            SetAction((int)eActionGraph.Idle0);
                        }
                        SetMoveSpeed(1f); 
                        break;
                    }
                case eReadyState.HugNpc:
                    {
                        SetAction((int)eActionGraph.HugNpc);
                        SetMoveSpeed(1f);
                        break;
                    }
                case eReadyState.Mount:
                    {
                        var rideBc = controller.GetReadyBc();
                        if (rideBc != null)
                        {
                            rideBc.AnimState.SetMoveSpeed(1f);
                        }
                        SetMoveSpeed(1f);
                        break;
                    }
                case eReadyState.Fast:
                    {
                        break;
                    }
                case eReadyState.Fly:
                    {
                        break;
                    }
                case eReadyState.Swimming:
                    {
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the Interrupt bool on the animator. There is no null check, so this must run only
        /// after an animator is assigned.
        /// </summary>
        public void InterruptAttackAnimation()
        {
            animator.SetBool(Const.ParamHash_Interrupt, true);
        }
        /// <summary>
        /// The back-fall get-up is compared by full path hash and the knock-out get-up by short
        /// name hash. Each constant must therefore be of the matching hash kind.
        /// </summary>
        public bool IsGetUping()
        {
            var stateinfo = animator.GetCurrentAnimatorStateInfo(0);
            if ((stateinfo.fullPathHash == Const.NameHash_BeatBackGetUp || stateinfo.nameHash == Const.NameHash_KnockOutGetUp))
                return true;
            return false;
        }
        /// <summary>
        /// Counts as attacking either when the current state carries an attack tag, or when the
        /// animator is still leaving Ready toward an attack-tagged state. An attack requested this
        /// frame therefore counts before its transition finishes.
        /// </summary>
        public bool IsInAttacking() {
            if (animator == null || !animator.isActiveAndEnabled) {
                return false;
            }

            var state = animator.GetCurrentAnimatorStateInfo(0);
            if (IsAnimStateInfoIsAttack(state.tagHash)) {
                return true;
            }
            if (animator.IsInTransition(0) && state.fullPathHash == Const.NameHash_Ready) {
                var next = animator.GetNextAnimatorStateInfo(0);
                if (IsAnimStateInfoIsAttack(next.tagHash)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same two checks as IsInAttacking, but only the shift-attack tag qualifies.
        /// </summary>
        public bool isInShiftAttacking()
        {
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return false;
            }

            var state = animator.GetCurrentAnimatorStateInfo(0);
            if (IsAnimStateInfoShiftAttack(state.tagHash))
            {
                return true;
            }
            if (animator.IsInTransition(0) && state.fullPathHash == Const.NameHash_Ready)
            {
                var next = animator.GetNextAnimatorStateInfo(0);
                if (IsAnimStateInfoShiftAttack(next.tagHash))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any of the three attack tags counts, so normal and shift attacks are attacks for every
        /// check that uses this method.
        /// </summary>
        public bool IsAnimStateInfoIsAttack(int stateInfo)
        {
            return stateInfo == Const.TagHash_attack || stateInfo == Const.TagHash_NormalAttack || stateInfo == Const.TagHash_ShiftAttack;
        }

        public bool IsAnimStateInfoNormalAttack(int stateInfo)
        {
            return stateInfo == Const.TagHash_NormalAttack;
        }

        public bool IsAnimStateInfoShiftAttack(int stateInfo)
        {
            return stateInfo == Const.TagHash_ShiftAttack;
        }
        /// <summary>
        /// The UnderAttack and knockdown flags are checked first, so a knocked-down character still
        /// counts as under attack through every state until Ready clears the flag. After that it
        /// checks the current hit-reaction states, then a transition from Ready into one of them.
        /// </summary>
        public bool IsInUnderAttack() {
            if (animator == null || animator.runtimeAnimatorController == null) {
                return false;
            }

            if (animator == null || !animator.isActiveAndEnabled) {
                return false;
            }
            if (InStateFlags[StateNameIndex.UnderAttack] || InStateFlags[StateNameIndex.knockdown])
                return true;
            var state = animator.GetCurrentAnimatorStateInfo(0);
            var nextState = animator.GetNextAnimatorStateInfo(0);
            if (state.fullPathHash == Const.NameHash_UnderAttack || state.fullPathHash == Const.NameHash_KnockOut || state.fullPathHash == Const.NameHash_knockdown || state.fullPathHash == Const.NameHash_push || state.fullPathHash == Const.NameHash_GetUp || state.fullPathHash == Const.NameHash_stun) {
                return true;
            }
            if (animator.IsInTransition(0) && state.fullPathHash == Const.NameHash_Ready) {
                if (nextState.fullPathHash == Const.NameHash_UnderAttack || nextState.fullPathHash == Const.NameHash_KnockOut || nextState.fullPathHash == Const.NameHash_knockdown || nextState.fullPathHash == Const.NameHash_push || nextState.fullPathHash == Const.NameHash_GetUp || nextState.fullPathHash == Const.NameHash_stun) {
                    return true;
                }
            }
            return false;
        }

        public void SetAnimSpeed(float speed)
        {
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return;
            }
            animator.speed = speed;
        }

        /// <summary>
        /// Returns true when no attack is playing or when less than 0.05 s of it remains. For
        /// example, length 1.2 with normalizedTime 0.98 leaves 1.2 × 0.02 = 0.024 s, which counts
        /// as finished. A looping attack past its first cycle has normalizedTime above 1, so its
        /// remainder is negative and also counts as finished.
        /// </summary>
        public bool IsAnimCoolDown()
        {
            var state = animator.GetCurrentAnimatorStateInfo(0);
            if (!IsAnimStateInfoIsAttack(state.tagHash))
            {
                // 不在攻击状态
                return true;
            }
            else
            {
                var remainTime = state.length * (1 - state.normalizedTime);
                if (remainTime < 0.05f)
                {
                    // 攻击动作已经结束
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Only the main character reports ready. Every other object type gets false.
        /// </summary>
        public bool ReadyToRun()
        {
            if (controller.ObType == ObjectType.MajorCharacter)
            {
                return true;
            }
            else
            {
                return false;

            }

        }
        /// <summary>
        /// Records the newly reached state in preStateHashId and then clears Action to -1. The
        /// clear is skipped on entering KnockOut or GetUp and while the controller is dead, which
        /// leaves the last requested action in place. preNameHash is not read.
        /// </summary>
        private void ActChange(int preNameHash, int nextNameHash)
        {
            preStateHashId = nextNameHash;
            if (nextNameHash == Const.NameHash_KnockOut || nextNameHash == Const.NameHash_GetUp )
            {
                return;
            }
            if (controller.ObState == ObjectState.Death)
            {
                return;
            }
            SetAction(-1);
        }
        /// <summary>
        /// Hash of the last state UpdateCurrState reacted to. It is compared each frame to decide
        /// whether the animator has moved on.
        /// </summary>
        private int preStateHashId;
        /// <summary>
        /// Runs each Update before TriggerStateEvent. First, during any of the listed Any State
        /// transitions for hit, ground hit, fly, get-up, push or light-body jumps, it reacts to the
        /// destination state. During other transitions it reacts once the destination differs from
        /// the stored hash, and at rest once the current state differs.
        /// </summary>
        public void UpdateCurrState()
        {
            if (animator == null || animator.runtimeAnimatorController == null)
            {
                return;
            }
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return;
            }
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo nextState = animator.GetNextAnimatorStateInfo(0);
            var trans = animator.GetAnimatorTransitionInfo(0);
            if (trans.nameHash == Const.NameHash_AnyState_hit || trans.nameHash == Const.NameHash_AnyState_hitground || trans.nameHash == Const.NameHash_AnyState_Fly || trans.nameHash == Const.NameHash_AnyState_Up || trans.nameHash == Const.NameHash_AnyState_push || trans.nameHash == Const.NameHash_AnyState_QingGong1 || trans.nameHash == Const.NameHash_AnyState_QingGong11)
            {
                if (preStateHashId != trans.nameHash)
                {
                    ActChange(preStateHashId, nextState.fullPathHash);
                }
            }
            if (animator.IsInTransition(0))
            {
                if (preStateHashId != nextState.fullPathHash)
                {
                    ActChange(preStateHashId, nextState.fullPathHash);
                }
            }
            else
            {
                if (preStateHashId != state.fullPathHash)
                {
                    // Hit-reaction and fly states are handed to ActChange before the attack check
                    // below, so they always reset the action.
                    if (state.tagHash == Const.TagHash_UnderAttack || state.tagHash == Const.TagHash_Fly)
                    {
                        ActChange(preStateHashId, state.fullPathHash);
                    }
                    preStateHashId = state.fullPathHash;
                    // A main character still flagged Attack that lands in a non-attack state keeps
                    // its Action value. Any other case resets it through ActChange.
                    if (controller.ObType == ObjectType.MajorCharacter && controller.ObState == ObjectState.Attack && !IsAnimStateInfoIsAttack(state.tagHash))
                    {

                        return;
                    }
                    ActChange(preStateHashId, state.fullPathHash);
                }

            }

        }

        /// <summary>
        /// Fires enter and exit handlers on state edges using InStateFlags. During a transition, a
        /// state's exit fires as soon as the animator starts leaving it for a different state. At
        /// rest, each tracked state is checked on its own, entering when current and exiting when
        /// not. Knockdown is special: it exits only when GetUp transitions to Ready, or at rest in
        /// Ready.
        /// </summary>
        private void TriggerStateEvent()
        {
            if (animator == null || animator.runtimeAnimatorController == null)
            {
                return;
            }
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo nextState = animator.GetNextAnimatorStateInfo(0);
            if (animator.IsInTransition(0))
            {
                if (state.fullPathHash == Const.NameHash_Idle)
                {
                    if (nextState.fullPathHash != Const.NameHash_Idle && InStateFlags[StateNameIndex.Idle])
                    {
                        InStateFlags[StateNameIndex.Idle] = false;
                        ExitAnimatorState(eAnimatorState.Idle);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_Idle1)
                {
                    if (nextState.fullPathHash != Const.NameHash_Idle1 && InStateFlags[StateNameIndex.Idle1])
                    {
                        InStateFlags[StateNameIndex.Idle1] = false;
                        ExitAnimatorState(eAnimatorState.Idle1);
                    }

                }
                else if (state.fullPathHash == Const.NameHash_RunForward)
                {
                    if (nextState.fullPathHash != Const.NameHash_RunForward && InStateFlags[StateNameIndex.RunForward])
                    {
                        InStateFlags[StateNameIndex.RunForward] = false;
                        ExitAnimatorState(eAnimatorState.RunForward);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_UnderAttack)
                {
                    if (nextState.fullPathHash != Const.NameHash_UnderAttack && InStateFlags[StateNameIndex.UnderAttack])
                    {
                        InStateFlags[StateNameIndex.UnderAttack] = false;
                        ExitAnimatorState(eAnimatorState.UnderAttack);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_Death)
                {
                    if (nextState.fullPathHash != Const.NameHash_Death && InStateFlags[StateNameIndex.Death])
                    {
                        InStateFlags[StateNameIndex.Death] = false;
                        ExitAnimatorState(eAnimatorState.Death);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_Born)
                {
                    if (nextState.fullPathHash != Const.NameHash_Born && InStateFlags[StateNameIndex.Born])
                    {
                        InStateFlags[StateNameIndex.Born] = false;
                        ExitAnimatorState(eAnimatorState.Born);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_GetUp)
                {
                    if (nextState.fullPathHash == Const.NameHash_Ready && InStateFlags[StateNameIndex.knockdown])
                    {
                        InStateFlags[StateNameIndex.knockdown] = false;
                        ExitAnimatorState(eAnimatorState.KnockDown);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_stun)
                {
                    if (nextState.fullPathHash != Const.NameHash_stun && InStateFlags[StateNameIndex.Stun])
                    {
                        InStateFlags[StateNameIndex.Stun] = false;
                        ExitAnimatorState(eAnimatorState.Stun);
                    }
                }
                else if (state.fullPathHash == Const.NameHash_push)
                {
                    if (nextState.fullPathHash != Const.NameHash_push && InStateFlags[StateNameIndex.Push])
                    {
                        InStateFlags[StateNameIndex.Push] = false;
                        ExitAnimatorState(eAnimatorState.Push);
                    }
                }
                else if (IsAnimStateInfoIsAttack(state.tagHash))
                {
                    // Leaving an attack for a non-attack state ends the attack. Chaining from one
                    // attack-tagged state into another keeps the flag set and only updates the
                    // cached attack hash.
                    if (!IsAnimStateInfoIsAttack(nextState.tagHash))
                    {
                        if (InStateFlags[StateNameIndex.Attack])
                        {
                            InStateFlags[StateNameIndex.Attack] = false;
                            ExitAnimatorState(eAnimatorState.Attack);
                        }
                    }
                    else
                    {
                        CheckAttackAnimator(nextState.fullPathHash);
                    }
                }
            }
            else
            {
                if (state.fullPathHash == Const.NameHash_Idle)
                {
                    if (!InStateFlags[StateNameIndex.Idle])
                    {
                        EnterAnimatorState(eAnimatorState.Idle);
                        InStateFlags[StateNameIndex.Idle] = true;
                    }

                }
                else
                {
                    if (InStateFlags[StateNameIndex.Idle])
                    {
                        InStateFlags[StateNameIndex.Idle] = false;
                        ExitAnimatorState(eAnimatorState.Idle);
                    }

                }
                if (state.fullPathHash == Const.NameHash_Idle1)
                {
                    if (!InStateFlags[StateNameIndex.Idle1])
                    {
                        EnterAnimatorState(eAnimatorState.Idle1);
                        InStateFlags[StateNameIndex.Idle1] = true;
                    }

                }
                else
                {
                    if (InStateFlags[StateNameIndex.Idle1])
                    {
                        InStateFlags[StateNameIndex.Idle1] = false;
                        ExitAnimatorState(eAnimatorState.Idle1);
                    }
                }
                if (state.fullPathHash == Const.NameHash_RunForward)
                {
                    if (!InStateFlags[StateNameIndex.RunForward])
                    {
                        EnterAnimatorState(eAnimatorState.RunForward);
                    }
                    InStateFlags[StateNameIndex.RunForward] = true;
                }
                else
                {
                    if (InStateFlags[StateNameIndex.RunForward])
                    {
                        InStateFlags[StateNameIndex.RunForward] = false;
                        ExitAnimatorState(eAnimatorState.RunForward);
                    }
                }
                // The cached attack hash is refreshed every frame an attack plays, and once more
                // on the frame the attack ends.
                if (IsAnimStateInfoIsAttack(state.tagHash))
                {
                    if (!InStateFlags[StateNameIndex.Attack])
                    {
                        EnterAnimatorState(eAnimatorState.Attack);
                    }
                    CheckAttackAnimator(state.fullPathHash);
                    InStateFlags[StateNameIndex.Attack] = true;
                }
                else
                {
                    if (InStateFlags[StateNameIndex.Attack])
                    {
                        InStateFlags[StateNameIndex.Attack] = false;
                        CheckAttackAnimator(state.fullPathHash);
                        ExitAnimatorState(eAnimatorState.Attack);
                    }
                }
                if (state.fullPathHash == Const.NameHash_Death)
                {
                    if (!InStateFlags[StateNameIndex.Death])
                    {
                        EnterAnimatorState(eAnimatorState.Death);
                        InStateFlags[StateNameIndex.Death] = true;
                    }

                }
                else
                {
                    if (InStateFlags[StateNameIndex.Death])
                    {
                        InStateFlags[StateNameIndex.Death] = false;
                        ExitAnimatorState(eAnimatorState.Death);
                    }

                }
                if (state.fullPathHash == Const.NameHash_Born)
                {
                    if (!InStateFlags[StateNameIndex.Born])
                    {
                        EnterAnimatorState(eAnimatorState.Born);
                    }
                    InStateFlags[StateNameIndex.Born] = true;
                }
                else
                {
                    if (InStateFlags[StateNameIndex.Born])
                    {
                        InStateFlags[StateNameIndex.Born] = false;
                        ExitAnimatorState(eAnimatorState.Born);
                    }
                }
                if (state.fullPathHash == Const.NameHash_UnderAttack)
                {
                    if (!InStateFlags[StateNameIndex.UnderAttack])
                    {
                        EnterAnimatorState(eAnimatorState.UnderAttack);
                    }
                    InStateFlags[StateNameIndex.UnderAttack] = true;
                }
                else
                {
                    if (InStateFlags[StateNameIndex.UnderAttack])
                    {
                        InStateFlags[StateNameIndex.UnderAttack] = false;
                        ExitAnimatorState(eAnimatorState.UnderAttack);
                    }
                }
                if (state.fullPathHash == Const.NameHash_knockdown)
                {
                    if (!InStateFlags[StateNameIndex.knockdown])
                    {
                        EnterAnimatorState(eAnimatorState.KnockDown);
                    }
                    InStateFlags[StateNameIndex.knockdown] = true;
                }
                else
                {
                    // Leaving the knockdown state itself does not end knockdown. The flag stays
                    // set through the get-up until the animator rests in Ready, which
                    // IsInUnderAttack relies on.
                    if (InStateFlags[StateNameIndex.knockdown] && state.fullPathHash == Const.NameHash_Ready)
                    {
                        InStateFlags[StateNameIndex.knockdown] = false;
                        ExitAnimatorState(eAnimatorState.KnockDown);
                    }
                }
                if (state.fullPathHash == Const.NameHash_stun)
                {
                    if (!InStateFlags[StateNameIndex.Stun])
                    {
                        EnterAnimatorState(eAnimatorState.Stun);
                    }
                    InStateFlags[StateNameIndex.Stun] = true;
                }
                else
                {
                    if (InStateFlags[StateNameIndex.Stun])
                    {
                        InStateFlags[StateNameIndex.Stun] = false;
                        ExitAnimatorState(eAnimatorState.Stun);
                    }
                }
                if (state.fullPathHash == Const.NameHash_push)
                {
                    if (!InStateFlags[StateNameIndex.Push])
                    {
                        EnterAnimatorState(eAnimatorState.Push);
                    }
                    InStateFlags[StateNameIndex.Push] = true;
                }
                else
                {
                    if (InStateFlags[StateNameIndex.Push])
                    {
                        InStateFlags[StateNameIndex.Push] = false;
                        ExitAnimatorState(eAnimatorState.Push);
                    }
                }
            }
        }

        /// <summary>
        /// Only entering an attack has an effect, marking the controller as attacking. All other
        /// entries are recorded in InStateFlags only.
        /// </summary>
        private void EnterAnimatorState(eAnimatorState state)
        {
            if (state == eAnimatorState.Attack)
            {
                if (controller.ObState != ObjectState.Attack)
                {
                    controller.ObState = ObjectState.Attack;
                }
            }
        }

        /// <summary>
        /// Returns the controller to Idel only when its ObState still matches the state being left,
        /// for knockdown, stun, attack, born and push. If gameplay has already moved ObState
        /// elsewhere, such as to death, the exit leaves it alone. Idle, Idle1, run, hit and death
        /// exits never change ObState.
        /// </summary>
        private void ExitAnimatorState(eAnimatorState state)
        {
            if (state == eAnimatorState.none)
            {
                return;
            }
            if ((controller.ObState == ObjectState.Knockdown && state == eAnimatorState.KnockDown) || (controller.ObState == ObjectState.Stun && state == eAnimatorState.Stun) || (controller.ObState == ObjectState.Attack && state == eAnimatorState.Attack) ||
                (controller.ObState == ObjectState.Born && state == eAnimatorState.Born) ||
                (controller.ObState == ObjectState.Push && state == eAnimatorState.Push))
            {
                controller.ObState = ObjectState.Idel;

            }
        }

        /// <summary>
        /// Timer callback, so the handle is zeroed first because the timer is spent. The variation
        /// plays only for a valid, idle, normal-state character that is not hugging an NPC or
        /// fake-dead. For HideMount or Taitan the final check fails, so nothing plays and no timer
        /// is set until PlayIdelAnim runs again.
        /// </summary>
        public void PlayFunnyIdle1()
        {
            funnyIdleTimer = 0;
            if (controller == null)
                return;
            if (!controller.IsValid())
                return;
            if (controller.ObState != ObjectState.Idel)
                return;
            if (controller.readyState == eReadyState.HugNpc)
                return;
            if (controller != null && controller.ObType == ObjectType.MajorCharacter && IsDeadAction)
            {
                return;
            }
            if (animator != null && animator.isActiveAndEnabled && controller.ObState == ObjectState.Idel && controller.readyState == eReadyState.Normal)
            { 
                // FunnyIdle is requested right away, and after 300 timer units the then-current
                // clip length is read. For example, a 2.5 s clip schedules PlayIdelAnim after 2500
                // units, which returns to idle and restarts the random timer, so the cycle repeats
                // while the character stays idle.
                FrameTimerHeap.AddTimer(300, 0, () =>
                {
                    if (controller != null && controller.ObState == ObjectState.Idel)
                    {
                        float idleLength = animator.GetCurrentAnimatorStateInfo(0).length;
                        FrameTimerHeap.AddTimer((uint)(idleLength * 1000), 0, () =>
                        {
                            if (controller != null && controller.ObState == ObjectState.Idel)
                                PlayIdelAnim();
                        });
                    }
                });
                SetAction((int)eActionGraph.FunnyIdle);
            }
        }

        /// <summary>
        /// Enters or leaves the NPC-hugging pose by switching between the HugNpc and Idle0 actions.
        /// </summary>
        public void PlayHugNpc(bool IsEnterState)
        {
            if (animator != null)
            {
                if (IsEnterState)
                    SetAction((int)eActionGraph.HugNpc);
                else
                    SetAction((int)eActionGraph.Idle0);
            }
        }

        public void NpcFunnyIdle()
        {
            if (animator != null && animator.isActiveAndEnabled)
                SetAction((int)eActionGraph.FunnyIdle);
        }

        /// <summary>
        /// The rescue reuses the BeAttacked0 hit-reaction action.
        /// </summary>
        public void PlayRescue()
        {
            if (animator != null)
            {
                SetAction((int)eActionGraph.BeAttacked0);
            }
        }

        public void PlayVictoryPose()
        {
            if (animator != null)
            {
                SetAction((int)eActionGraph.Victory);
            }
        }

        public void PlayDeathAction()
        {
            if (animator != null)
            {
                SetAction((int)eActionGraph.Death);
            }
        }
        /// <summary>
        /// Keeps the hash of the latest attack state seen by TriggerStateEvent in
        /// cacheAttackNameHash.
        /// </summary>
        private void CheckAttackAnimator(int attackStateNameHash)
        {
            if (cacheAttackNameHash != attackStateNameHash)
            {
                cacheAttackNameHash = attackStateNameHash;
            }
        }

        private int cacheAttackNameHash;
        private int cacheTurnedStateNameHash;
        /// <summary>
        /// UpdateCurrState must run before TriggerStateEvent, so the Action reset for a new state
        /// happens in the same frame the enter and exit handlers fire.
        /// </summary>
        private void Update()
        {
            UpdateCurrState();
            TriggerStateEvent();
        }

        public void Pause()
        {
            SetAnimSpeed(0f);
        }

        /// <summary>
        /// Restores speed 1 regardless of what the speed was before Pause.
        /// </summary>
        public void Resume()
        {
            SetAnimSpeed(1);
        }

        public void OnRush(bool flag)
        {
            animator.SetBool(Const.ParamHash_Rush, flag);
        }

        public Vector3 underAttackSrcDir;
        /// <summary>
        /// Stores the hit direction even when there is no animator. It then interrupts any attack,
        /// sets the hit type to 1 and jumps straight into the UnderAttack state with Play,
        /// bypassing the animator's transitions.
        /// </summary>
        public void UnderAttack(Vector3 srcVec)
        {
            underAttackSrcDir = srcVec;
            if (animator == null)
            {
                return;
            }
            InterruptAttackAnimation();
            animator.SetInteger(Const.ParamHash_UnderAttackType, 1);
            animator.Play(Const.NameHash_UnderAttack);
        }

        /// <summary>
        /// Interrupts any attack and raises the KnockOut bool, leaving the actual transition to the
        /// animator.
        /// </summary>
        public void KnockOut()
        {
            if (animator == null)
            {
                return;
            }
            InterruptAttackAnimation();
            animator.SetBool(Const.ParamHash_KnockOut, true);
        }

        public void SetUnderAttackType(int type)   //根据服务端打击类型，1:重击，2:倒地
        {
            // For type 1 the parameter is written here and again inside UnderAttack. Types other
            // than 1 and 2 do nothing.
            if (type == 1)
            {
                animator.SetInteger(Const.ParamHash_UnderAttackType, type);
            }
            switch (type)
            {
                case 1:
                    UnderAttack(Vector3.zero);
                    break;
                case 2:
                    KnockOut();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the command, skill type, speed and hit parameters so no other transition
        /// competes, then raises Interrupt and Death. Relive is cleared only for player types. It
        /// does not check whether the animator is enabled.
        /// </summary>
        public void OnDead()
        {
            if (animator == null)
            {
                return;
            }
            animator.SetInteger(ActionCMD, 0);
            animator.SetInteger(Const.ParamHash_SkillType, 0);
            animator.SetFloat(Const.ParamHash_Speed, 0f);
            animator.SetBool(Const.ParamHash_UnderAttack, false);
            if (controller.ObType == ObjectType.MajorCharacter || controller.ObType == ObjectType.RemoteCharacter)
            {
                animator.SetBool(Const.ParamHash_Relive, false);
            }
            animator.SetBool(Const.ParamHash_Interrupt, true);
            animator.SetBool(Const.ParamHash_Death, true);
        }

        /// <summary>
        /// Clears fake death. A character on a mount returns to RideIdle, and everyone else returns
        /// to Idle0.
        /// </summary>
        public void OnRelive()
        {
            if (animator == null || !animator.isActiveAndEnabled)
            {
                return;
            }
            EnterFakeDie(false);
            if (controller.readyState == eReadyState.Mount)
                SetAction((int)eActionGraph.RideIdle);
            else
                SetAction((int)eActionGraph.Idle0);
        }

        /// <summary>
        /// Only one delayed action can be pending. A new DelayAction call stops the previous
        /// coroutine, so the earlier action never runs.
        /// </summary>
        private Coroutine delayActionCoroutine;

        public void DelayAction(YieldInstruction yieldDelay, Action action)
        {
            if (!gameObject.activeInHierarchy)
                return;
            if (delayActionCoroutine != null)
                base.StopCoroutine(delayActionCoroutine);
            delayActionCoroutine = base.StartCoroutine(DoAction(yieldDelay, action));
        }

        /// <summary>
        /// Waits for whatever yield instruction the caller passed, such as a WaitForSeconds, then
        /// invokes the action once.
        /// </summary>
        private IEnumerator DoAction(YieldInstruction yieldDelay, Action action)
        {
            yield return yieldDelay;
            action();
        }

        

        /// <summary>
        /// Because this method is defined, Unity leaves root motion to it. Animation deltas move
        /// the character only through the code below. Jumps add the delta and are kept above the
        /// ground height from JumpRayCast. Running and idle characters ignore root motion entirely.
        /// </summary>
        void OnAnimatorMove()
        {
            if (controller == null)
                return;
            Vector3 newPosition, raycastPosition;

            if (controller.ObState == ObjectState.Jump && CanUpdateJumpMove)
            {
                newPosition = controller.MainObject.transform.position;
                if (animator.deltaPosition != Vector3.zero)
                    newPosition = controller.MainObject.transform.position + animator.deltaPosition;
                raycastPosition = TerrainWorldManager.JumpRayCast(controller.MainObject.transform.position);
                if (newPosition.y < raycastPosition.y)
                    newPosition.y = raycastPosition.y;
                controller.MainObject.transform.position = newPosition;
                return;
            }
            else if (controller.ObState == ObjectState.Run)
                return;
            else if (controller.ObState == ObjectState.Idel)
                return;
            if (!_canAnimatorMove)
                return;

            if (controller == null)
            {
                return;
            }
            bool canMove = true;
            // A remote character's move is undone when the landing cell is not walkable. Cells
            // come from truncating x and z to int, so (10.7, y, 3.2) tests cell (10, 3).
            if (controller.ObType == ObjectType.RemoteCharacter)
            {
                if (!CheckCanAnimatorMove())
                    canMove = false;
                if (canMove && animator.deltaPosition != Vector3.zero)
                {
                    moveTempPos = controller.MainObject.transform.position;
                    
                    controller.MainObject.transform.position += animator.deltaPosition;
                    if (!MapManager.Instance.IsWalkAble((int)controller.MainObject.transform.position.x, (int)controller.MainObject.transform.position.z, true))
                    {
                        controller.MainObject.transform.position = moveTempPos;
                    }
                }
            }
            else
            {
                // Attacking monsters and bosses never take root motion. Other attackers first
                // check for players in front of them. Non-attack states such as hit reactions move
                // freely, subject to the same walkability revert.
                if (controller.ObState == ObjectState.Attack)
                    if (controller.ObType == ObjectType.Monster || controller.ObType == ObjectType.Boss)
                        return;
                    else
                    {
                        if (!CheckCanAnimatorMove())
                            canMove = false;
                    }
                if (canMove && animator.deltaPosition != Vector3.zero)
                {
                    moveTempPos = controller.MainObject.transform.position;
                    controller.MainObject.transform.position += animator.deltaPosition;
                    if (!MapManager.Instance.IsWalkAble((int)controller.MainObject.transform.position.x, (int)controller.MainObject.transform.position.z, true))
                    {
                        controller.MainObject.transform.position = moveTempPos;
                    }
                }
            }

        }
        /// <summary>
        /// Position before the root-motion step, restored when the new cell is unwalkable.
        /// </summary>
        private Vector3 moveTempPos;



        public bool CanAnimatorMove
        {
            get
            {
                return _canAnimatorMove;
            }
            set
            {
                _canAnimatorMove = value;
            }
        }
        /// <summary>
        /// Decides whether root motion may push the character forward. With bc given, it returns
        /// false when Vector3.Distance between the ready transform's forward vector and bc's ready
        /// position is below AnimMoveWidth. Without bc, shift attacks are always allowed; otherwise
        /// the method scans the players in Recipients.
        /// </summary>
        public bool CheckCanAnimatorMove(BaseController bc = null)
        {
            if (bc != null)
            {
                float dic = Vector3.Distance(controller.GetReadyBc().CacheTrans.forward, bc.GetReadyBc().CacheTrans.position);
                if (dic < AnimMoveWidth)
                    return false;
                else
                    return true;
            }
            else
            {

                if (animator != null && animator.runtimeAnimatorController != null)
                {
                    AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);                    
                    if (IsAnimStateInfoShiftAttack(state.tagHash))
                        return true;
                }
            }

            // Skips self, players without a MainObject, invalid players and players outside the
            // AnimMoveWidth by AnimMoveHeigh rectangle. The first remaining player that also
            // passes WithinSight with 60 and 2 blocks the move. An empty list allows it.
            foreach (var item in PlayerManager.Instance.Recipients)
            {
                BaseController player = item.Value;
                if (player.IID == controller.IID)
                    continue;
                if (player.MainObject == null)
                    continue;
                if (!player.IsValid())
                    continue;
                if (!MovementUtility.WithinRectangle(controller.MainObject.transform, AnimMoveWidth, AnimMoveHeigh, player.MainObject.transform.position))
                    continue;
                if (MovementUtility.WithinSight(controller.MainObject.transform, 60, 2, player.MainObject.transform))
                    return false;
            }
            return true;
        }
    }
}
