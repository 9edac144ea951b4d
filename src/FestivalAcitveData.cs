/*
 * Serializable row of the festival-activity table. Each ColumnMapping attribute ties a field to
 * the table column of the same name. Besides type, title, description, time, reward id, combat
 * value and a map position, a row carries four item slots as id/count pairs.
 */
using System;
using UnityEngine;

/// <summary>
/// 节日活动表的一行
/// </summary>
[Serializable]
public class FestivalAcitveData
{

	[ColumnMappingAttribute("activeType")]
 	public  int activeType;

	[ColumnMappingAttribute("title")]
 	public  string title;

	[ColumnMappingAttribute("desc")]
 	public  string desc;

	[ColumnMappingAttribute("activeTime")]
 	public  int activeTime;

	[ColumnMappingAttribute("awdid")]
 	public  int awdid;

	[ColumnMappingAttribute("combat")]
 	public  int combat;

	[ColumnMappingAttribute("mapID")]
 	public  int mapID;

	[ColumnMappingAttribute("posX")]
 	public  int posX;

	[ColumnMappingAttribute("posY")]
 	public  int posY;

	[ColumnMappingAttribute("item1Id")]
 	public  int item1Id;

	[ColumnMappingAttribute("item1Numb")]
 	public  int item1Numb;

	[ColumnMappingAttribute("item2Id")]
 	public  int item2Id;

	[ColumnMappingAttribute("item2Numb")]
 	public  int item2Numb;

	[ColumnMappingAttribute("item3Id")]
 	public  int item3Id;

	[ColumnMappingAttribute("item3Numb")]
 	public  int item3Numb;

	[ColumnMappingAttribute("item4Id")]
 	public  int item4Id;

	[ColumnMappingAttribute("item4Numb")]
 	public  int item4Numb;


}
