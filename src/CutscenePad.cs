/*
 * Skip-button panel: OnClickSkip asks GameManager.Cutscenemgr to end playback, then hides itself
 * whether or not a manager exists.
 */
using UnityEngine;

/// <summary>
/// 过场动画时的遮挡界面, 可跳过
/// </summary>
public class CutscenePad : PadBase
{
    public GameObject btnSkip;

    public CutscenePad()
    {
        //常驻界面, 打开时不关闭其他面板
        isOne = false;
    }

    public void OnClickSkip()
    {
        if (GameManager.Cutscenemgr != null)
        {
            GameManager.Cutscenemgr.JumpCutscene();
        }
        ShowPad(false);
    }
}
