/*
 * Moves a value linearly from start to end over a time span, calling a callback each frame with
 * the current value. An optional end callback runs when the time is up. It subscribes to
 * SlowPlay.instance.m_update on construction and unsubscribes when it finishes or stop() is
 * called.
 */
using UnityEngine;
using System;
using XLua;

public class numberAddProcess
{
    //记录时间
    private float m_count;
    private float m_time;

    //记录开始值和结束值
    private float m_start;
    private float m_end;
    private float m_speed;

    //结果值
    private float m_now;

    //每次事件,结束事件
    private Action_float m_do;
    private Action m_endDo;

    public numberAddProcess(float start, float end,float time, Action_float do0, Action enddo)
    {
        m_start = start;
        m_end = end;
        m_time = time;
        // Rate per second. For example, 0 to 100 over 2 seconds gives 50.
        m_speed = jianNum(start, m_end)/time;
        m_do = do0;
        m_endDo = enddo;
		m_count = 0;
        SlowPlay.instance.m_update += update;
    }

    /// <summary>
    /// Overridable distance, which the constructor divides by time to get the rate.
    /// </summary>
    virtual protected float jianNum(float start, float end)
    {
        return (end - start);
    }

    private void update()
    {
        m_count += Time.deltaTime;
        if (m_count > m_time)
        {
            // Clamping makes the final call pass exactly the end value. That call comes after the
            // end callback has run.
            m_count = m_time;
            SlowPlay.instance.m_update -= update;
            if (m_endDo!=null)
            {
                m_endDo();
            }
        }
        m_now = m_start + m_speed * m_count;
        m_do(m_now);
    }

    public void stop()
    {
        SlowPlay.instance.m_update -= update;
    }
}
