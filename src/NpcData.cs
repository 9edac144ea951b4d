/*
 * Serializable row of the npc table, mapping the id and name columns.
 */
using System;
using UnityEngine;

/// <summary>
/// npc表的一行
/// </summary>
[Serializable]
public class NpcData
{

	[ColumnMappingAttribute("id")]
 	public  int id;

	[ColumnMappingAttribute("name")]
 	public  string name;


}
