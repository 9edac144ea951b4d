// Stand-in for NGUI: TweenScale, scales its transform from `from` to `to`; with updateTable it repositions the table above it.
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Scale")]
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;

	public Vector3 to = Vector3.one;

	public bool updateTable;

	private UITable mTable;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
		if (updateTable)
		{
			if (mTable == null)
			{
				// Unlike NGUI, which looks at this object itself first, the search starts at its
				// parent.
				Transform t = transform.parent;
				while (t != null && mTable == null)
				{
					mTable = t.GetComponent<UITable>();
					t = t.parent;
				}
				if (mTable == null)
				{
					updateTable = false;
					return;
				}
			}
			mTable.repositionNow = true;
		}
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
