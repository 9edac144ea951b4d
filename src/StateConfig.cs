/*
 * One state-table row, each field bound to its named column.
 */
using System;
using UnityEngine;

/// <summary>
/// 状态表的一行
/// </summary>
[Serializable]
public class StateConfig
{

	[ColumnMappingAttribute("StateClassId")]
 	public  int StateClassId;

	[ColumnMappingAttribute("State_id")]
 	public  int State_id;


}
