/*
 * Collects nine named effect bind transforms from a character model into a fixed array. They come
 * from the serialized list on the model's BodyBindTransform component or, when that is missing,
 * from a search of the model's transforms by name. Callers then look up slots by index, to get or
 * destroy the first object attached, or by transform name.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillBindTransform
{

    public Transform[] equipTransfroms;
    public SkillBindTransform()
    {
    }

    /// <summary>
    /// Returns the first child attached under slot num, or null when the array, the slot or the
    /// child is missing.
    /// </summary>
    public GameObject GetEquipObject(int num)
    {
        if (this.equipTransfroms != null && this.equipTransfroms[num] != null)
        {
            if (this.equipTransfroms[num].childCount > 0)
            {
                return this.equipTransfroms[num].GetChild(0).gameObject;
            }
        }
        return null;
    }

    public void DestroyEquipObject(int num)
    {
        GameObject obj = GetEquipObject(num);
        if(obj != null)
        {
            Object.Destroy(obj);
        }
    }

    public void StartBindTransform(Transform transform)
    {
        // Slot order is fixed: 0 effect_head, 1 effect_root, 2 effect_lefthand, 3
        // effect_righthand, 4 effect_leftfoot, 5 effect_rightfoot, 6 effect_chest, 7 effect_whole,
        // 8 name. A slot stays null when no match is found.
        equipTransfroms = new Transform[9];

        BodyBindTransform bodyBindTransform = transform.GetComponent<BodyBindTransform>();

        if (bodyBindTransform == null || null == bodyBindTransform.infos)
        {
            Debug.LogWarning("角色模型上没有绑定 序列化 绑点的 脚本");

            // GetComponentsInChildren includes the root and, by default, only active transforms.
            Transform[] transforms = transform.GetComponentsInChildren<Transform>();
            equipTransfroms[0] = FindChildDeep("effect_head", transforms);
            equipTransfroms[1] = FindChildDeep("effect_root", transforms);
            equipTransfroms[2] = FindChildDeep("effect_lefthand", transforms);
            equipTransfroms[3] = FindChildDeep("effect_righthand", transforms);
            equipTransfroms[4] = FindChildDeep("effect_leftfoot", transforms);
            equipTransfroms[5] = FindChildDeep("effect_rightfoot", transforms);
            equipTransfroms[6] = FindChildDeep("effect_chest", transforms);
            equipTransfroms[7] = FindChildDeep("effect_whole", transforms);
            equipTransfroms[8] = FindChildDeep("name", transforms);
        }
        else
        {
            equipTransfroms[0] = GetBindTransFromlist("effect_head", bodyBindTransform.infos);
            equipTransfroms[1] = GetBindTransFromlist("effect_root", bodyBindTransform.infos);
            equipTransfroms[2] = GetBindTransFromlist("effect_lefthand", bodyBindTransform.infos);
            equipTransfroms[3] = GetBindTransFromlist("effect_righthand", bodyBindTransform.infos);
            equipTransfroms[4] = GetBindTransFromlist("effect_leftfoot", bodyBindTransform.infos);
            equipTransfroms[5] = GetBindTransFromlist("effect_rightfoot", bodyBindTransform.infos);
            equipTransfroms[6] = GetBindTransFromlist("effect_chest", bodyBindTransform.infos);
            equipTransfroms[7] = GetBindTransFromlist("effect_whole", bodyBindTransform.infos);
            equipTransfroms[8] = GetBindTransFromlist("name", bodyBindTransform.infos);
        }
        
    }

    public Transform GetBindTransFromlist(string bindName, List<BodyBindTransformInfo> infos)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            if(infos[i].name.Equals(bindName))
            {
                return infos[i].bindtrans;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first transform in array order with exactly that name. The implicit bool test
    /// also skips destroyed transforms.
    /// </summary>
    Transform FindChildDeep(string name,Transform[] childs)
    {
        foreach (Transform trans in childs)
        {
            if (!trans || trans.name != name)
                continue;
            return trans;
        }
        return null;
    }

    /// <summary>
    /// 根据传入的骨骼节点名称，返回绑定骨骼的节点
    /// </summary>
    public Transform GetBindParent(string name)
    {
        // Matches the transform's own name, not the name it was registered under in the serialized
        // list.
        foreach (Transform trans in equipTransfroms)
        {
            if (trans && trans.name == name)
                return trans;
        }
        return null;
    }
}
