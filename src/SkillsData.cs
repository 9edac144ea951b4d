using System;
using UnityEngine;

/// <summary>
/// 技能特效数据：玩家技能和怪物技能分开存放（怪的 ID 可能和玩家的冲突）
/// </summary>
[Serializable]
public class SkillsData
{
    public Skill[] skills = new Skill[0];

    public Skill[] MonsterSkills = new Skill[0];
}
