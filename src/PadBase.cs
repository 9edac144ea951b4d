using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PadBase : MonoBehaviour
{
    // pads that are open now, in the order they were opened
    public static List<PadBase> activePadBaseList = new List<PadBase>();

    // copy of activePadBaseList that stays put while pads are closed one by one;
    // it is taken again when a pad opens and when the last pad has closed
    public static List<PadBase> activePadBaseListClone = new List<PadBase>();

    // pad closed while needCallBack was set: it opens again when the pad opened after it closes
    public static PadBase cachePb;

    // runs instead of reopening cachePb when the pad opened after it closes
    public static Action callback;

    public static bool needCallBack;

    // the pad opened over cachePb / callback
    private static PadBase callbackOwner;

    // a pad that is the only one open: opening it closes the others
    public bool isOne = true;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
        if (activePadBaseList.Remove(this))
        {
            AfterClose();
        }
    }

    public virtual void ShowPad(bool isShow)
    {
        if (isShow)
        {
            if (isOne)
            {
                List<PadBase> others = new List<PadBase>(activePadBaseList);
                for (int i = 0; i < others.Count; i++)
                {
                    if (others[i] != this && others[i] != null)
                    {
                        others[i].ShowPad(false);
                    }
                }
                if ((cachePb != null || callback != null) && callbackOwner == null && cachePb != this)
                {
                    callbackOwner = this;
                }
                if (!activePadBaseList.Contains(this))
                {
                    activePadBaseList.Add(this);
                }
                activePadBaseListClone = new List<PadBase>(activePadBaseList);
                if (WorldManager.Instance != null)
                {
                    WorldManager.Instance.ShowJoyStick(false);
                }
            }
            else if (this is UIToolTipManager && !activePadBaseList.Contains(this))
            {
                // a tip over the open screens: the back key closes it first
                activePadBaseList.Insert(0, this);
            }
            gameObject.SetActive(true);
            return;
        }
        UIToolTipManager tips = this as UIToolTipManager;
        if (tips != null)
        {
            // closing hides the tips; the tip layer stays up for the pop tips
            bool wasListed = activePadBaseList.Remove(this);
            tips.SetToolTipsHide();
            if (wasListed)
            {
                AfterClose();
            }
            return;
        }
        if (!gameObject.activeSelf && !activePadBaseList.Contains(this))
        {
            return;
        }
        if (isOne && needCallBack && cachePb == null && callbackOwner == null)
        {
            needCallBack = false;
            cachePb = this;
        }
        bool listed = activePadBaseList.Remove(this);
        gameObject.SetActive(false);
        if (listed)
        {
            AfterClose();
        }
        if (callbackOwner == this)
        {
            callbackOwner = null;
            Action act = callback;
            PadBase pb = cachePb;
            callback = null;
            cachePb = null;
            needCallBack = false;
            if (act != null)
            {
                act();
            }
            else if (pb != null)
            {
                pb.ShowPad(true);
            }
        }
    }

    public virtual void ShowPad(bool isShow, int type)
    {
        ShowPad(isShow);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    public void DelayAction(float delay, Action action)
    {
        StartCoroutine(DoDelayAction(delay, action));
    }

    private IEnumerator DoDelayAction(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }

    private static void AfterClose()
    {
        if (activePadBaseList.Count == 0)
        {
            activePadBaseListClone = new List<PadBase>();
            if (WorldManager.Instance != null)
            {
                WorldManager.Instance.ShowJoyStick(true);
            }
        }
    }
}
