/*
 * Keeps this UI node at a scene target's world position every frame.
 */
using UnityEngine;

/// <summary>
/// 让UI节点跟随一个场景物体(头顶信息)
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;

    private Transform _trans;

    public void Inital()
    {
        _trans = transform;
        UpdatePos();
    }

    /// <summary>
    /// LateUpdate runs after the target's own Update movement in the same frame, so the node
    /// follows where the target ended up.
    /// </summary>
    private void LateUpdate()
    {
        UpdatePos();
    }

    private void UpdatePos()
    {
        if (target == null)
        {
            return;
        }
        if (_trans == null)
        {
            // The transform is cached lazily in case Inital was not called.
            _trans = transform;
        }
        _trans.position = target.position;
    }
}
