/*
 * Serializable row pairing a JobId and ColorKindID with four float colour channels; each field
 * carries its column name through ColumnMappingAttribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 血条颜色表的一行
/// </summary>
[Serializable]
public class HeadColorConifg
{

	[ColumnMappingAttribute("JobId")]
 	public  int JobId;

	[ColumnMappingAttribute("ColorKindID")]
 	public  int ColorKindID;

	[ColumnMappingAttribute("Color_r")]
 	public  float Color_r;

	[ColumnMappingAttribute("Color_g")]
 	public  float Color_g;

	[ColumnMappingAttribute("Color_b")]
 	public  float Color_b;

	[ColumnMappingAttribute("Color_alpha")]
 	public  float Color_alpha;


}
