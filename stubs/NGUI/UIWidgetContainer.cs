// Stand-in for NGUI: UIWidgetContainer, the base of UIGrid and UITable: lays its children out on its first frame and again when repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
	public bool hideInactive = true;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				enabled = true;
			}
		}
	}

	protected List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf)
			{
				list.Add(t);
			}
		}
		return list;
	}

	private void Start()
	{
		Reposition();
		enabled = false;
	}

	private void Update()
	{
		Reposition();
		enabled = false;
	}

	public abstract void Reposition();
}
