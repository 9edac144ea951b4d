// Stand-in for NGUI: UIInput, an editable text field; onChange runs when its value changes.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Input Field")]
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			string text = value ?? string.Empty;
			if (mValue != text)
			{
				mValue = text;
				if (label != null)
				{
					label.text = mValue;
				}
				UIInput prev = current;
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
