/*
 * One row of a data table, filled by column name.
 */
using System;
using UnityEngine;

/// <summary>
/// 震动参数表的一行
/// </summary>
[Serializable]
public class ShakeParamConfig
{

	[ColumnMappingAttribute("ShakeLevel")]
 	public  int ShakeLevel;


}
