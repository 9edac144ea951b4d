/*
 * Serializable row of the model table, mapping its id and bindPoint columns to fields.
 */
using System;
using UnityEngine;

/// <summary>
/// 建模表表的一行
/// </summary>
[Serializable]
public class BaseModelTemplate
{

	[ColumnMappingAttribute("id")]
 	public  int id;

	[ColumnMappingAttribute("bindPoint")]
 	public  string bindPoint;


}
