/*
 * Two timers driven by SlowPlay.instance.m_update. timeCDcontrol runs an action at once, then
 * ignores calls until its cooldown has passed. timeControlOnce runs an action once after a delay
 * unless it is stopped first.
 */
using System;
using UnityEngine;
using XLua;

public class timeCDcontrol
{
    public timeCDcontrol(Action do0, float cd)
    {
        m_do = do0;
        m_cd = cd;
        m_count = 0;
        m_isReady = true;
    }

    private Action m_do;
    private float m_cd;
    private float m_count;
    private bool m_isReady;

    public void calldo()
    {
        if (m_isReady)
        {
            m_isReady = false;
            m_count = 0;
            m_do();
            // Subscribes only during the cooldown. Update unsubscribes itself once the elapsed
            // time exceeds m_cd.
            SlowPlay.instance.m_update += update;
        }
    }

    public void update()
    {
        m_count += Time.deltaTime;
        if (m_count > m_cd)
        {
            m_count = 0;
            m_isReady = true;
            SlowPlay.instance.m_update -= update;
        }
    }

    public void ResetReady()
    {
        // Lets calldo fire again at once, without removing an update subscription that is still
        // running.
        m_isReady = true;
    }
}


/// <summary>
/// Timing starts at construction. For example, num 2 fires on the first frame on which more than
/// two seconds have passed.
/// </summary>
public class timeControlOnce
{
    public timeControlOnce(Action do0, float num)
    {
        m_do = do0;
        m_num = num;
        m_count = 0;
        SlowPlay.instance.m_update += update;
    }

    private Action m_do;
    private float m_num;
    private float m_count;

    public void update()
    {
        m_count += Time.deltaTime;
        if (m_count> m_num)
        {
            m_count = 0;
            m_do();
            SlowPlay.instance.m_update -= update;
        }
    }
    public void stop()
    {
        SlowPlay.instance.m_update -= update;
    }
}
