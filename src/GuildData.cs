/*
 * Serializable table row of four int fields, each tagged through ColumnMappingAttribute with a
 * column name equal to the field name.
 */
using System;
using UnityEngine;

/// <summary>
/// 引导表的一行
/// </summary>
[Serializable]
public class GuildData
{

	[ColumnMappingAttribute("GuildID")]
 	public  int GuildID;

	[ColumnMappingAttribute("GuildIndex")]
 	public  int GuildIndex;

	[ColumnMappingAttribute("OpenLevel")]
 	public  int OpenLevel;

	[ColumnMappingAttribute("OpenTaskID")]
 	public  int OpenTaskID;


}
