/*
 * Holds one level experience table row, binding the column "Level" to the Level field.
 */
using System;
using UnityEngine;

/// <summary>
/// 等级经验表的一行
/// </summary>
[Serializable]
public class LevelExperienceData
{

	[ColumnMappingAttribute("Level")]
 	public  int Level;


}
