/*
 * One row of the name table: a surname plus boy and girl name columns, bound by column name.
 */
using System;
using UnityEngine;

/// <summary>
/// 姓氏表的一行
/// </summary>
[Serializable]
public class SurnameLibrary
{

	[ColumnMappingAttribute("Surname")]
 	public  string Surname;

	[ColumnMappingAttribute("boy_name")]
 	public  string boy_name;

	[ColumnMappingAttribute("girl_name")]
 	public  string girl_name;


}
