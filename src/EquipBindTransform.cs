/*
 * Finds a character's equipment and effect bind points by exact, case-sensitive name and keeps
 * them in a fixed 16-slot array. StartBindTransform must run first, because the other instance
 * methods read the array it builds. GetEquipObject and DestroyEquipObject treat the first child of
 * a slot as the attached item. UpdateFireBindTransform refreshes only slot 12 after the model
 * changes.
 */
using UnityEngine;

//装备绑定
public class EquipBindTransform
{
    //头盔，翅膀，衣服，右手绑定 左手绑定 背部绑定  , 
    //[0]addon_head
    //[1]addon_upperarm
    //[2]addon_arm
    //[3]addon_righthand
    //[4]addon_lefthand
    //[5]addon_back
    //[6]name
    //[7]effect_chest 衣服位置
    //[8]effect_root
    //[9]effect_leftfoot
    //[10]effect_rightfoot
    //[11]effect_whole 特效放在这里 中间点，可以同时显示全部人物
    //[12]Effect_point_fire 特效放在这里 武器
    public Transform[] equipTransfroms;

	public EquipBindTransform()
	{

	}
	
	/// <summary>
	/// Returns the first child of slot num, or null when the slots are not built, the slot is empty
	/// or it has no children; once built, num must be 0 to 15 or the array index throws.
	/// </summary>
	public GameObject GetEquipObject(int num)
	{
        if (equipTransfroms != null && equipTransfroms[num] != null && equipTransfroms[num].childCount>0)
        {
            return equipTransfroms[num].GetChild(0).gameObject;
        }
		return null;
	}

	/// <summary>
	/// Only the first attached child is destroyed; any further children under the same slot stay.
	/// </summary>
	public void DestroyEquipObject(int num)
	{
		GameObject go = GetEquipObject(num);
		if (go != null)
		{
			GameObject.Destroy(go);
		}
	}

	public void StartBindTransform(Transform transform)
	{
		equipTransfroms = new Transform[16];
		// Without the includeInactive flag, GetComponentsInChildren skips inactive objects and
		// includes the root itself, so a bind point inside an inactive branch stays null.
		Transform[] childrenTransforms = transform.GetComponentsInChildren<Transform>();
		equipTransfroms[0] = FindChildDeep("addon_head", childrenTransforms);
		equipTransfroms[1] = FindChildDeep("addon_upperarm", childrenTransforms);
		equipTransfroms[2] = FindChildDeep("addon_arm", childrenTransforms);
		equipTransfroms[3] = FindChildDeep("addon_righthand", childrenTransforms);
		equipTransfroms[4] = FindChildDeep("addon_lefthand", childrenTransforms);
		equipTransfroms[5] = FindChildDeep("addon_back", childrenTransforms);
		equipTransfroms[6] = FindChildDeep("name", childrenTransforms);
		equipTransfroms[7] = FindChildDeep("effect_chest", childrenTransforms);
		equipTransfroms[8] = FindChildDeep("effect_root", childrenTransforms);
		equipTransfroms[9] = FindChildDeep("effect_leftfoot", childrenTransforms);
		equipTransfroms[10] = FindChildDeep("effect_rightfoot", childrenTransforms);
		equipTransfroms[11] = FindChildDeep("effect_whole", childrenTransforms);
		equipTransfroms[12] = FindChildDeep("Effect_point_fire", childrenTransforms);        //武器挂点
        equipTransfroms[13] = FindChildDeep("effect_head", childrenTransforms);        //大头顶特效点
        equipTransfroms[14] = FindChildDeep("effect_righthand", childrenTransforms);        //大右手特效点
        equipTransfroms[15] = FindChildDeep("effect_lefthand", childrenTransforms);        //大左手特效点            
    }


    /// <summary>
    /// 更新復活(切換復活/死亡狀態)時與火把綁點資訊
    /// </summary>
    public void UpdateFireBindTransform(Transform transform)
    {
        Transform[] childrenTransforms = transform.GetComponentsInChildren<Transform>();
        equipTransfroms[12] = FindChildDeep("Effect_point_fire", childrenTransforms);
    }

	/// <summary>
	/// Linear search: when several transforms share a name, the earliest in the array wins, and
	/// null is returned when none matches.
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
	/// Matches on the stored transforms' own names, so it returns a slot's transform when that bind
	/// point has this name, or null for unknown or unfound names.
	/// </summary>
	public Transform GetBindParent(string name)
	{
		foreach (Transform trans in equipTransfroms)
		{
			if (trans != null && trans.name == name)
			{
				return trans;
			}
		}
		return null;
	}
}
