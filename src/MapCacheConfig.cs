/*
 * Holds one row of the map cache table; the loader fills each public field from the column named
 * in its ColumnMapping attribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 地图缓存表的一行
/// </summary>
[Serializable]
public class MapCacheConfig
{

	[ColumnMappingAttribute("mapid")]
 	public  int mapid;

	[ColumnMappingAttribute("LvlID")]
 	public  int LvlID;

	[ColumnMappingAttribute("cacheType")]
 	public  int cacheType;

	[ColumnMappingAttribute("resId")]
 	public  int resId;

	[ColumnMappingAttribute("cacheNum")]
 	public  int cacheNum;

	[ColumnMappingAttribute("IsForIns")]
 	public  bool IsForIns;


}
