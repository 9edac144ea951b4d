/*
 * Drives a character's special movement and model states: timed crossings between two or three
 * points, flights along waypoint lists, carrying an NPC on the left hand, and swapping to a
 * separately loaded "Taitan" model. CrossCollisionToPos queues a crossing record built from config
 * and server data. cross_process is called repeatedly; it advances any active flight and each
 * queued crossing, using UpdateJumpState to pick chained jump actions through SetJumpAction and
 * UpdateTransPos to move along the current leg. The jump fields are shared by these methods, so
 * only one set of leg parameters is live at a time. Model swaps run StartChangeModelToTaitan, a
 * coroutine that waits for loading, ChangeControllerCoreModel, then ChangeModelToTaitan;
 * ChangeModelToNormal restores the cached ready state.
 */
using Cross;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mogo.Util;

public class MovCharacterController : BaseController
{
    private const string goname = "hugnpc";
    /// <summary>
    /// Queue of crossing records; each entry is a group whose "cross" key holds the Variant built
    /// in CrossCollisionToPos, and cross_process removes an entry once it finishes.
    /// </summary>
    private Cross.Variant _crossArr = new Cross.Variant();
    /// <summary>
    /// Waypoints handed to FlyToEnd; both fly methods clear and refill this same list before
    /// creating a new FlyToEnd.
    /// </summary>
    public List<Vector3> endPoints = new List<Vector3>();
    public FlyToEnd flyToEnd;
    public Vector3 testFlyEndPoints1 = new Vector3(42f, 0f, 101f);
    /// <summary>
    /// Parameters of the current jump leg, filled by UpdateJumpState or InitialJumpParam and read
    /// by UpdateTransPos; times are in Time.time seconds and positions are XZ ground coordinates.
    /// </summary>
    private float startTime;
    private float midtime;
    private float totaltime;
    private Vector2 MoveVector = Vector2.zero;
    private float verticleSpeed;
    private Vector2 endpos = Vector2.zero;
    private Vector2 startPos = Vector2.zero;
    private JumpingState currentJumpState;
    private JumpActionConfig currenJumpAction;
    /// <summary>
    /// Time.time before which UpdateJumpState does nothing; SetJumpAction sets it to now plus the
    /// action's CanMoveTime, which gates how fast the action chain advances.
    /// </summary>
    private float CheckNextJumpTime;
    /// <summary>
    /// Selects the crossing style in cross_process and UpdateJumpState: Normal only waits out the
    /// server time, Middle goes through mid_pos, and UpDown rises, flies, then drops.
    /// </summary>
    private JumpType currentJumpType = JumpType.Normal;
    /// <summary>
    /// Position and rotation the hugged NPC had before it was attached, used to put it back when
    /// the hug ends.
    /// </summary>
    private Vector3 npcinitialPos;
    private Vector3 npcinitialAngle;
    /// <summary>
    /// NPC spawned by SpawnFakeNpc; HugNpc removes it from the scene when a hug of a fake NPC ends.
    /// </summary>
    private NPCController fakenpc;
    /// <summary>
    /// Builder for the alternate model; it stays non-null while that model is loading or loaded,
    /// and DestroyTaitanModel clears it.
    /// </summary>
    protected CharacterGene charGenNew;
    protected int curTaitanModelID;

    public void CrossCollisionToPos(cross data)
    {
        Variant variant = new Variant();
        // The crossing shape comes from client config keyed by the server's cross id; with no
        // config the request is ignored and the character keeps its current state.
        Variant crossCollisionConf = LoadConfigManager.clientGeneralConfig.GetCrossCollisionConf((int)data.cross_id);
        if (crossCollisionConf == null)
        {
            return;
        }
        variant["cross_conf"] = crossCollisionConf;
        int upH = 0;
        Vector2 zero = Vector2.zero;
        // "up" and the mid point are optional; without them the height is 0 and mid_pos is (0,0),
        // which the Middle branch of UpdateJumpState treats as having no middle point.
        if (crossCollisionConf.ContainsKey("up"))
        {
            upH = (int)crossCollisionConf["up"];
        }
        if (crossCollisionConf.ContainsKey("midx") && crossCollisionConf.ContainsKey("midy"))
        {
            zero = new Vector2((float)crossCollisionConf["midx"], (float)crossCollisionConf["midy"]);
        }
        variant["up_height"] = upH;
        // Stops normal locomotion first so it does not fight the crossing's own positioning.
        base.components.locomotor.Stop();
        // Start time is the server clock and total_tm is data.tm, so cross_process compares
        // elapsed server time against total_tm directly; UpdateJumpState divides total_tm by 1000
        // to get seconds.
        variant["start_tm"] = NetSocket.Connection.cur_server_tm.ToString();
        variant["total_tm"] = data.tm;
        // Points store ground coordinates as (x, z): the world z value goes in the Point's y.
        variant["start_pos"] = new Point(CacheTrans.position.x, CacheTrans.position.z);
        variant["mid_pos"] = new Point(zero.x, zero.y);
        Point value = new Point((float)data.to_x, (float)data.to_y);
        variant["end_pos"] = value;
        // Turns the character toward the destination at its own height, so only the yaw changes.
        CacheTrans.LookAt(new Vector3(value.x, CacheTrans.position.y, (float)value.y));
        variant["crossing"] = true;
        this._crossArr.pushBack(APP.createGroup(new object[]
        {
            "cross", 
            variant
        }));
        // The mount is hidden for the crossing; StopJump and the finishing branch of cross_process
        // show it again when readyState is HideMount.
        if (this.readyState == eReadyState.Mount)
        {
            this.HideMount();
        }
        ObState = ObjectState.Jump;
    }

    public void StopJump()
    {
        // Drops every queued crossing at once and resets the action chain, so the next
        // SetJumpAction starts from a first action again.
        this._crossArr._arr.Clear();
        currentJumpState = JumpingState.None;
        currenJumpAction = null;
        if (readyState == eReadyState.HideMount)
        {
            ShowMount();
        }
        AnimState.SetAction(88);
        ObState = ObjectState.Idel;
    }

    public void FlyToPoint(Vector3 pos)
    {
        // Single-target flight: the callback tells the AI manager the crossing ended and shows the
        // mount again if it was hidden here.
        endPoints.Clear();
        endPoints.Add(pos);
        if (readyState == eReadyState.Mount)
        {
            HideMount();
        }
        flyToEnd = new FlyToEnd(endPoints, delegate
        {
            if (this.components.aiMgr != null)
            {
                this.components.aiMgr.SetCrossEnd();
            }
            if (this.readyState == eReadyState.HideMount)
            {
                this.ShowMount();
            }
        }, this);
    }

    public void FlyToPopints(List<Vector3> points)
    {
        endPoints.Clear();
        endPoints.AddRange(points);
        if (readyState == eReadyState.Mount)
        {
            HideMount();
        }
        // Unlike FlyToPoint, the completion callback here only notifies the AI manager and does
        // not show the mount again.
        flyToEnd = new FlyToEnd(endPoints, delegate
        {
            if (this.components.aiMgr != null)
            {
                this.components.aiMgr.SetCrossEnd();
            }
        }, this);
    }

    public void cross_process()
    {
        // Flight and crossings advance independently; the flight is dropped once its Update
        // reports completion.
        if (this.flyToEnd != null && this.flyToEnd.Update())
        {
            this.flyToEnd = null;
        }
        if (this._crossArr == null || this._crossArr.Count == 0)
        {
            return;
        }
        for (int i = 0; i < this._crossArr.Count; i++)
        {
            Variant variant = this._crossArr[i];
            // Entries already marked finished are skipped until removed.
            if (!(bool)variant["cross"]["crossing"])
            {
                continue;
            }
            // Elapsed time on the server clock since the crossing was queued, in the same unit as
            // total_tm.
            long num = NetSocket.Connection.cur_server_tm - variant["cross"]["start_tm"]._int64;
            // Non-UpDown crossings end when server time runs out; UpDown crossings ignore time and
            // end only once UpdateJumpState or UpdateTransPos reaches jumpOver.
            if (num > variant["cross"]["total_tm"]._int64 && this.currentJumpType != JumpType.UpDown || (this.currentJumpType == JumpType.UpDown && this.currentJumpState == JumpingState.jumpOver))
            {
                // Snaps to the ground under end_pos; this final placement is what puts a
                // Normal-type crossing at its destination.
                this.CacheTrans.position = TerrainWorldManager.JumpRayCast(new Vector3((float)variant["cross"]["end_pos"]._point.x, 0f, (float)variant["cross"]["end_pos"]._point.y));
                variant["cross"]["crossing"] = false;
                this.currentJumpState = JumpingState.None;
                this.currenJumpAction = null;
                base.ObState = ObjectState.Idel;
                if (this.readyState == eReadyState.HideMount)
                {
                    this.ShowMount();
                }
                // Removing at i shifts later entries down, so i is decremented to avoid skipping
                // the next one.
                this._crossArr._arr.RemoveAt(i);
                i--;
            }
            else
            {
                // A non-positive total time leaves the method for this call, so later entries in
                // the queue are not processed on this pass.
                if (variant["cross"]["total_tm"]._int64 <= 0L)
                {
                    return;
                }
                base.ObState = ObjectState.Jump;
                // Leg-by-leg motion runs only for non-Normal types; a Normal crossing just holds
                // the Jump state until its time runs out.
                if (this.currentJumpType != JumpType.Normal)
                {
                    this.UpdateJumpState(variant);
                    this.UpdateTransPos();
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the leg parameters directly, so the next UpdateTransPos interpolates with these
    /// values instead of ones chosen by UpdateJumpState.
    /// </summary>
    public void InitialJumpParam(JumpingState state, float _starttime, float _totalTime, float _midtime, Vector2 _startPos, Vector2 _endPos, Vector2 _movevec, float _verticlespeed)
    {
        currentJumpState = state;
        startTime = _starttime;
        totaltime = _totalTime;
        midtime = _midtime;
        startPos = _startPos;
        endpos = _endPos;
        MoveVector = _movevec;
        verticleSpeed = _verticlespeed;
    }

    private void UpdateJumpState(Variant cross)
    {
        // Waits until the current action's CanMoveTime has passed before choosing or advancing an
        // action.
        if (this.CheckNextJumpTime > Time.time)
        {
            return;
        }
        if (this.currentJumpType == JumpType.Normal)
        {
            if (this.currenJumpAction != null)
            {
                return;
            }
            CacheTrans.LookAt(new Vector3(cross["cross"]["end_pos"]._point.x, CacheTrans.position.y, (float)cross["cross"]["end_pos"]._point.y));
            if (this.currenJumpAction == null)
            {
                this.SetJumpAction(JumpActionType.normal);
            }
            currentJumpState = JumpingState.JumpNormal;
            startTime = Time.time;
            // total_tm is treated as milliseconds: 1500 gives totaltime 1.5 s, and midtime is 0.75
            // s after now.
            totaltime = cross["cross"]["total_tm"]._int64 / 1000f;
            midtime = totaltime * 0.5f + Time.time;
            startPos = new Vector2((float)cross["cross"]["start_pos"]._point.x, (float)cross["cross"]["start_pos"]._point.y);
            endpos = new Vector2((float)cross["cross"]["end_pos"]._point.x, (float)cross["cross"]["end_pos"]._point.y);
            MoveVector = endpos - startPos;
            CacheTrans.LookAt(new Vector3(endpos.x, CacheTrans.position.y, endpos.y));
            Vector3 vector = TerrainWorldManager.JumpRayCast(new Vector3(endpos.x, 10f, endpos.y));
            // Vertical speed that reaches the end ground height in totaltime: standing at y 5 over
            // ground y 3 with 2 s gives -1 per second.
            float num = (CacheTrans.position.y - vector.y) / totaltime;
            verticleSpeed = -num;
        }
        else if (this.currentJumpType == JumpType.Middle)
        {
            if (this.currenJumpAction == null)
            {
                this.SetJumpAction(JumpActionType.jumptomiddle);
                // When no jump config is found the leg is not set up, and the next call tries
                // again.
                if (this.currenJumpAction == null)
                {
                    return;
                }
                // The jump-to-middle leg is only built when config supplied a mid point; a (0,0)
                // mid point leaves the state unchanged.
                if (cross["cross"]["mid_pos"]._point.x != 0 || cross["cross"]["mid_pos"]._point.y != 0)
                {
                    currentJumpState = JumpingState.JumpToMiddle;
                    AnimState.CanUpdateJumpMove = true;
                    startTime = Time.time;
                    totaltime = this.currenJumpAction.JumpActionTotalTime;
                    startPos = new Vector2((float)cross["cross"]["start_pos"]._point.x, (float)cross["cross"]["start_pos"]._point.y);
                    endpos = new Vector2((float)cross["cross"]["mid_pos"]._point.x, (float)cross["cross"]["mid_pos"]._point.y);
                    MoveVector = endpos - startPos;
                    CacheTrans.LookAt(new Vector3(endpos.x, CacheTrans.position.y, endpos.y));
                    // Rise speed is up_height spread over the action time and then scaled by this
                    // frame's deltaTime; UpdateTransPos multiplies by deltaTime again when moving.
                    verticleSpeed = (float)cross["cross"]["up_height"]._int / this.totaltime;
                    this.verticleSpeed *= Time.deltaTime;
                }
            }
            else
            {
                // Each time the gate opens after the first action, the next action in the chain is
                // requested; the from-middle leg is set up only when the jump state is None.
                this.SetJumpAction(JumpActionType.jumpfrommiddle);
                if (this.currenJumpAction == null)
                {
                    return;
                }
                if (this.currentJumpState == JumpingState.None)
                {
                    currentJumpState = JumpingState.JumpFromMiddle;
                    AnimState.CanUpdateJumpMove = true;
                    startTime = Time.time;
                    totaltime = this.currenJumpAction.JumpActionTotalTime;
                    startPos = new Vector2((float)cross["cross"]["mid_pos"]._point.x, (float)cross["cross"]["mid_pos"]._point.y);
                    endpos = new Vector2((float)cross["cross"]["end_pos"]._point.x, (float)cross["cross"]["end_pos"]._point.y);
                    MoveVector = endpos - startPos;
                    CacheTrans.LookAt(new Vector3(endpos.x, CacheTrans.position.y, endpos.y));
                    verticleSpeed = (float)cross["cross"]["up_height"]._int / totaltime;
                    verticleSpeed = -verticleSpeed * Time.deltaTime;
                }
            }
        }
        else if (this.currentJumpType == JumpType.UpDown)
        {
            // UpDown is a state machine: Up actions repeat until the height threshold is reached,
            // then fly toward the end, then drop, then jumpOver, which cross_process uses as the
            // finish signal.
            if (this.currenJumpAction == null)
            {
                this.SetJumpAction(JumpActionType.Up);
                currentJumpState = JumpingState.JumpUp;
                AnimState.CanUpdateJumpMove = true;
                startTime = Time.time;
                totaltime = this.currenJumpAction.JumpActionTotalTime;
                startPos = new Vector2(CacheTrans.position.x, CacheTrans.position.z);
                MoveVector = Vector2.zero;
                this.verticleSpeed = 0f;
            }
            else if (this.currentJumpState == JumpingState.JumpUp)
            {
                // up_height is divided by 1000 here, so an up_height of 3000 means the character
                // rises until y reaches 3.
                if (CacheTrans.position.y < ((float)cross["cross"]["up_height"]._int / 1000f))
                {
                    this.SetJumpAction(JumpActionType.Up);
                    currentJumpState = JumpingState.JumpUp;
                    AnimState.CanUpdateJumpMove = true;
                    startTime = Time.time;
                    totaltime = this.currenJumpAction.JumpActionTotalTime;
                    startPos = new Vector2(CacheTrans.position.x, CacheTrans.position.z);
                    MoveVector = Vector2.zero;
                    this.verticleSpeed = 0f;
                }
                else
                {
                    this.SetJumpAction(JumpActionType.fly);
                    currentJumpState = JumpingState.JumpMove;
                    AnimState.CanUpdateJumpMove = true;
                    startTime = Time.time;
                    totaltime = this.currenJumpAction.JumpActionTotalTime;
                    startPos = new Vector2(CacheTrans.position.x, CacheTrans.position.z);
                    endpos = new Vector2((float)cross["cross"]["end_pos"]._point.x, (float)cross["cross"]["end_pos"]._point.y);
                    float num = Vector2.Distance(startPos, endpos);
                    // The fly leg stops 1 unit short of end_pos when it can: a distance of 5 moves
                    // 4, while a distance of 0.6 moves the full 0.6.
                    MoveVector = (endpos - startPos).normalized * ((num - 1f <= 0f) ? num : (num - 1f));
                    this.verticleSpeed = 0f;
                }
            }
            else if (this.currentJumpState == JumpingState.JumpMove)
            {
                this.SetJumpAction(JumpActionType.down);
                currentJumpState = JumpingState.JumpDown;
                AnimState.CanUpdateJumpMove = true;
                startTime = Time.time;
                totaltime = this.currenJumpAction.JumpActionTotalTime;
                startPos = new Vector2(CacheTrans.position.x, CacheTrans.position.z);
                // The drop leg moves 1 unit along the current facing, and endpos is the crossing
                // end shifted by the same amount, where the ground is sampled.
                MoveVector = new Vector2(this.CacheTrans.forward.x, this.CacheTrans.forward.z) * 1f;
                endpos = new Vector2((float)cross["cross"]["end_pos"]._point.x, (float)cross["cross"]["end_pos"]._point.y) + MoveVector;
                Vector3 vector = TerrainWorldManager.JumpRayCast(new Vector3(endpos.x, 10f, endpos.y));
                // Descent speed covers the height above that ground minus the action's VerticleDis
                // over the action time, then is negated to point downward.
                float num2 = (CacheTrans.position.y - vector.y - this.currenJumpAction.VerticleDis) / totaltime;
                verticleSpeed = -num2;
            }
            else if (this.currentJumpState == JumpingState.JumpDown)
            {
                Vector3 vector = TerrainWorldManager.JumpRayCast(new Vector3(CacheTrans.position.x, 10f, this.CacheTrans.position.z));
                // Within 0.1 units of the ground, the drop counts as landed and the crossing can
                // finish.
                if (this.CacheTrans.position.y - vector.y < 0.1f)
                {
                    currentJumpState = JumpingState.jumpOver;
                    AnimState.CanUpdateJumpMove = true;
                    return;
                }
            }
        }
    }

    private void UpdateTransPos()
    {
        // Linear progress through the leg: with startPos (0,0), MoveVector (10,0), totaltime 2 and
        // 0.5 s elapsed, d is 0.25 and the target is (2.5,0).
        float num = Time.time - startTime;
        float d = num / totaltime;
        Vector2 vector = this.startPos + this.MoveVector * d;
        // Past the end of the leg the position is no longer changed; a drop leg that runs out of
        // time is marked landed here.
        if (d > 1f)
        {
            if (this.currentJumpState == JumpingState.JumpDown)
            {
                currentJumpState = JumpingState.jumpOver;
                AnimState.CanUpdateJumpMove = true;
            }
            return;
        }
        // Samples the ground from height 10 at the target XZ; the new height follows verticleSpeed
        // but is never set below that ground point.
        Vector3 vector2 = TerrainWorldManager.JumpRayCast(new Vector3(vector.x, 10f, vector.y));
        float y = (CacheTrans.position.y + this.verticleSpeed * Time.deltaTime >= vector2.y) ? (CacheTrans.position.y + this.verticleSpeed * Time.deltaTime) : vector2.y;
        CacheTrans.position = new Vector3(vector.x, y, vector.y);
    }

    public void SetJumpAction(JumpActionType ActionType)
    {
        // Without a Carr value no config can be looked up, so the current action is kept
        // unchanged.
        if (Carr == 0)
        {
            Debug.LogError("carr is 0");
            return;
        }
        if (currenJumpAction == null)
        {
            // A fresh chain starts with next-id 0; later calls pass the current action's
            // NextJumpActionid, which is how successive actions are chained.
            currenJumpAction = SystemManager.database.GetJumpConfig(Carr, (int)ActionType, 0, 0, null);
        }
        else
        {
            currenJumpAction = SystemManager.database.GetJumpConfig(Carr, (int)ActionType, currenJumpAction.NextJumpActionid, 0, null);
        }
        // A failed lookup leaves currenJumpAction null; callers check for that and retry on a
        // later frame.
        if (currenJumpAction == null)
        {
            Debug.LogError(Carr + " is null");
            return;
        }
        CheckNextJumpTime = Time.time + currenJumpAction.CanMoveTime;
        AnimState.SetAction(currenJumpAction.ActionID);
        // Camera shake and effects are optional per action: shake only for a non-zero shaketype,
        // effect only when both effect name and bind parent are set.
        if (currenJumpAction.shaketype != 0)
        {
            SkillManager.ShakeCamera(currenJumpAction.shaketype);
        }
        if (!string.IsNullOrEmpty(currenJumpAction.effectname) && !string.IsNullOrEmpty(currenJumpAction.effectbindparent))
        {
            SkillManager.PlayEffectWithName(currenJumpAction.effectname, currenJumpAction.effectbindparent, this, 0);
        }
    }

    public void HugNpc(NPCController npcbc, bool isEnterState)
    {
        DebugTrace.Log("hugnpc-npc:" + npcbc);
        // Both controllers must have finished initializing, because the hug uses their transforms,
        // animation state and equipment components.
        if (npcbc == null || !npcbc.IsCompInitialed_get)
        {
            return;
        }
        if (!IsCompInitialed_get)
        {
            return;
        }
        if (isEnterState)
        {
            // The NPC object is deactivated while it is attached to the left hand part, then
            // reactivated before the hug animations start.
            npcbc.MainObject.SetActive(false);
            if (readyState == eReadyState.Mount)
            {
                this.HideMount();
            }
            components.equipModelMgr.HideOrShowEquip("addon_lefthand", false);
            // The original transform is captured before attaching, since attaching moves the NPC
            // under this character.
            npcinitialPos = npcbc.CacheTrans.position;
            npcinitialAngle = npcbc.CacheTrans.eulerAngles;
            if (characterGene != null)
            {
                characterGene.AddGoToPartObj(npcbc.CacheTrans, "addon_lefthand", "hugnpc");
            }
            npcbc.MainObject.SetActive(true);
            npcbc.AnimState.PlayHugNpc(true);
            this.AnimState.PlayHugNpc(true);
            readyState = eReadyState.HugNpc;
            // Re-plays the idle or move animation so the hug variant takes effect for the current
            // state; other states keep their animation.
            if (ObState == ObjectState.Idel)
            {
                AnimState.PlayIdelAnim();
            }
            else if (ObState == ObjectState.Run)
            {
                AnimState.PlayMoveAnim();
            }
        }
        else
        {
            // A real NPC is detached back under the NPC manager at its saved position and angle; a
            // fake NPC is removed from the scene through the fakenpc field instead.
            if (!npcbc.IsFakeNpc)
            {
                npcbc.MainObject.SetActive(false);
                if (characterGene != null)
                {
                    characterGene.RmvGoInPartObj("addon_lefthand", "hugnpc", false, NpcManager.Instance.transform, npcinitialPos, npcinitialAngle);
                }
                npcbc.MainObject.SetActive(true);
                npcbc.AnimState.PlayHugNpc(false);
            }
            else
            {
                this.fakenpc.RemoveFromScene(false);
            }
            // The left-hand equipment hidden at the start of the hug is shown again and readyState
            // returns to Normal.
            components.equipModelMgr.HideOrShowEquip("addon_lefthand", true);
            AnimState.PlayHugNpc(false);
            readyState = eReadyState.Normal;
            if (ObState == ObjectState.Idel)
            {
                AnimState.PlayIdelAnim();
            }
            else if (ObState == ObjectState.Run)
            {
                AnimState.PlayMoveAnim();
            }
        }
    }

    public void SpawnFakeNpc()
    {
        // An existing fake NPC is reused and hugged again instead of spawning another.
        if (this.fakenpc != null)
        {
            this.HugNpc(this.fakenpc, true);
            return;
        }
        NPCInfo nPCInfo = new NPCInfo();
        nPCInfo.nid = 99999u;
        // Random.Range with ints excludes the upper bound, so the NPC appears 2 or 3 units along
        // (1,0,1), for example at an offset of (3,0,3).
        nPCInfo.pos = CacheTrans.position + (float)UnityEngine.Random.Range(2, 4) * new Vector3(1f, 0f, 1f);
        // Facing value from the character's yaw in 45-degree steps: a yaw of 90 gives 270 / 45 =
        // 6.
        nPCInfo.nr = (uint)((360f - CacheTrans.eulerAngles.y) / 45f);
        // The hug starts from the spawn callback, so it begins once the NPC controller has been
        // created.
        NpcManager.Instance.Spawn(nPCInfo, delegate (NPCController npc)
        {
            this.fakenpc = npc;
            this.HugNpc(npc, true);
        }, true);
    }

    public void DisposFakeNpc()
    {
        // Ends the hug before clearing the field, because HugNpc reads fakenpc to remove a fake
        // NPC; a null fakenpc makes HugNpc return at once.
        this.HugNpc(this.fakenpc, false);
        this.fakenpc = null;
    }

    public void ChangeMapState()
    {
        // A map change cancels any crossing in progress, clearing its queue and showing a hidden
        // mount again.
        if (this.ObState == ObjectState.Jump)
        {
            this.StopJump();
        }
        this.AnimState.OnChangeMapState();
    }

    public void ChangeModelToNormal()
    {
        // Switches back to the main character root and restores the ready state saved by
        // ChangeModelToTaitan, resetting the cache to Normal.
        this.CoreModel.SetActive(false);
        this.CoreModel = this.characterGene.characterRoot;
        this.CoreModel.SetActive(true);
        this.InitialCoreModel();
        this.readyState = this.cacheReadyState;
        this.cacheReadyState = eReadyState.Normal;
        if (ObState == ObjectState.Idel)
        {
            this.AnimState.PlayIdelAnim();
        }
        else if (ObState == ObjectState.Run)
        {
            this.AnimState.PlayMoveAnim();
        }
        // The head display is told about the change so it can follow the newly active model.
        GUIManager.headsDisplay.UpdateHeadinfoOwner(this);
    }

    public void ChangeModelToTaitan()
    {
        // The mount is hidden before the state is cached, so cacheReadyState holds the state as it
        // is after HideMount.
        this.HideMount();
        this.cacheReadyState = readyState;
        this.CoreModel.SetActive(false);
        this.CoreModel = this.charGenNew.characterRoot;
        this.CoreModel.SetActive(true);
        this.InitialCoreModel();
        this.readyState = eReadyState.Taitan;
        if (ObState == ObjectState.Idel)
        {
            this.AnimState.PlayIdelAnim();
        }
        else if (ObState == ObjectState.Run)
        {
            this.AnimState.PlayMoveAnim();
        }
        GUIManager.headsDisplay.UpdateHeadinfoOwner(this);
    }

    public void StartChangeModelToTaitan(int taitanmodelid, Action doneAction = null)
    {
        // Refused while hugging an NPC or jumping, since those states depend on the current
        // model's attachments and animation.
        if (this.readyState == eReadyState.HugNpc || this.ObState == ObjectState.Jump)
        {
            return;
        }
        if (taitanmodelid == 0)
        {
            Debug.LogError("no such taitan model" + taitanmodelid);
            return;
        }
        // While a previous model is still loading, new requests are rejected; a loaded model with
        // the same id is reused without reloading.
        if (this.charGenNew != null)
        {
            if (!this.charGenNew.isDone)
            {
                Debug.LogError("Is CHanging Model");
                return;
            }
            if (this.curTaitanModelID == taitanmodelid)
            {
                this.ChangeModelToTaitan();
                return;
            }
            // A different id reverts to the normal model first, so the old alternate model is no
            // longer the active CoreModel when it is destroyed.
            this.ChangeModelToNormal();
            this.DestroyTaitanModel();
        }
        this.curTaitanModelID = taitanmodelid;
        base.StartCoroutine(this.ChangeModelCorotine(taitanmodelid, doneAction));
    }

    public void DestroyTaitanModel()
    {
        // Only a finished model is torn down; the shadow is despawned, or put into the pool if
        // despawning fails, before the model root.
        if (this.charGenNew != null && this.charGenNew.isDone)
        {
            if (this.taitanShadow != null)
            {
                if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, this.taitanShadow.gameObject, false))
                {
                    GameManager.objectCacheMgr.CacheExsistGOToCachePool(5, 0, "shadow", this.taitanShadow.gameObject, true, true);
                }
            }
            else
            {
                // Without a stored shadow reference, the first child whose name contains "shadow"
                // is treated as the shadow.
                int childCount = this.charGenNew.characterRoot.transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Transform child = this.charGenNew.characterRoot.transform.GetChild(i);
                    if (child.name.Contains("shadow"))
                    {
                        if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, child.gameObject, false))
                        {
                            GameManager.objectCacheMgr.CacheExsistGOToCachePool(20, 0, "shadow", child.gameObject, true, true);
                        }
                        break;
                    }
                }
            }
            // The model root is returned to the cache keyed by curTaitanModelID when despawning
            // fails, then the builder is destroyed and cleared so a later request creates a new
            // one.
            if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, this.charGenNew.characterRoot, false))
            {
                GameManager.objectCacheMgr.CacheExsistGOToCachePool(2, this.curTaitanModelID, string.Empty, this.charGenNew.characterRoot, false, false);
            }
            this.charGenNew.DestroyCha(false);
            this.charGenNew = null;
        }
    }

    private IEnumerator ChangeModelCorotine(int _modelid, Action doneAction)
    {
        // Creation is skipped when a builder already exists; otherwise the coroutine yields once
        // per frame until loading is done.
        if (this.charGenNew == null)
        {
            this.charGenNew = new CharacterGene(ObType);
            this.charGenNew.CreateCharByModelID(_modelid, false, this.ObType == ObjectType.MajorCharacter);
            while (!this.charGenNew.isDone)
            {
                yield return null;
            }
        }
        // The loaded model is parented and given a shadow before becoming the active CoreModel;
        // doneAction runs only after the swap.
        this.ChangeControllerCoreModel();
        this.ChangeModelToTaitan();
        if (doneAction != null)
        {
            doneAction();
        }
        yield break;
    }

    public void ChangeControllerCoreModel()
    {
        Transform transform = this.charGenNew.characterRoot.transform;
        // Attaching at zero local position and rotation makes the new model line up exactly with
        // this controller's transform.
        transform.parent = base.transform;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        // The layer is set again over the whole hierarchy so the new model's children match the
        // player or remote player layer.
        if (this.ObType == ObjectType.MajorCharacter)
        {
            NGUITools.SetChildLayer(this.MainObject.transform, LayerMask.NameToLayer("Player"));
        }
        else if (this.ObType == ObjectType.RemoteCharacter)
        {
            NGUITools.SetChildLayer(this.MainObject.transform, LayerMask.NameToLayer("RemotePlayer"));
        }
        // The shadow comes back through a callback and is stored in taitanShadow, which
        // DestroyTaitanModel uses to return it to the pool.
        SkillManager.CreateShadow(this.charGenNew.characterRoot, 2f, delegate (GameObject go)
       {
           this.taitanShadow = go.transform;
       });
    }
}
