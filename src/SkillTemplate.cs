/*
 * One row of the skill table, each field filled from the column named in its attribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 技能表的一行
/// </summary>
[Serializable]
public class SkillTemplate
{

	[ColumnMappingAttribute("skillID")]
 	public  int skillID;

	[ColumnMappingAttribute("skillPos")]
 	public  int skillPos;

	/// <summary>
	/// SkillMgr matches this against the skill bar slots' groups so that skills in one group share
	/// a cooldown.
	/// </summary>
	[ColumnMappingAttribute("cdgroup")]
 	public  int cdgroup;

	[ColumnMappingAttribute("HitActionType")]
 	public  int HitActionType;

	[ColumnMappingAttribute("resourceId")]
 	public  int resourceId;


}
