// Stand-in for NGUI: NGUITools, the hierarchy helpers (children, layers, activation).
using UnityEngine;

/// <summary>
/// Only a handful of NGUI's NGUITools helpers are imitated here.
/// </summary>
public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			go.name = prefab.name;
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static void DestroyChildren(Transform t)
	{
		if (t == null)
		{
			return;
		}
		int childCount = t.childCount;
		while (childCount > 0)
		{
			childCount--;
			Transform child = t.GetChild(childCount);
			child.parent = null;
			// Always uses Destroy, while NGUI's DestroyChildren uses DestroyImmediate outside play
			// mode.
			Object.Destroy(child.gameObject);
		}
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}
