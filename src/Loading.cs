/*
 * Drives a loading bar that survives scene loads. Callers report progress through UpadteStep,
 * which shows the panel and fills the bar. Once step reaches total, it hides the panel and runs
 * three pending one-shot callbacks. A newer instance destroys the older one in Awake, so Instance
 * points at the latest.
 */
using System;
using UnityEngine;

/// <summary>
/// 读条界面（场景中名为 "LoadingPad" 的对象）
/// 切换场景/地图时显示进度，读满后隐藏并执行登记的回调
/// </summary>
public class Loading : MonoBehaviour
{
    private static Loading _instance;

    public static Loading Instance
    {
        get
        {
            return _instance;
        }
    }

    public UIProgressBar progressBar;

    public UILabel percentLabel;

    /// <summary>
    /// 读条结束后执行一次
    /// </summary>
    public Action LoadOverAct;

    private Action _loadingHideAction;

    private Action _loadingAction;

    void Awake()
    {
        // 读条跨场景保留；新场景带来的读条替换旧的
        if (_instance != null && _instance != this)
        {
            // The old panel's OnDestroy runs after _instance is reassigned below, so its check no
            // longer matches and the new instance is kept.
            Destroy(_instance.gameObject);
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// 读条隐藏时执行一次（如显示场景名）
    /// </summary>
    public void SetLoadingHideAction(Action act)
    {
        _loadingHideAction = act;
    }

    /// <summary>
    /// 读条完成时执行一次（如开始过场剧情）
    /// </summary>
    public void SetLoadingAction(Action act)
    {
        _loadingAction = act;
    }

    /// <summary>
    /// 更新进度 step/total；hide 为真时不显示读条界面（同一场景资源的切换）
    /// </summary>
    public void UpadteStep(int step, int total, bool hide = false)
    {
        // A zero or negative total counts as full; e.g. step 45 of total 90 gives 0.5 and the
        // label shows "50%".
        float value = total > 0 ? Mathf.Clamp01((float)step / total) : 1f;
        if (step < total)
        {
            // With hide set the panel is never shown, but completion still runs the callbacks.
            if (!hide && !gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        if (progressBar != null)
        {
            progressBar.value = value;
        }
        if (percentLabel != null)
        {
            percentLabel.text = (int)(value * 100) + "%";
        }
        if (step >= total)
        {
            LoadOver();
        }
    }

    private void LoadOver()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        // Each callback is cleared before it is invoked, so it runs once, and one registered from
        // inside a callback is kept for the next load. The order is loading action, then hide
        // action, then LoadOverAct.
        Action act = _loadingAction;
        _loadingAction = null;
        if (act != null)
        {
            act();
        }
        act = _loadingHideAction;
        _loadingHideAction = null;
        if (act != null)
        {
            act();
        }
        act = LoadOverAct;
        LoadOverAct = null;
        if (act != null)
        {
            act();
        }
    }
}
