/*
 * Turns the model about its local Y axis as the pointer drags.
 */
using UnityEngine;

/// <summary>
/// 拖动旋转界面里的模型
/// </summary>
public class UIDragRotation : MonoBehaviour
{
    //每像素转的角度
    public float speed = 0.5f;

    public void OnDragObject(Vector2 delta)
    {
        Vector3 angle = transform.localEulerAngles;
        // Dragging 40 pixels right at speed 0.5 turns it 20 degrees the other way; X and Z stay as
        // they are.
        transform.localEulerAngles = new Vector3(angle.x, angle.y - delta.x * speed, angle.z);
    }
}
