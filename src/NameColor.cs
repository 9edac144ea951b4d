/*
 * One row of the name colour table, with a mapped color column.
 */
using System;
using UnityEngine;

/// <summary>
/// 名字颜色表的一行
/// </summary>
[Serializable]
public class NameColor
{

	[ColumnMappingAttribute("color")]
 	public  string color;


}
