/*
 * Tests whether a target lies ahead of a transform, looking only at the horizontal XZ plane. Both
 * tests get the transform's forward direction flattened and normalized by forwardXZ, and they fail
 * when that direction has no horizontal part. They then project the offset to the target onto that
 * direction, against a rectangle or against a distance and half-angle.
 */
using System;
using UnityEngine;

/// <summary>
/// 移动判定：目标是否落在角色前方的矩形区域或视野扇形内（只看水平面 XZ）。
/// </summary>
public class MovementUtility
{
    /// <summary>pos 是否在 trans 正前方宽 width、长 length 的矩形内。</summary>
    public static bool WithinRectangle(Transform trans, float width, float length, Vector3 pos)
    {
        float fx, fz;
        if (!forwardXZ(trans, out fx, out fz))
        {
            return false;
        }
        Vector3 origin = trans.position;
        float dx = pos.x - origin.x;
        float dz = pos.z - origin.z;
        // along is the distance ahead along forward, and side is the signed sideways distance.
        // Example: with forward (0,0,1) and offset (1,0,3), along is 3 and side is 1, which lies
        // inside width 4 and length 5.
        float along = dx * fx + dz * fz;
        float side = dx * fz - dz * fx;
        return along >= 0f && along <= length && Math.Abs(side) <= width / 2f;
    }

    /// <summary>target 是否在 trans 前方视角 fieldOfViewAngle（度）、距离 distance 以内。</summary>
    public static bool WithinSight(Transform trans, float fieldOfViewAngle, float distance, Transform target)
    {
        float fx, fz;
        if (!forwardXZ(trans, out fx, out fz))
        {
            return false;
        }
        Vector3 origin = trans.position;
        Vector3 pos = target.position;
        float dx = pos.x - origin.x;
        float dz = pos.z - origin.z;
        float dist = (float)Math.Sqrt(dx * dx + dz * dz);
        if (dist > distance)
        {
            return false;
        }
        // A target on the same XZ spot has no direction, so it counts as seen.
        if (dist <= 0f)
        {
            return true;
        }
        float cos = (dx * fx + dz * fz) / dist;
        // Rounding can push cos just past ±1, where Acos returns NaN, so it is clamped first.
        // Example: offset (1,0,1) with forward (0,0,1) gives cos 0.707 and 45 degrees, which is
        // visible for any field of view of 90 or more.
        float angle = (float)(Math.Acos(Math.Max(-1f, Math.Min(1f, cos))) * 180.0 / Math.PI);
        return angle <= fieldOfViewAngle / 2f;
    }

    private static bool forwardXZ(Transform trans, out float fx, out float fz)
    {
        Vector3 forward = trans.forward;
        float len = (float)Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
        // A forward pointing straight up or down has zero horizontal length, so both tests return
        // false instead of dividing by zero.
        if (len <= 0f)
        {
            fx = 0f;
            fz = 0f;
            return false;
        }
        fx = forward.x / len;
        fz = forward.z / len;
        return true;
    }
}
