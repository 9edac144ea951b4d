/*
 * One row of a data table, filled by column name.
 */
using System;
using UnityEngine;

/// <summary>
/// 问答表的一行
/// </summary>
[Serializable]
public class Questions
{

	[ColumnMappingAttribute("id")]
 	public  int id;


}
