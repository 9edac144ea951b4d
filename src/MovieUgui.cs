/*
 * Plays a named cutscene through a MediaPlayerCtrl. Awake adds the player when none was assigned
 * and routes its end event to OnCgEnd. cgEnd stays false while a clip plays. When the clip ends,
 * the player is hidden and the stored callback runs once.
 */
using System;
using UnityEngine;

/// <summary>
/// 过场动画（CG）播放：在 scrMedia 上播放指定的影片，播完后隐藏并执行回调
/// </summary>
public class MovieUgui : MonoBehaviour
{
    public MediaPlayerCtrl scrMedia;

    /// <summary>
    /// 没有影片在播放
    /// </summary>
    public bool cgEnd = true;

    private Action _onEnd;

    void Awake()
    {
        if (scrMedia == null)
        {
            scrMedia = gameObject.AddComponent<MediaPlayerCtrl>();
        }
        scrMedia.OnEnd = OnCgEnd;
    }

    public void PlayCgWithName(string name, Action onEnd = null)
    {
        // An empty name is ignored, leaving cgEnd and any earlier callback as they were.
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        _onEnd = onEnd;
        cgEnd = false;
        scrMedia.SetCgShow(true);
        scrMedia.Load(name);
        scrMedia.Play();
    }

    private void OnCgEnd()
    {
        cgEnd = true;
        scrMedia.SetCgShow(false);
        // The callback is cleared before it runs, so a callback that starts another clip keeps
        // that clip's new callback.
        Action act = _onEnd;
        _onEnd = null;
        if (act != null)
        {
            act();
        }
    }
}
