/*
 * Holds one row of the monster table as plain public fields, marked Serializable. Each field's
 * ColumnMappingAttribute names the table column it is filled from, with the casing kept as
 * written, such as ChangeScale next to scaleSize.
 */
using System;
using UnityEngine;

/// <summary>
/// 怪物表的一行
/// </summary>
[Serializable]
public class Monster
{

	[ColumnMappingAttribute("id")]
 	public  int id;

	[ColumnMappingAttribute("name")]
 	public  string name;

	[ColumnMappingAttribute("type")]
 	public  int type;

	[ColumnMappingAttribute("modelId")]
 	public  int modelId;

	[ColumnMappingAttribute("camp")]
 	public  int camp;

	[ColumnMappingAttribute("ChangeScale")]
 	public  int ChangeScale;

	[ColumnMappingAttribute("scaleSize")]
 	public  float scaleSize;

	[ColumnMappingAttribute("needEquip")]
 	public  int needEquip;

	[ColumnMappingAttribute("monCarr")]
 	public  int monCarr;

	[ColumnMappingAttribute("monSex")]
 	public  int monSex;

	[ColumnMappingAttribute("weaponTpid")]
 	public  int weaponTpid;

	[ColumnMappingAttribute("clothTpid")]
 	public  int clothTpid;

	[ColumnMappingAttribute("fushukind")]
 	public  int fushukind;

	[ColumnMappingAttribute("wpnstronglevel")]
 	public  int wpnstronglevel;

	[ColumnMappingAttribute("wuxunLevel")]
 	public  int wuxunLevel;


}
