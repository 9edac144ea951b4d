/*
 * Drives a character through one phase of a scripted jump. A base class holds the jump config, end
 * point, speeds, and the obstacle and distance checks, and three subclasses supply the per-frame
 * UpdateFlyState for rising, level flight and descent. The constructor copies the config into
 * fields, reports the starting speeds through the two callbacks, plays the action animation,
 * camera shake and effect, and turns the transform toward the end point on the horizontal plane.
 * The caller then invokes UpdateFlyState each frame. It returns false while the phase runs,
 * including the frame on which it ends, and true on later calls once IsStateOver is set.
 */
using UnityEngine;

/// <summary>
/// 飞行状态基类
/// </summary>
public class FlyStateBase
{
    public JumpActionConfig curJumpAction;//飞行技能
    public bool IsStateOver = false;//当前状态是否结束
    public BaseController controller;//技能控制体
    public Vector3 EndPoint;//飞行终点
    public float StateStartTm;//飞行开始时间
    public float StartHorizontalSpeed;//飞行初始水平速度
    public float TargetHorizontalSpeed;//飞行目标水平速度
    private float _horizontalSpeed;//当前飞行水平速度
    /// <summary>
    /// Every assignment fires OnHorizontalSpeedChanged, even when the value is unchanged, so the
    /// per-frame writes in AccelerationSpeedF notify the listener on every frame.
    /// </summary>
    public float HorizontalSpeed
    {
        get
        {
            return this._horizontalSpeed;
        }
        set
        {
            this._horizontalSpeed = value;
            if (OnHorizontalSpeedChanged != null)
            {
                OnHorizontalSpeedChanged(value);
            }
        }
    }
    public float StartVerticleSpeed;//飞行初始垂直速度
    public float TargetVerticleSpeed;//飞行目标垂直速度
    /// <summary>
    /// This backing field is public, so writing it directly skips OnVerticleSpeedChanged; only the
    /// property setter fires the callback.
    /// </summary>
    public float _verticleSpeed;//当前飞行垂直速度
    public float VerticleSpeed
    {
        get
        {
            return this._verticleSpeed;
        }
        set
        {
            this._verticleSpeed = value;
            if (OnVerticleSpeedChanged != null)
            {
                OnVerticleSpeedChanged(value);
            }
        }
    }
    public float VerticalDis;//垂直飞行距离
    public bool IfSlowDown;//是否减速
    public float ToTargetSpeedTm;//速度达到目标速度所需时间
    public float AccelerationStartTm;//加速开始时间
    public float AccelerationEndTm;//加速结束时间
    public float HorizontalAccelerationSpeed;//水平加速度
    public float VerticalAccelerationSpeed;//垂直加速度

    public System.Action<float> OnHorizontalSpeedChanged;//水平速度变化时回调
    public System.Action<float> OnVerticleSpeedChanged;//垂直速度变化时回调
    /// <summary>
    /// Callbacks are assigned before StartFlyState runs, so the initial speeds it sets are
    /// reported. The three check distances are set here because their fields have no initializers.
    /// </summary>
    public FlyStateBase(JumpActionConfig _jumpaction,BaseController _controller,Vector3 _endpos,
        float _curHSpeed,float _curVSpeed,System.Action<float> _OnHSpeedChanged,System.Action<float> _OnVSpeedChanged)
    {
        CheckForwardObstacleDis = 0.8f;
        CheckForwardObstacleDisToUp = 1.5f;
        CheckArriveDis = .1f;
        IsStateOver = false;
        curJumpAction = _jumpaction;
        controller = _controller;
        EndPoint = _endpos;
        StartHorizontalSpeed = _curHSpeed;
        StartVerticleSpeed = _curVSpeed;
        this.OnHorizontalSpeedChanged = _OnHSpeedChanged;
        this.OnVerticleSpeedChanged = _OnVSpeedChanged;
        StartFlyState();
        //转向endpoint
        controller.CacheTrans.LookAt(new Vector3(EndPoint.x, controller.CacheTrans.position.y, EndPoint.z));
    }

    /// <summary>
    /// Starts the timer that the subclasses measure their duration and movement windows from.
    /// Horizontal speed starts at 0 rather than the passed-in value, while vertical speed starts
    /// from StartVerticleSpeed.
    /// </summary>
    public void StartFlyState()
    {
        StateStartTm = Time.time;
        TargetHorizontalSpeed = curJumpAction.HorizontalSpeed;
        TargetVerticleSpeed = curJumpAction.VerticleSpeed;
        HorizontalSpeed = 0;
        VerticleSpeed = StartVerticleSpeed;
        AccelerationStartTm = curJumpAction.AccStartTm;
        AccelerationEndTm = curJumpAction.AccEndTm;
        HorizontalAccelerationSpeed = curJumpAction.HAccSpeed;
        VerticalAccelerationSpeed = curJumpAction.VAccSpeed;
        VerticalDis = curJumpAction.VerticleDis;
        // True only when the config value is exactly 1.
        IfSlowDown = curJumpAction.IfSlowDown == 1;
        ToTargetSpeedTm = curJumpAction.ToTagetSpeedTm;

        controller.AnimState.SetAction(curJumpAction.ActionID);
        // A shaketype of 0 means no camera shake.
        if (curJumpAction.shaketype != 0)
        {
            SkillManager.ShakeCamera(curJumpAction.shaketype);
        }
        // The effect plays only when both the effect name and the bind parent are non-empty.
        if (!string.IsNullOrEmpty(curJumpAction.effectname) && !string.IsNullOrEmpty(curJumpAction.effectbindparent))
        {
            SkillManager.PlayEffectWithName(curJumpAction.effectname, curJumpAction.effectbindparent, controller, 0);
        }
    }
    /// <summary>
    /// The base state does nothing and reports itself finished at once; each subclass overrides
    /// this with its phase logic.
    /// </summary>
    public virtual bool UpdateFlyState()
    {
        return true;
    }
    /// <summary>
    /// Updates speeds only. Subclasses call this first and then move the transform by the new
    /// HorizontalSpeed.
    /// </summary>
    public virtual void UpdatePos()
    {
        this.ToTargetSpeedF();
        this.AccelerationSpeedF();
    }
    /// <summary>
    /// Only marks the state over; UpdateFlyState reports true on the following call, not on the
    /// current one.
    /// </summary>
    public void ExitCurState()
    {
        IsStateOver = true;
    }

    #region CheckForward
    public float CheckForwardObstacleDis;//检测前进方向障碍物的距离范围
    RaycastHit ray;
    /// <summary>
    /// 移动前检查向前方向是否有障碍物，如果有则阻塞移动
    /// </summary>
    /// <returns></returns>
    public bool CheckForWardHasObstacleToMove(Vector3 origin)
    {
        Vector3 rayDir = controller.CacheTrans.forward;

        // Casts from the proposed destination rather than the current position, forward up to
        // CheckForwardObstacleDis (0.8) against the fixed layer mask. A hit blocks that frame's
        // horizontal step. The hit lands in the shared ray field, which ReturnPlayerToObsDistance
        // also overwrites.
        if (Physics.Raycast(origin, rayDir, out ray, this.CheckForwardObstacleDis, 4390912))
        {
            return true;

        }
        return false;
    }
    #endregion
    /// <summary>
    /// Latching flags, one per special jump id. Each is set once the speed nears its maximum and is
    /// never cleared within this object, so from then on the speed eases toward the minimum.
    /// </summary>
    bool isSprintSlowDown = false;
    bool isturnAroundSlowdown = false;
    bool DrivelegSlowdown = false;

    /// <summary>
    /// 飞行到目标速度过渡
    /// </summary>
    public void ToTargetSpeedF()
    {
    }

    /// <summary>
    /// 水平速度加速
    /// </summary>
    public void AccelerationSpeedF()
    {
        // Ids 203, 204 and 303 ease toward a maximum read from PlayController, then toward a
        // minimum. Lerp closes a fraction deltaTime × changeSpeed of the remaining gap each frame.
        // With max 10, speed 0 and fraction 0.1, the speed goes 1, 1.9, 2.71 and so on, and once
        // it passes 9.5 the flag latches.
        if (curJumpAction.JumpId == 203)
        {
            if (!isSprintSlowDown)
            {
                // Mathf.Lerp clamps its factor to 1, so a long frame or a large change speed
                // reaches the maximum in one step.
                HorizontalSpeed = Mathf.Lerp(HorizontalSpeed, PlayController.Instance.sprintMaxSpeed, Time.deltaTime * PlayController.Instance.sprintChangeSpeed);
            }
            else
            {
                HorizontalSpeed = Mathf.Lerp(HorizontalSpeed, PlayController.Instance.sprintMinSpeed, Time.deltaTime * PlayController.Instance.sprintChangeSpeed);
            }

            // Tests max minus speed, so the flag also latches when the speed is already above the
            // maximum.
            if (PlayController.Instance.sprintMaxSpeed - HorizontalSpeed < 0.5f)
            {
                isSprintSlowDown = true;
            }
        }
        else if (curJumpAction.JumpId == 204)
        {
            if (!isturnAroundSlowdown)
            {
                HorizontalSpeed = Mathf.Lerp(HorizontalSpeed, PlayController.Instance.turnAroundMaxSpeed, Time.deltaTime * PlayController.Instance.turnAroundChangeSpeed);
            }
            else
            {
                HorizontalSpeed = Mathf.Lerp(HorizontalSpeed, PlayController.Instance.turnAroundMinSpeed, Time.deltaTime * PlayController.Instance.turnAroundChangeSpeed);
            }

            if (PlayController.Instance.turnAroundMaxSpeed - HorizontalSpeed < 0.5f)
            {
                isturnAroundSlowdown = true;
            }
        }
        else if (curJumpAction.JumpId == 303)
        {
            if (!DrivelegSlowdown)
            {
                HorizontalSpeed = Mathf.Lerp(HorizontalSpeed, PlayController.Instance.DrivelegMaxSpeed, Time.deltaTime * PlayController.Instance.DrivelegChangeSpeed);
            }
            else
            {
                HorizontalSpeed = Mathf.Lerp(HorizontalSpeed, PlayController.Instance.DrivelegMinSpeed, Time.deltaTime * PlayController.Instance.DrivelegChangeSpeed);
            }

            if (PlayController.Instance.DrivelegMaxSpeed - HorizontalSpeed < 0.5f)
            {
                DrivelegSlowdown = true;
            }
        }



        else
        {
            // Any id not handled above holds the speed at the config's HorizontalSpeed, rewritten
            // on every frame.
            HorizontalSpeed = TargetHorizontalSpeed;
        }
    }
    /// <summary>
    /// 根据当前时间值插值速度
    /// </summary>
    /// <param name="current"></param>
    /// <param name="target"></param>
    /// <param name="totaltm"></param>
    /// <param name="deltatm"></param>
    /// <returns></returns>
    public float GetSpeedByTm(float current, float target, float totaltm, float deltatm)
    {
        // Steps current linearly so that it would reach target after totaltm. For example, current
        // 0, target 10, totaltm 2 and deltatm 0.5 give 2.5. When less than one step of time
        // remains, it returns target directly instead of overshooting.
        if (totaltm < deltatm)
        {
            return target;
        }
        return current + ((target - current) / totaltm) * deltatm;
    }

    #region CheckUp
    public float CheckForwardObstacleDisToUp;//检测上升时前进方向障碍物的距离范围
    RaycastHit ray1;
    /// <summary>
    /// 移动前检查向前方向是否有障碍物，如果有则阻塞移动
    /// </summary>
    /// <returns></returns>
    public bool CheckForWardHasObstacleToUp(Vector3 origin)
    {
        Vector3 rayDir = controller.CacheTrans.forward;

        // Same cast as the move check, but longer (CheckForwardObstacleDisToUp, 1.5) and stored in
        // its own ray1 field. FlyStateFly calls it from the current position to end its phase when
        // something is close ahead.
        if (Physics.Raycast(origin, rayDir, out ray1, this.CheckForwardObstacleDisToUp, 4390912))
        {
            return true;

        }
        return false;
    }
    #endregion
    /// <summary>
    /// A value of 0 means not yet computed. CheckFlyToDown fills it on its first call, and
    /// FlyStateDown resets it to 0 once finished.
    /// </summary>
    public float CheckFlyToDownDis;//落地时检查距离范围
    /// <summary>
    /// 检查玩家是否需要切换下落状态
    /// </summary>
    /// <returns>true为需要切换到下落状态 false不需要</returns>
    public bool CheckFlyToDown(Vector3 curTrans)
    {
        // Computes the threshold while it is still 0. With at least 2 × downDefaultDistance left
        // to the end, it uses downDefaultDistance, switching to downMinDistance when an obstacle
        // lies between the player and the end within that distance of the end. Closer in, it uses
        // half the remaining distance, switching to downMinDistance when an obstacle sits in the
        // half nearer the end. Example: with downDefaultDistance 2, 10 to go and an obstacle at 3,
        // 10 ≥ 4 and 10 − 3 = 7 > 2, so the threshold is 2.
        if (PlayController.Instance != null && this.CheckFlyToDownDis == 0)
        {
            if (this.ReturnPlayerToEndPointDistance2D() >= PlayController.Instance.downDefaultDistance * 2)
            {
                if (this.ReturnPlayerToObsDistance() < this.ReturnPlayerToEndPointDistance2D())
                {
                    if (this.ReturnPlayerToEndPointDistance2D() - this.ReturnPlayerToObsDistance() > PlayController.Instance.downDefaultDistance)
                    {
                        this.CheckFlyToDownDis = PlayController.Instance.downDefaultDistance;
                    }
                    else
                    {
                        this.CheckFlyToDownDis = PlayController.Instance.downMinDistance;
                    }
                }
                else
                {
                    this.CheckFlyToDownDis = PlayController.Instance.downDefaultDistance;
                }
            }
            else
            {
                if (this.ReturnPlayerToObsDistance() < this.ReturnPlayerToEndPointDistance2D())
                {
                    if (this.ReturnPlayerToEndPointDistance2D() - this.ReturnPlayerToObsDistance() > this.ReturnPlayerToEndPointDistance2D() / 2)//人物到障碍物的距离比人物到终点距离小一半
                    {
                        this.CheckFlyToDownDis = this.ReturnPlayerToEndPointDistance2D() / 2;
                    }
                    else
                    {
                        this.CheckFlyToDownDis = PlayController.Instance.downMinDistance;
                    }
                }
                else
                {
                    this.CheckFlyToDownDis = this.ReturnPlayerToEndPointDistance2D() / 2;
                }
            }
        }
        Vector2 pos2D = new Vector2(curTrans.x, curTrans.z);
        Vector2 end2D = new Vector2(EndPoint.x, EndPoint.z);
        // Compares horizontal distance from the passed position, so the height difference to the
        // end point is ignored.
        if (Vector2.Distance(pos2D, end2D) < this.CheckFlyToDownDis)
        {
            return true;
        }
        return false;
    }
    public float CheckArriveDis;//飞行结束检查范围
    /// <summary>
    /// 检查玩家是否到达指定点
    /// </summary>
    /// <returns>true已经到目标点 false还未到达</returns>
    public bool CheckArrived()
    {
        Vector3 curTrans = controller.CacheTrans.position;
        // Uses full 3D distance, unlike the horizontal checks, so the height must also be within
        // 0.1 of EndPoint.
        if (Vector3.Distance(curTrans, EndPoint) < CheckArriveDis)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 返回当前位置与终点位置垂直方向距离差
    /// </summary>
    /// <returns></returns>
    public float ReturnPlayerToEndPointDistance2D_y()
    {
        return Mathf.Abs(controller.CacheTrans.position.y - EndPoint.y);
    }
    /// <summary>
    /// 返回当前位置与终点位置水平方向距离（2D）
    /// </summary>
    /// <returns></returns>
    public float ReturnPlayerToEndPointDistance2D()
    {
        Vector3 curTrans = controller.CacheTrans.position;
        Vector2 pos2D = new Vector2(curTrans.x, curTrans.z);
        Vector2 end2D = new Vector2(EndPoint.x, EndPoint.z);

        return Vector2.Distance(pos2D, end2D);
    }
    /// <summary>
    /// 返回当前位置与前方障碍物位置水平方向距离（2D）
    /// </summary>
    /// <returns></returns>
    public float ReturnPlayerToObsDistance()
    {
        Vector3 curTrans = controller.CacheTrans.position;
        Vector3 ResTrans;
        Vector3 rayDir = controller.CacheTrans.forward;
        // Casts from the current position up to 100 and returns the horizontal distance to the
        // hit. With no hit it returns 100, so a missing obstacle compares as farther than any end
        // point under 100 away.
        if (Physics.Raycast(curTrans, rayDir, out ray, 100, 4390912))
        {
            Vector2 pos2D = new Vector2(curTrans.x, curTrans.z);
            Vector2 res2D;
            ResTrans = ray.point;
            res2D = new Vector2(ResTrans.x, ray.point.z);
            return Vector2.Distance(pos2D, res2D);
        }
        else
        {
            return 100;
        }
    }
}
/// <summary>
/// Rising phase that moves forward by HorizontalSpeed and up by any positive VerticleSpeed each
/// frame. It ends after the configured total time, or once it is within CheckFlyToDownDis of the
/// end horizontally.
/// </summary>
public class FlyStateUp : FlyStateBase
{
    public FlyStateUp(JumpActionConfig _jumpaction, BaseController _controller, Vector3 _endpos,
        float _curHSpeed, float _curVSpeed, System.Action<float> _OnHSpeedChanged, System.Action<float> _OnVSpeedChanged)
        : base(_jumpaction, _controller, _endpos, _curHSpeed, _curVSpeed, _OnHSpeedChanged, _OnVSpeedChanged)
    {

    }
    public override bool UpdateFlyState()
    {
        if (!IsStateOver)
        {
            this.UpdatePos();
            float tm = Time.time;
            // Both exit checks run in the same frame, either one is enough, and the method still
            // returns false on this frame.
            if (this.curJumpAction.JumpActionTotalTime + StateStartTm < tm)
            {
                this.ExitCurState();
            }
            if (CheckFlyToDown(controller.CacheTrans.position))
            {
                ExitCurState();
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    public override void UpdatePos()
    {
        base.UpdatePos();
        Vector3 moveTgUpdatePos = controller.CacheTrans.position;
        Vector3 moveToPos = moveTgUpdatePos + controller.CacheTrans.forward * HorizontalSpeed * Time.deltaTime;
        // Only the horizontal step is blocked by an obstacle; the vertical rise below still
        // applies.
        if (!CheckForWardHasObstacleToMove(moveToPos))
        {
            controller.CacheTrans.position = moveToPos;
        }
        // A zero or negative vertical speed leaves the height unchanged, so this method never
        // lowers the character. The rise follows the transform's up axis.
        if (VerticleSpeed > 0)
        {
            controller.CacheTrans.position += controller.CacheTrans.up * VerticleSpeed * Time.deltaTime;
        }
    }

}
/// <summary>
/// Level flight phase with horizontal movement only, paused during the config's cannot-move window.
/// It ends on total time, on an obstacle within CheckForwardObstacleDisToUp ahead, or on reaching
/// the descent threshold.
/// </summary>
public class FlyStateFly : FlyStateBase
{
    public FlyStateFly(JumpActionConfig _jumpaction, BaseController _controller, Vector3 _endpos,
        float _curHSpeed, float _curVSpeed, System.Action<float> _OnHSpeedChanged, System.Action<float> _OnVSpeedChanged)
        : base(_jumpaction, _controller, _endpos, _curHSpeed, _curVSpeed, _OnHSpeedChanged, _OnVSpeedChanged)
    {

    }
    public override bool UpdateFlyState()
    {
        if (!IsStateOver)
        {
            bool cantMove = false;
            // Both window bounds are exclusive and relative to StateStartTm. For example, start 5
            // with a window of 0.2 to 0.5 freezes movement for times strictly between 5.2 and 5.5.
            // Timers and exit checks keep running while frozen.
            if (StateStartTm + curJumpAction.CanNotMoveStartTm < Time.time && StateStartTm + curJumpAction.CanNotMoveEndTm > Time.time)
            {
                cantMove = true;
            }
            if (!cantMove)
            {
                this.UpdatePos();
            }

            float tm = Time.time;
            if (this.curJumpAction.JumpActionTotalTime + StateStartTm < tm)
            {
                this.ExitCurState();
            }
            if (CheckForWardHasObstacleToUp(controller.CacheTrans.position) || CheckFlyToDown(controller.CacheTrans.position))
            {
                ExitCurState();
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    public override void UpdatePos()
    {
        base.UpdatePos();
        Vector3 moveTgUpdatePos = controller.CacheTrans.position;
        Vector3 moveToPos = moveTgUpdatePos + controller.CacheTrans.forward * HorizontalSpeed * Time.deltaTime;
        if (!CheckForWardHasObstacleToMove(moveToPos))
        {
            controller.CacheTrans.position = moveToPos;
        }
    }

}
/// <summary>
/// Descent phase whose motion depends on the jump id: a gravity arc to the end point for 401 to 403
/// and 407, an accelerating straight dash for 404 to 406, and only speed updates for other ids.
/// Arriving within CheckArriveDis of EndPoint ends the phase and sets PlayController's flight
/// flags.
/// </summary>
public class FlyStateDown : FlyStateBase
{
    public Vector3 TargetEndPos;
    public FlyStateDown(JumpActionConfig _jumpaction, BaseController _controller, Vector3 _endpos,
        float _curHSpeed, float _curVSpeed, System.Action<float> _OnHSpeedChanged, System.Action<float> _OnVSpeedChanged)
        : base(_jumpaction, _controller, _endpos, _curHSpeed, _curVSpeed, _OnHSpeedChanged, _OnVSpeedChanged)
    {
        speed = Vector3.zero;
        gravity = Vector3.zero;
        tempPos = Vector3.zero;
        isFirstIn = true;
        TargetEndPos = TerrainWorldManager.JumpRayCast(EndPoint);

    }
    /// <summary>
    /// Flight time of the current arc; 0 means the next UpdatePos computes a fresh arc from the
    /// current position.
    /// </summary>
    private float time;
    private Vector3 pointStartDown;
    private Vector3 pointEnd;
    private Vector3 speed;
    private Vector3 gravity;
    private Vector3 tempPos;
    /// <summary>
    /// Seconds elapsed along the current arc, used to build the gravity velocity.
    /// </summary>
    private float dTime;
    /// <summary>
    /// Stays true until the dash branch has captured its start point and direction.
    /// </summary>
    private bool isFirstIn;
    /// <summary>
    /// Current dash speed, raised each frame by downSprintAccelerate.
    /// </summary>
    private float v0;
    public override bool UpdateFlyState()
    {
        if (!IsStateOver)
        {
            // Movement runs only until CanMoveTime after the start (inclusive), but the timeout
            // and arrival checks keep running afterward.
            if (curJumpAction.CanMoveTime + StateStartTm >= Time.time)
            {
                this.UpdatePos();
            }

            float tm = Time.time;
            if (this.curJumpAction.JumpActionTotalTime + StateStartTm < tm)
            {
                this.ExitCurState();
            }
            if (CheckArrived())
            {
                ExitCurState();
                // These flags on the shared PlayController change only when the end point is
                // reached, not when the phase times out.
                PlayController.Instance.isStartFly = false;
                PlayController.Instance.isEndFly = true;
            }
            return false;
        }
        else
        {
            // Runs on every call after the phase ends, clearing the cached descent threshold.
            this.CheckFlyToDownDis = 0;
            return true;
        }
    }
    public override void UpdatePos()
    {
        base.UpdatePos();
        if ((curJumpAction.JumpId >= 401 && curJumpAction.JumpId <= 403) || curJumpAction.JumpId == 407)
        {
            // The first frame of an arc only computes it and does not move. Time is distance over
            // shotSpeed, and the initial vertical velocity is Δy/t − ½·g·t, so that constant
            // acceleration g brings the height to pointEnd's after t. Example: distance 10 and
            // shotSpeed 5 give t = 2; with Δy = −2 and g = −10, vy = −1 + 10 = 9.
            if (time == 0)
            {
                pointStartDown = controller.CacheTrans.position;
                pointEnd = EndPoint;
                tempPos = controller.CacheTrans.position;

                //瞬时速度S位移 V速度 T时间 V=S/T
                time = Vector3.Distance(pointStartDown, pointEnd) / PlayController.Instance.shotSpeed;
                //计算出2点之间 X Y Z轴 上每一秒的运动速度 已知运动时间加起始点与结束点(V=S/T)
                speed = new Vector3((pointEnd.x - pointStartDown.x) / time, (pointEnd.y - pointStartDown.y) / time - 0.5f * PlayController.Instance.g * time, (pointEnd.z - pointStartDown.z) / time);
                // Gravity velocity restarts at zero for each arc.
                gravity = Vector3.zero;
            }
            else
            {
                //每帧增加一个自由落体的速度 V=gt
                gravity.y = PlayController.Instance.g * (dTime += Time.deltaTime);
                // dTime was advanced inside the line above, so gravity includes this frame's time.
                // The step adds the arc velocity and the gravity velocity together.
                tempPos += (speed + gravity) * Time.deltaTime;

                // Compares against the y of the point TerrainWorldManager.JumpRayCast returns for
                // this x and z queried from height 10, with a 0.05 margin.
                Vector3 correctTempPos = TerrainWorldManager.JumpRayCast(new Vector3(tempPos.x, 10, tempPos.z));
                if (tempPos.y <= correctTempPos.y + 0.05f)
                {
                    // Resetting time makes the next frame start a new arc from the touch-down
                    // point. A SpecialType of 6 instead snaps to EndPoint and ends the phase.
                    time = 0;
                    dTime = 0;

                    if (curJumpAction.SpecialType == 6)
                    {
                        tempPos = EndPoint;
                        ExitCurState();
                    }

                }
                // Written on every frame after the arc's first, including the snapped EndPoint.
                controller.CacheTrans.position = tempPos;

            }
        }
        else if (curJumpAction.JumpId >= 404 && curJumpAction.JumpId <= 406)
        {
            // Captures the unit direction to EndPoint once and starts the speed at
            // downSprintSpeed; this frame does not move.
            if (isFirstIn)
            {
                pointStartDown = controller.CacheTrans.position;
                pointEnd = EndPoint;
                this.speed = (pointEnd - pointStartDown).normalized;
                v0 = PlayController.Instance.downSprintSpeed;
                tempPos = controller.CacheTrans.position;
                isFirstIn = false;
            }
            else
            {

                // Points the transform's up axis opposite the dash direction on every frame.
                controller.CacheTrans.up = -speed;
                // Speed grows linearly. For example, v0 20, acceleration 40 and deltaTime 0.02
                // give 20.8 and a step of 0.416 along the direction.
                v0 += PlayController.Instance.downSprintAccelerate * Time.deltaTime;
                tempPos += v0 * speed * Time.deltaTime;
                Vector3 correctTempPos = TerrainWorldManager.JumpRayCast(new Vector3(tempPos.x, 10, tempPos.z));
                // The dash stops only when within 1 of the JumpRayCast height and SpecialType is
                // 6. The orientation is then restored, the position snapped to EndPoint and
                // isFirstIn re-armed.
                if (tempPos.y <= correctTempPos.y + 1 && curJumpAction.SpecialType == 6)
                {
                    isFirstIn = true;
                    controller.CacheTrans.up = Vector3.up;
                    tempPos = EndPoint;
                    ExitCurState();
                }
                controller.CacheTrans.position = tempPos;
            }
        }

    }


}
