/*
 * Pairs a source colour string with the target colour it maps to.
 */
using System;
using UnityEngine;

[Serializable]
public class chatColor
{

	[ColumnMappingAttribute("原颜色")]
 	public  string color;

	[ColumnMappingAttribute("目标颜色")]
 	public  string targetColor;


}
