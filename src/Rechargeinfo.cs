/*
 * One row of a data table, filled by column name.
 */
using System;
using UnityEngine;

/// <summary>
/// 充值表的一行
/// </summary>
[Serializable]
public class Rechargeinfo
{

	[ColumnMappingAttribute("id")]
 	public  int id;

	[ColumnMappingAttribute("area")]
 	public  string area;


}
