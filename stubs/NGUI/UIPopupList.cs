// Stand-in for NGUI: UIPopupList, a drop-down list of items; value is the chosen one, onChange runs when it changes.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Popup List")]
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem != value)
			{
				mSelectedItem = value;
				UIPopupList prev = current;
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
	}
}
