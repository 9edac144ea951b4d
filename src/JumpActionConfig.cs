/*
 * Serializable row type with one field per column, each tagged through ColumnMappingAttribute with
 * the column it is filled from. Ids, types and flags are ints, times and speeds are floats, and
 * the effect settings are strings.
 */
using System;
using UnityEngine;

/// <summary>
/// 击飞动作表的一行
/// </summary>
[Serializable]
public class JumpActionConfig
{

	[ColumnMappingAttribute("JumpId")]
 	public  int JumpId;

	[ColumnMappingAttribute("CarrType")]
 	public  int CarrType;

	[ColumnMappingAttribute("FlyActionType")]
 	public  int FlyActionType;

	[ColumnMappingAttribute("SpecialType")]
 	public  int SpecialType;

	[ColumnMappingAttribute("NextJumpActionid")]
 	public  int NextJumpActionid;

	[ColumnMappingAttribute("ActionID")]
 	public  int ActionID;

	[ColumnMappingAttribute("JumpActionTotalTime")]
 	public  float JumpActionTotalTime;

	[ColumnMappingAttribute("CanMoveTime")]
 	public  float CanMoveTime;

	/// <summary>
	/// CanNotMoveStartTm and CanNotMoveEndTm form a start/end pair, as do AccStartTm and AccEndTm;
	/// nothing in this type checks that a start comes before its end.
	/// </summary>
	[ColumnMappingAttribute("CanNotMoveStartTm")]
 	public  float CanNotMoveStartTm;

	[ColumnMappingAttribute("CanNotMoveEndTm")]
 	public  float CanNotMoveEndTm;

	[ColumnMappingAttribute("HorizontalSpeed")]
 	public  float HorizontalSpeed;

	[ColumnMappingAttribute("VerticleSpeed")]
 	public  float VerticleSpeed;

	[ColumnMappingAttribute("AccStartTm")]
 	public  float AccStartTm;

	[ColumnMappingAttribute("AccEndTm")]
 	public  float AccEndTm;

	[ColumnMappingAttribute("HAccSpeed")]
 	public  float HAccSpeed;

	[ColumnMappingAttribute("VAccSpeed")]
 	public  float VAccSpeed;

	[ColumnMappingAttribute("VerticleDis")]
 	public  float VerticleDis;

	/// <summary>
	/// Stored as an int, not a bool, exactly as the column gives it.
	/// </summary>
	[ColumnMappingAttribute("IfSlowDown")]
 	public  int IfSlowDown;

	[ColumnMappingAttribute("ToTagetSpeedTm")]
 	public  float ToTagetSpeedTm;

	[ColumnMappingAttribute("shaketype")]
 	public  int shaketype;

	[ColumnMappingAttribute("effectname")]
 	public  string effectname;

	[ColumnMappingAttribute("effectbindparent")]
 	public  string effectbindparent;


}
