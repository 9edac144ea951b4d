/*
 * Holds one row of the map info table, with each public field filled from the column named in its
 * ColumnMapping attribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 地图信息表的一行
/// </summary>
[Serializable]
public class MapInfoConfig
{

	[ColumnMappingAttribute("id")]
 	public  int id;

	[ColumnMappingAttribute("name")]
 	public  string name;

	[ColumnMappingAttribute("fileName")]
 	public  string fileName;

	[ColumnMappingAttribute("showSceneName")]
 	public  string showSceneName;

	[ColumnMappingAttribute("roleNR")]
 	public  int roleNR;

	[ColumnMappingAttribute("CameraEffectType")]
 	public  int CameraEffectType;


}
