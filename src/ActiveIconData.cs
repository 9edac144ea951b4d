/*
 * Serializable row of the activity icon table, with its TaskID column mapped to a field.
 */
using System;
using UnityEngine;

/// <summary>
/// 活动图标表的一行
/// </summary>
[Serializable]
public class ActiveIconData
{

	[ColumnMappingAttribute("TaskID")]
 	public  int TaskID;


}
