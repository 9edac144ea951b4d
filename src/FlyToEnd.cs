/*
 * Runs a multi-point jump as a queue of FlyToPoint legs. The constructor puts the controller in
 * the Jump state, queues one leg per point and starts the first. Each Update call advances the
 * current leg and dequeues the next one when that leg reports completion. Once the queue is empty
 * and the last leg succeeded, the controller returns to idle, a hidden mount is shown and the done
 * callback runs once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞行到终点
/// </summary>
public class FlyToEnd
{
    public Queue<FlyToPoint> flyToPointQuene;//经过的所有点
    public FlyToPoint curFlyToPoint;//当前飞行状态的点
    public bool isFlying = false;//是否开始飞行
    public bool IsSuccess = false;//是否成功
    public System.Action DoneAction = null;//飞行成功回调

    BaseController controller;
    public bool isActive = false;
    /// <summary>
    /// Last state type reported by any leg through OnFlyStateChange; it is handed to each new leg
    /// when that leg starts.
    /// </summary>
    public FlyStateType curFlyStateType;

    public FlyToEnd(List<Vector3> points, System.Action _doneAction, BaseController _controller)
    {
        this.flyToPointQuene = new Queue<FlyToPoint>();
        this.controller = _controller;
        this.controller.ObState = ObjectState.Jump;
        this.flyToPointQuene.Clear();
        for (int i = 0; i < points.Count; i++)
        {
            FlyToPoint flypoint = new FlyToPoint(points[i], this.controller, OnFlyStateChange);
            this.flyToPointQuene.Enqueue(flypoint);
        }

        this.DoneAction = _doneAction;

        this.isFlying = true;
        this.IsSuccess = false;
        this.StartFlyPointProcess();
    }
    /// <summary>
    /// 更新飞行状态
    /// </summary>
    /// <param name="type"></param>
    public void OnFlyStateChange(FlyStateType type)
    {
        this.curFlyStateType = type;
    }

    /// <summary>
    /// 开始飞行流程
    /// </summary>
    public void StartFlyPointProcess()
    {
        // With an empty queue, curFlyToPoint stays on the finished leg, which CheckFlyToEndSuccess
        // then inspects.
        if (this.flyToPointQuene.Count > 0)
        {
            curFlyToPoint = flyToPointQuene.Dequeue();
            if (curFlyToPoint != null)
            {
                curFlyToPoint.StartFlyToPoint(this.curFlyStateType);
            }
        }
    }
    /// <summary>
    /// 飞行驱动逻辑
    /// </summary>
    /// <returns>true 飞行成功,false飞行中</returns>
    public bool Update()
    {
        // Returns true once IsSuccess is set, or whenever isFlying is false.
        if (!IsSuccess)
        {
            if (isFlying)
            {
                // Advancing first lets the final leg's success be seen in the same call.
                this.CheckCurFlyToPointSuccess();
                this.CheckFlyToEndSuccess();
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 检查当前点是否飞行成功
    /// </summary>
    public void CheckCurFlyToPointSuccess()
    {
        if (this.curFlyToPoint != null)
        {
            if (this.curFlyToPoint.Update())
            {
                this.StartFlyPointProcess();
            }
        }
    }
    /// <summary>
    /// 检查整个飞行过程是否飞行成功
    /// </summary>
    public void CheckFlyToEndSuccess()
    {
        if (this.flyToPointQuene.Count == 0 && curFlyToPoint.IsSuccess == true)
        {
            this.isFlying = false;
            this.IsSuccess = true;
            this.controller.ObState = ObjectState.Idel;
            if (this.controller.readyState == eReadyState.HideMount)
            {
                this.controller.ShowMount();
            }
            if (this.DoneAction != null)
            {
                this.DoneAction();
            }
            // Cleared so the callback runs only once; curFlyToPoint is dropped, and Update returns
            // true from the next call on.
            this.DoneAction = null;
            curFlyToPoint = null;
        }
    }
}
