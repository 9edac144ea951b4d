/*
 * Maps a window id to an atlas name, one row each.
 */
using System;
using UnityEngine;

[Serializable]
public class PadAtlasInfo
{

	[ColumnMappingAttribute("窗口id")]
 	public  int id;

	[ColumnMappingAttribute("图集名字")]
 	public  string atlasName;


}
