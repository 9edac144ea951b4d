// Stand-in for the video player plug-in (MediaPlayerCtrl, Easy Movie Texture): no video is decoded; a loaded movie plays to its end on the next frame.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY = 0,
        READY = 1,
        END = 2,
        PLAYING = 3,
        PAUSED = 4,
        STOPPED = 5,
        ERROR = 6
    }

    public delegate void VideoEnd();

    public string m_strFileName;

    public VideoEnd OnEnd;

    MEDIAPLAYER_STATE m_State = MEDIAPLAYER_STATE.NOT_READY;

    bool m_CgShown;

    // The movie screen is shown (the login scene waits for it before loading the next scene behind it).
    public bool IsCgShown { get { return m_CgShown; } }

    public void SetCgShow(bool show)
    {
        m_CgShown = show;
    }

    public MEDIAPLAYER_STATE GetCurrentState() { return m_State; }

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        m_State = MEDIAPLAYER_STATE.READY;
    }

    public void Play()
    {
        if (m_State != MEDIAPLAYER_STATE.NOT_READY)
        {
            m_State = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    public void Stop()
    {
        m_State = MEDIAPLAYER_STATE.STOPPED;
    }

    void Update()
    {
        if (m_State == MEDIAPLAYER_STATE.PLAYING)
        {
            m_State = MEDIAPLAYER_STATE.END;
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
