// Stand-in for NGUI: UIProgressBar, a 0..1 value; onChange runs when it changes.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/NGUI Progress Bar")]
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue != val)
			{
				mValue = val;
				ForceUpdate();
			}
		}
	}

	/// <summary>
	/// Only runs onChange here, while NGUI's version redraws the bar and its setter runs onChange.
	/// </summary>
	public virtual void ForceUpdate()
	{
		UIProgressBar prev = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = prev;
		}
	}
}
