/*
 * Serializable table of camera curves, an empty array by default rather than null.
 */
using System;
using UnityEngine;

/// <summary>
/// 相机曲线表
/// </summary>
[Serializable]
public class CameraCurveData
{
    public CameraCurve[] cameraCurves = new CameraCurve[0];
}
