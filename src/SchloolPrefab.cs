/*
 * Fills one entry with a name label, a title sprite and a head sprite: SetValue stores the three
 * strings and applies each one. Every setter skips null or empty values, so the sprite or text
 * shown before stays.
 */
using UnityEngine;

public class SchloolPrefab : MonoBehaviour 
{
	#region Prefab引用
	public UISprite head;
	public UISprite appellation;
	public UILabel name;
	#endregion

	#region Fields
	string _head;
	string _appellation;
	string _name;

	#endregion
	public void Sethead()
	{
		if(!(_head.IsNullOrEmpty()))
		{
			head.spriteName = _head; 
		}
	}

	public void Setappellation()
	{
		if(!(_appellation.IsNullOrEmpty()))
		{
			appellation.spriteName = _appellation; 
		}
	}

	public void Setname()
	{
		if(!(_name.IsNullOrEmpty()))
		{
			name.text = _name; 
		}
	}

	/// <summary>
	/// 设置UI内容
	/// </summary>
	public void SetValue(string name, string appellation, string head)
	{
		_name = name;
		_appellation = appellation;
		_head = head;
		Sethead();
		Setappellation();
		Setname();
	}
}
