/*
 * Holds one row of column-mapped data: each public field names its source column through
 * ColumnMappingAttribute, and the constructor hands the new instance to an optional static
 * delegate.
 */
using System;
using XLua;


[System.Serializable]
public class PushMesInfor
{
	private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor;

public PushMesInfor() {
 // With no delegate assigned, every field keeps its default of zero or null.
 if (_c__Hitfix0_ctor != null)
 {
 _c__Hitfix0_ctor.Invoke(this);
 }

}
	[ColumnMappingAttribute(new string[]
	{
		"Id"
	})]
	public int id;

	[ColumnMappingAttribute(new string[]
	{
		"Type"
	})]
	public int type;

	[ColumnMappingAttribute(new string[]
	{
		"Title"
	})]
	public string title;

	[ColumnMappingAttribute(new string[]
	{
		"Content"
	})]
	public string content;

	[ColumnMappingAttribute(new string[]
	{
		"Hour"
	})]
	public int hour;

	[ColumnMappingAttribute(new string[]
	{
		"Minutes"
	})]
	public int minutes;

	[ColumnMappingAttribute(new string[]
	{
		"Seconds"
	})]
	public int seconds;

	public static int Length = 7;
}
