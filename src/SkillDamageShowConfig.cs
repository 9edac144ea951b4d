/*
 * One row of a data table, filled by column name.
 */
using System;
using UnityEngine;

/// <summary>
/// 伤害显示表的一行
/// </summary>
[Serializable]
public class SkillDamageShowConfig
{

	[ColumnMappingAttribute("skillId")]
 	public  int skillId;


}
