/*
 * Columns atlasName and Unload bind to the same-named fields through ColumnMappingAttribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 底图配置表的一行
/// </summary>
[Serializable]
public class AtlasCtrlConfig
{

	[ColumnMappingAttribute("atlasName")]
 	public  string atlasName;

	[ColumnMappingAttribute("Unload")]
 	public  bool Unload;


}
