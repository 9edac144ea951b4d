/*
 * Turns the UI messages OnClick, OnPress, OnDrag and OnDragOut into listener lists that other code
 * can subscribe to. Drag deltas add up from the moment of a press, and when the drag leaves the
 * button the sign of the summed vertical movement sets the swipe direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//技能按钮：把界面的点击、按下、抬起、滑出转成可订阅的事件
public class SkillBtn : MonoBehaviour
{
    public class BtnEvent
    {
        private List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(Action call)
        {
            // Removes only the first matching delegate; a listener added twice is called twice and
            // needs two removals.
            listeners.Remove(call);
        }

        public void Invoke()
        {
            // Invokes a snapshot, so listeners may add or remove listeners during the call without
            // breaking the loop.
            Action[] calls = listeners.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i]();
            }
        }
    }

    //滑出事件带方向：0无 1向上 2向下
    public class SwipeEvent
    {
        private List<Action<int>> listeners = new List<Action<int>>();

        public void AddListener(Action<int> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(Action<int> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(int type)
        {
            // Same snapshot as BtnEvent, so listeners may change the list while it runs.
            Action<int>[] calls = listeners.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i](type);
            }
        }
    }

    public BtnEvent OnBtnClick = new BtnEvent();
    public BtnEvent OnBtnPressed = new BtnEvent();
    public BtnEvent OnBtnUp = new BtnEvent();
    public SwipeEvent OnSwipeOut = new SwipeEvent();

    private Vector2 dragDelta;

    void OnClick()
    {
        OnBtnClick.Invoke();
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Reset on every press, so the swipe direction reflects only the current press.
            dragDelta = Vector2.zero;
            OnBtnPressed.Invoke();
        }
        else
        {
            OnBtnUp.Invoke();
        }
    }

    void OnDrag(Vector2 delta)
    {
        dragDelta += delta;
    }

    void OnDragOut()
    {
        // Only the summed y counts: deltas (0,5) and (0,-2) give 3, so type 1; an exact 0 gives
        // type 0, whatever the x movement.
        int type = 0;
        if (dragDelta.y > 0f)
        {
            type = 1;
        }
        else if (dragDelta.y < 0f)
        {
            type = 2;
        }
        OnSwipeOut.Invoke(type);
    }
}
