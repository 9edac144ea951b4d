// Stand-in for NGUI: UIToggle, an on/off button; turning one on turns the others of its group off; onChange runs on every change.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Toggle")]
public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group;

	public bool startsActive;

	public bool optionCanBeNone;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive = true;

	private bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value || optionCanBeNone)
			{
				Set(value);
			}
		}
	}

	private void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	private void OnDisable()
	{
		list.Remove(this);
	}

	private void Start()
	{
		if (mStarted)
		{
			return;
		}
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	private void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
		}
		else if (mIsActive != state)
		{
			if (group != 0 && state)
			{
				for (int i = 0; i < list.Count; )
				{
					UIToggle cb = list[i];
					if (cb != this && cb.group == group)
					{
						cb.Set(false);
					}
					if (list.Count != 0 && i < list.Count && list[i] == cb)
					{
						++i;
					}
				}
			}
			// NGUI also fades its activeSprite checkmark and plays activeAnimation here; this stub
			// only stores the state and runs onChange.
			mIsActive = state;
			UIToggle tog = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = tog;
			}
		}
	}
}
