/*
 * Slow-motion effect: a cooldown-guarded trigger sets Time.timeScale to 0.06, zooms the main
 * camera from field of view 45 to 35, and schedules restoring normal time and zooming back out.
 */
using UnityEngine;
using System;
using Welrovo.Util;

public class SlowPlay : MonoBehaviour {

    public static SlowPlay instance;
    private timeCDcontrol m_slowplaycd;
    private float initialCameraview = 45;
    private float targetCameraview = 35;
    private float m_totalTime = 1.2f;
    private float m_speedbili = 0.8f;

    private float m_timeScale = 0.06f;
    public Action m_update;

    public void Awake()
    {
        instance = this ;
        // start and bossDie both go through this control instead of calling start0 directly.
        m_slowplaycd = new timeCDcontrol(start0, 4);
    }

    public void start()
    {
        m_slowplaycd.calldo();
    }

    public void bossDie()            //boss死亡
    {
        m_slowplaycd.calldo();
    }

    void start0()
    {
        Time.timeScale = m_timeScale;
        // Durations are multiplied by m_timeScale: 0.06 × 1.2 = 0.072 before stop runs, and 0.06 ×
        // 0.8 = 0.048 for the zoom in.
        new timeControlOnce(stop, m_timeScale * m_totalTime);
        new numberAddProcess(initialCameraview, targetCameraview, m_timeScale * m_speedbili, setCamera0, enddo);
    }

    private void setCamera0(float fieldofview)
    {
        FreeLookCam.Instance.MainCam.fieldOfView = fieldofview;
    }

    void enddo()
    {
        // Waits 0.06 × (1 − 0.8) = 0.012, then zooms back from 35 to 45 over 0.5.
        new timeControlOnce(() =>  new numberAddProcess(targetCameraview, initialCameraview, 0.5f, setCamera0, null), m_timeScale * (1 - m_speedbili));    
    }

    public void stop(){
        Time.timeScale = 1;
    }

    /// <summary>
    /// Restores normal time, makes the cooldown ready again and resets the field of view to 45.
    /// </summary>
    public void SlowPlayReset()
    {
        stop();
        m_slowplaycd.ResetReady();
        setCamera0(initialCameraview);
    }

    public void clear()
    {
        m_update = null;
        SlowPlayReset();
    }

    void Update()
    {
        if (m_update != null)
        {
            m_update();
        }
    }
}
