/*
 * Maps bind-point names to their transforms on a character model in the partTransfroms dictionary,
 * together with a remembered hidden flag. StartBindTransform fills the map once. It takes the name
 * and transform pairs listed in a BodyBindTransform component on the same object, or else searches
 * all descendants, inactive ones included, for the 24 names declared as constants. Lookups,
 * destruction and Show calls then work by name. Show records the hidden flag so
 * UpdatePartBindTransform can apply it again after the bind point is searched for under a new
 * transform. ClearPatInfo empties the map before a rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One dictionary entry: the bind transform, which may be null when it was not found, and whether
/// Show or ShowAll last hid it.
/// </summary>
public class PartSubInfo
{
    public Transform trans;
    public bool hide;
}

//部分绑点
public class PartBindTransform
{
    /// <summary>
    /// 头盔
    /// </summary>
    public const string EquipHead = "addon_head";

    /// <summary>
    /// 上臂
    /// </summary>
    public const string EquipUpperArm = "addon_upperarm";
    /// <summary>
    /// 臂膀镶嵌
    /// </summary>
    public const string EquipArm = "addon_arm";
    /// <summary>
    /// 右手武器
    /// </summary>
    public const string EquipRightHand = "addon_righthand";
    /// <summary>
    /// 左手武器
    /// </summary>
    public const string EquipLeftHand = "addon_lefthand";
    /// <summary>
    /// 时装
    /// </summary>
    public const string EquipBack = "addon_back";
    /// <summary>
    /// 头顶上的信息(称号，昵称，buff，血条, 宠物等）
    /// </summary>
    public const string EquipName = "name";

    /// <summary>
    /// 虚拟胸口
    /// </summary>
    public const string EquipChest = "effect_chest";

    /// <summary>
    /// 虚拟根节点
    /// </summary>
    public const string EquipRoot = "effect_root";

    /// <summary>
    /// 左脚底
    /// </summary>
    public const string EquipLeftfoot = "effect_leftfoot";

    /// <summary>
    /// 右脚底
    /// </summary>
    public const string EquipRightfoot = "effect_rightfoot";

    /// <summary>
    /// 中间点，可以同时显示全部人物
    /// </summary>
    public const string EquipWhole = "effect_whole";

    /// <summary>
    /// 武器，模型小目录需要改名
    /// </summary>
    public const string EquipWeapon = "effect_point_fire";

    /// <summary>
    /// 大头特效点
    /// </summary>
    public const string EquipEffectHead = "effect_head"; 

    /// <summary>
    /// 右手武器特效点
    /// </summary>
    public const string EquipEffectRightHand = "effect_righthand"; 

    /// <summary>
    /// 左手武器特效点
    /// </summary>
    public const string EquipEffectLeftHand = "effect_lefthand";

    /// <summary>
    /// 剑翼右肩点
    /// </summary>
    public const string EquipShoulderRight = "effect_rightshoulder";

    /// <summary>
    /// 剑翼左肩点
    /// </summary>
    public const string EquipShoulderLeft = "effect_leftshoulder";

    /// <summary>
    /// 右大臂武器绑点
    /// </summary>
    public const string EquipEffectRightArm = "effect_rightarm";

    /// <summary>
    /// 左大臂武器绑点
    /// </summary>
    public const string EquipEffectLeftArm = "effect_leftarm"; 

    /// <summary>
    /// 羽箭插点
    /// </summary>
    public const string EquipQuiver = "addon_quiver";

    /// <summary>
    /// 坐骑绑点 
    /// </summary>
    public const string MountBinding = "horse";
    
    /// <summary>
    /// 左手武器背上点
    /// </summary>
    public const string EquipLeftHandBack = "addon_lefthand_back";

    /// <summary>
    /// 翅膀绑点 
    /// </summary>
    public const string WingBindPoint = "Bip001 Spine1";

	/// <summary>
	/// Keyed by bind-point name; the initial capacity of 24 matches the number of searched names.
	/// </summary>
	public Dictionary<string, PartSubInfo> partTransfroms;
	public PartBindTransform()
	{
        partTransfroms = new Dictionary<string, PartSubInfo>(24);
	}

    public void ClearPatInfo()
    {
        partTransfroms.Clear();
    }

	/// <summary>
	/// Returns the bind point's own object, not a child under it; an unknown name gives null
	/// silently, while a known name whose transform is missing logs a message before giving null.
	/// </summary>
	public GameObject GetPartObject(string partName)
	{
		if (partTransfroms == null) return null;
        PartSubInfo info;
        if (!partTransfroms.TryGetValue(partName,out info))
        {
            return null;
        }
        if (info == null || info.trans == null)
        {
            Debug.Log("!!! no " + partName + " part bind trans");
            return null;
        }
        return info.trans.gameObject;
	}

    public void DestroyPartObject(string partName, string childname = null)
	{
        // A null or empty childname removes all top-level children of the bind point, and their
        // own children go with them.
        if (string.IsNullOrEmpty(childname)) {
            GameObject go = GetPartObject(partName);
            if (go != null && go.transform != null)
            {
                int chc = go.transform.childCount;  //遍历所有child, 删除挂点下绑定之所有顶级之物件 
                // Object.Destroy is delayed until after the current Update loop, so childCount and
                // GetChild(i) stay stable while this loop runs.
                for (int i = 0; i < chc; i++)
                {
                    GameObject.Destroy(go.transform.GetChild(i).gameObject);
                }
            }
        }
        else
        {
            GameObject go = GetPartObject(partName);
            if (go != null && go.transform != null)
            {
                int chc = go.transform.childCount;  //遍历所有child, 删除挂点下绑定之所有有指定名称(子字串)的顶级物件 
                for (int i = 0; i < chc; i++)
                {
                    // Substring match on the child's name, so childname fx removes children named
                    // fx_01 and hit_fx alike.
                    if (go.transform.GetChild(i).name.IndexOf(childname) != -1)
                    {
                        GameObject.Destroy(go.transform.GetChild(i).gameObject);
                    }
                }
            }
        }
	}

	public void StartBindTransform(Transform transform)
	{
        // Only the object itself is checked for the component; when it has entries, the listed
        // pairs are used as given and no search runs.
        BodyBindTransform bindTransform = transform.GetComponent<BodyBindTransform>();
        if (bindTransform != null && bindTransform.infos != null && bindTransform.infos.Count > 0)
        {
            for (int i = 0; i < bindTransform.infos.Count; i++)
            {
                PartSubInfo subInfo = new PartSubInfo();
                subInfo.trans = bindTransform.infos[i].bindtrans;
                subInfo.hide = false;
                // Indexer assignment: a name listed twice keeps its last transform, and any name
                // may be used, not only the constants.
                partTransfroms[bindTransform.infos[i].name] = subInfo;
            }
        }
        else
        {
            // Passing true includes inactive descendants, so hidden bind points are still found.
            Transform[] childrenTransforms = transform.GetComponentsInChildren<Transform>(true);
            string[] mats = new string[]
            {
                EquipHead,
                EquipUpperArm,
                EquipArm,
                EquipRightHand,
                EquipLeftHand,
                EquipBack,
                EquipName,
                EquipChest,
                EquipRoot,
                EquipLeftfoot,
                EquipRightfoot,
                EquipWhole,
                EquipWeapon,
                EquipEffectHead,
                EquipEffectRightHand,
                EquipEffectLeftHand,
                EquipShoulderRight,
                EquipShoulderLeft,
                EquipEffectRightArm,
                EquipEffectLeftArm,
                EquipQuiver,
                MountBinding,
                EquipLeftHandBack,
                WingBindPoint
            };

            // Every name gets an entry, with a null transform when it is not found; Add throws on
            // a key that is already present, so the map must be empty before this branch runs, for
            // example after ClearPatInfo.
            for (int i = 0; i < mats.Length; i++)
            {
                PartSubInfo subInfo = new PartSubInfo();
                subInfo.trans = FindChildDeep(mats[i], childrenTransforms);
                subInfo.hide = false;
                partTransfroms.Add(mats[i], subInfo);
            }
        }
	}

    /// <summary>
    /// Only names already in the map are refreshed: the transform is searched for again under the
    /// given root, and the hidden flag recorded by Show is applied to it.
    /// </summary>
    public void UpdatePartBindTransform(string partName, Transform transform)
    {
        if (!partTransfroms.ContainsKey(partName))
        {
            return;
        }

        Transform[] childrenTransforms = transform.GetComponentsInChildren<Transform>(true);
        PartSubInfo subInfo = partTransfroms[partName];
        if (subInfo == null)
        {
            subInfo = new PartSubInfo();
        }

        if (subInfo != null)
        {
            subInfo.trans = FindChildDeep(partName, childrenTransforms);
            if (subInfo.trans != null)
            {
                subInfo.trans.gameObject.SetActive(!subInfo.hide);
            }
        }
    }


	/// <summary>
	/// Exact, case-sensitive name match that returns the earliest array element, or null; the
	/// overload below searches only active objects because it omits includeInactive.
	/// </summary>
	public static Transform FindChildDeep(string name, Transform[] childs)
	{
		foreach (Transform child in childs)
		{
			if (child.name == name)
			{
				return child;
			}
		}
		return null;
	}

	public static GameObject FindChildDeep(string name, GameObject go)
	{
		Transform[] childs = go.GetComponentsInChildren<Transform>();
		foreach (Transform child in childs)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}

    /// <summary>
    /// Returns null for an unknown name, a null entry, or a bind point that was not found.
    /// </summary>
    public Transform GetBindParent(string partName)
    {
        PartSubInfo subInfo;
        if (!partTransfroms.TryGetValue(partName, out subInfo))
        {
            return null;
        }

        if (subInfo == null)
        { 
            return null;
        }

        return subInfo.trans;
    }

    /// <summary>
    /// The hidden flag is stored even when the transform is missing, so a later
    /// UpdatePartBindTransform applies it.
    /// </summary>
    public void Show(string partName, bool flag)
    {
        PartSubInfo subInfo;
        if (!partTransfroms.TryGetValue(partName, out subInfo))
        {
            return;
        }

        if (subInfo == null)
        { 
            return;
        }

        subInfo.hide = !flag;
        if (subInfo.trans != null)
        {
            subInfo.trans.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// Toggles only the direct children and leaves the bind point's hidden flag unchanged, so
    /// UpdatePartBindTransform does not restore this state.
    /// </summary>
    public void ShowChild(string partName, bool flag)
    {
        PartSubInfo subInfo;
        if (!partTransfroms.TryGetValue(partName, out subInfo))
        {
            return;
        }

        if (subInfo == null || subInfo.trans == null)
        { 
            return;
        }
            
        for (int i = 0; i < subInfo.trans.childCount; i++)
        {
            subInfo.trans.GetChild(i).gameObject.SetActive(flag);
        }
    }
    /// <summary>
    /// Applies Show to every entry, recording the same hidden flag on all of them.
    /// </summary>
    public void ShowAll(bool flag)
    {
        foreach (var pair in partTransfroms)
        {
            if (pair.Value == null)
            {
                continue;
            }
            PartSubInfo subInfo = pair.Value;
            subInfo.hide = !flag;
            if (subInfo.trans != null)
            {
                subInfo.trans.gameObject.SetActive(flag);
            }
        }
    }
}
