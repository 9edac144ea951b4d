/*
 * Serializable row of the art resource table, with its matName column mapped to a field.
 */
using System;
using UnityEngine;

/// <summary>
/// 美术资源表的一行
/// </summary>
[Serializable]
public class ArtRes
{

	[ColumnMappingAttribute("matName")]
 	public  string matName;


}
