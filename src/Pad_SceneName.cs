/*
 * Shows a scene name for a given number of seconds, then hides itself from Update once that time
 * passes.
 */
using UnityEngine;

/// <summary>
/// 进入地图时显示场景名, 几秒后消失
/// </summary>
public class Pad_SceneName : PadBase
{
    public UILabel sceneName;

    private float _hideTime;

    public Pad_SceneName()
    {
        //常驻界面, 打开时不关闭其他面板
        isOne = false;
    }

    public void ShowSceneName(string name, float time)
    {
        sceneName.text = name;
        // Unscaled time, so a changed time scale does not stretch the display.
        _hideTime = Time.unscaledTime + time;
        ShowPad(true);
    }

    private void Update()
    {
        if (Time.unscaledTime >= _hideTime)
        {
            ShowPad(false);
        }
    }
}
