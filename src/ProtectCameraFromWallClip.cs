/*
 * In each LateUpdate, moves the first child straight back along local -Z by m_CurrentDist; other
 * code sets that distance.
 */
using UnityEngine;

//防止摄像机穿墙：保持摄像机在Pivot后方当前距离处
public class ProtectCameraFromWallClip : MonoBehaviour
{
    public float m_CurrentDist;

    void LateUpdate()
    {
        if (transform.childCount == 0)
        {
            return;
        }
        // Only the first child moves; other children keep their positions.
        Transform cam = transform.GetChild(0);
        cam.localPosition = -Vector3.forward * m_CurrentDist;
    }
}
