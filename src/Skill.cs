using System;
using UnityEngine;

/// <summary>
/// 技能特效（SkillsData 里的一条）
/// </summary>
[Serializable]
public class Skill
{
    public int id;
}
