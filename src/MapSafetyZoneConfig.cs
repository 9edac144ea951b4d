/*
 * Holds one safety zone table row: a map id and a position.
 */
using System;
using UnityEngine;

/// <summary>
/// 安全区表的一行
/// </summary>
[Serializable]
public class MapSafetyZoneConfig
{

	[ColumnMappingAttribute("mapid")]
 	public  int mapid;

	[ColumnMappingAttribute("pos")]
 	public  Vector2 pos;


}
