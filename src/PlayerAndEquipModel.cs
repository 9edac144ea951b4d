/*
 * One row of a data table; each field takes its value from the column named in its
 * ColumnMappingAttribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家装备建模表的一行
/// </summary>
[Serializable]
public class PlayerAndEquipModel : BaseModelTemplate
{

	[ColumnMappingAttribute("bundlelName")]
 	public  string bundlelName;

	[ColumnMappingAttribute("relatedEquip")]
 	public  int relatedEquip;


}
