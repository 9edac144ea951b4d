/*
 * One table row. Each public int names its column in a ColumnMappingAttribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 开启的按钮表的一行
/// </summary>
[Serializable]
public class OpenSystemPageData
{

	[ColumnMappingAttribute("SystemType")]
 	public  int SystemType;

	[ColumnMappingAttribute("SystemPage")]
 	public  int SystemPage;

	[ColumnMappingAttribute("OpenLevel")]
 	public  int OpenLevel;


}
