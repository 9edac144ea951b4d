/*
 * Holds one loading-tips table row, binding the minlevel and maxlevel columns.
 */
using System;
using UnityEngine;

/// <summary>
/// 加载提示表的一行
/// </summary>
[Serializable]
public class LoadingTips
{

	[ColumnMappingAttribute("minlevel")]
 	public  int minlevel;

	[ColumnMappingAttribute("maxlevel")]
 	public  int maxlevel;


}
