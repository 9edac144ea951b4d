/*
 * Moves a controller to one point in up, fly and down stages. Each stage is a state object built
 * from the jump config for the controller's Carr and the matching action. Update polls that state
 * every frame; when it reports done, Update starts the next stage with the finished stage's exit
 * speeds, and after the last stage the controller is snapped onto the point. onStateChange hears
 * every stage that is entered, then None on arrival.
 */
using System;
using Cross;
using UnityEngine;

/// <summary>
/// 飞向一个点：起飞、飞行、降落三个阶段
/// </summary>
public class FlyToPoint
{
    public Vector3 point;
    /// <summary>
    /// True once finish has placed the controller; StartFlyToPoint resets it.
    /// </summary>
    public bool IsSuccess = false;

    private BaseController controller;
    private Action<FlyStateType> onStateChange;
    private FlyStateType curType = FlyStateType.None;
    private FlyStateBase curState;

    public FlyToPoint(Vector3 _point, BaseController _controller, Action<FlyStateType> _onStateChange)
    {
        point = _point;
        controller = _controller;
        onStateChange = _onStateChange;
    }

    //从上一个点的飞行阶段接着飞：还在空中则直接飞行，否则先起飞
    public void StartFlyToPoint(FlyStateType lastType)
    {
        IsSuccess = false;
        // Continuing from Up or Fly skips the climb and starts at Fly with zero speeds; None or
        // Down starts a new climb.
        if (lastType == FlyStateType.Up || lastType == FlyStateType.Fly)
        {
            changeState(FlyStateType.Fly, 0f, 0f);
        }
        else
        {
            changeState(FlyStateType.Up, 0f, 0f);
        }
    }

    private void changeState(FlyStateType type, float hSpeed, float vSpeed)
    {
        // The callback fires for the new stage before the config lookup, so when the config is
        // missing, listeners see that stage and then None straight away.
        curType = type;
        if (onStateChange != null)
        {
            onStateChange(type);
        }
        // Callers pass only Up, Fly or Down, so anything other than Up or Fly maps to the down
        // action.
        JumpActionType actionType = type == FlyStateType.Up ? JumpActionType.Up : (type == FlyStateType.Fly ? JumpActionType.fly : JumpActionType.down);
        JumpActionConfig conf = SystemManager.database.GetJumpConfig(controller.Carr, (int)actionType);
        if (conf == null)
        {
            //没有飞行动作配置时直接落到目标点
            curState = null;
            finish();
            return;
        }
        switch (type)
        {
            case FlyStateType.Up:
                curState = new FlyStateUp(conf, controller, point, hSpeed, vSpeed, null, null);
                break;
            case FlyStateType.Fly:
                curState = new FlyStateFly(conf, controller, point, hSpeed, vSpeed, null, null);
                break;
            default:
                curState = new FlyStateDown(conf, controller, point, hSpeed, vSpeed, null, null);
                break;
        }
    }

    //落在目标点上
    private void finish()
    {
        // Places the controller at the point JumpRayCast returns for the target, then reports
        // None.
        controller.CacheTrans.position = TerrainWorldManager.JumpRayCast(point);
        IsSuccess = true;
        curType = FlyStateType.None;
        if (onStateChange != null)
        {
            onStateChange(FlyStateType.None);
        }
    }

    /// <summary>
    /// 返回true表示已到达该点
    /// </summary>
    public bool Update()
    {
        if (IsSuccess)
        {
            return true;
        }
        // Returns false while there is no state yet (before StartFlyToPoint) or while the current
        // stage is still running.
        if (curState == null || !curState.UpdateFlyState())
        {
            return false;
        }
        // The finished stage's speeds seed the next stage so motion carries over: Up hands its
        // speeds to Fly, Fly hands them to Down, and the end of Down calls finish.
        float h = curState.HorizontalSpeed;
        float v = curState.VerticleSpeed;
        if (curType == FlyStateType.Up)
        {
            changeState(FlyStateType.Fly, h, v);
        }
        else if (curType == FlyStateType.Fly)
        {
            changeState(FlyStateType.Down, h, v);
        }
        else
        {
            finish();
        }
        // True only when this frame finished Down, or when a missing config made changeState
        // finish early.
        return IsSuccess;
    }
}
