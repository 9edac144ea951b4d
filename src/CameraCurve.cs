using System;
using UnityEngine;

/// <summary>
/// 相机曲线：totalTm 内按 x/y/z 三条曲线移动镜头
/// </summary>
[Serializable]
public class CameraCurve
{
    public int curveID;

    public float totalTm;

    public AnimationCurve xAnimCurve;

    public AnimationCurve yAnimCurve;

    public AnimationCurve zAnimCurve;
}
