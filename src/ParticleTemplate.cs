/*
 * Describes one particle effect row: its id and model, a trigger type with three parameters, level
 * and attack and defence values, a size string, and the skill ids for default attack, being hit,
 * death and birth.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleTemplate
{

	[ColumnMappingAttribute("特效ID")]
 	public  int Id;

	[ColumnMappingAttribute("特效名称")]
 	public  int Name;

	[ColumnMappingAttribute("模型ID")]
 	public  string ModelId;

	[ColumnMappingAttribute("触发类型")]
 	public  int TriggerTypeId;

	[ColumnMappingAttribute("触发参数1")]
 	public  int TriggerParam1;

	[ColumnMappingAttribute("触发参数2")]
 	public  int TriggerParam2;

	[ColumnMappingAttribute("触发参数3")]
 	public  int TriggerParam3;

	[ColumnMappingAttribute("等级")]
 	public  int Level;

	/// <summary>
	/// MinAttack and MaxAttack come from separate columns, and nothing here checks that the minimum
	/// stays at or below the maximum.
	/// </summary>
	[ColumnMappingAttribute("最小攻击力")]
 	public  int MinAttack;

	[ColumnMappingAttribute("最大攻击力")]
 	public  int MaxAttack;

	[ColumnMappingAttribute("防御力")]
 	public  int Defend;

	[ColumnMappingAttribute("特效尺寸")]
 	public  string ParticleSize;

	[ColumnMappingAttribute("默认攻击技能")]
 	public  int AttackSkillId;

	[ColumnMappingAttribute("受击技能ID")]
 	public  int UnderAttackSkillId;

	[ColumnMappingAttribute("死亡技能ID")]
 	public  int DeadSkillId;

	[ColumnMappingAttribute("出生技能ID")]
 	public  int BornSkillId;


}
