/*
 * Serializable row of the opening-activity table, with dataType bound to its column.
 */
using System;
using UnityEngine;

/// <summary>
/// 开服活动表的一行
/// </summary>
[Serializable]
public class NewServerActiveData
{

	[ColumnMappingAttribute("dataType")]
 	public  int dataType;


}
