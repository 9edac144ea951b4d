/*
 * Caches commonly used nodes of a model and clears what is attached to them. Init must run first.
 * It builds the bind-point table through EquipBindTransform, takes the name anchor from that
 * table, and collects the skinned renderers and the body collider from the children. The clear
 * methods work on this cached state and return quietly when it was never set.
 */
using UnityEngine;

//模型上缓存的常用节点：碰撞体、名字挂点、蒙皮、装备挂点
public class CacheModelInfo : MonoBehaviour
{
    public BoxCollider bodyCollider;
    public Transform nameTrans;
    public SkinnedMeshRenderer[] skinnedMeshRenders;
    public EquipBindTransform equipBindTransform;

    //武器挂点与特效挂点在equipBindTransform中的下标
    private static readonly int[] WeaponPoints = { 3, 4, 5 };
    private static readonly int[] EffectPoints = { 7, 8, 9, 10, 11, 12 };

    public void Init()
    {
        equipBindTransform = new EquipBindTransform();
        equipBindTransform.StartBindTransform(transform);
        // Slot 6 of the bind table is the name anchor. When that slot is empty, the model's own
        // transform is used instead.
        nameTrans = equipBindTransform.equipTransfroms[6];
        if (nameTrans == null)
        {
            nameTrans = transform;
        }
        skinnedMeshRenders = GetComponentsInChildren<SkinnedMeshRenderer>();
        bodyCollider = GetComponentInChildren<BoxCollider>();
    }

    //恢复模型本身的蒙皮显示
    public void ClearAllSkin()
    {
        if (skinnedMeshRenders == null)
        {
            return;
        }
        for (int i = 0; i < skinnedMeshRenders.Length; i++)
        {
            if (skinnedMeshRenders[i] != null)
            {
                skinnedMeshRenders[i].enabled = true;
            }
        }
    }

    public void ClearAllWeapon()
    {
        clearPoints(WeaponPoints);
    }

    public void ClearBindingEffects()
    {
        clearPoints(EffectPoints);
    }

    private void clearPoints(int[] points)
    {
        if (equipBindTransform == null || equipBindTransform.equipTransfroms == null)
        {
            return;
        }
        for (int i = 0; i < points.Length; i++)
        {
            Transform point = equipBindTransform.equipTransfroms[points[i]];
            if (point == null)
            {
                continue;
            }
            // Walks the children from the last to the first and destroys each child's GameObject.
            // A point with 3 children visits indices 2, 1 and 0.
            for (int c = point.childCount - 1; c >= 0; c--)
            {
                Destroy(point.GetChild(c).gameObject);
            }
        }
    }
}
