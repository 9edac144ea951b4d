/*
 * Describes one trap: its id, an alias string and up to three particle effect ids, with an
 * interval value stored for the second and third.
 */
using System;
using UnityEngine;

[Serializable]
public class TrapTemplate
{

	[ColumnMappingAttribute("陷阱ID")]
 	public  int TrapId;

	[ColumnMappingAttribute("陷阱别名")]
 	public  string effectName;

	[ColumnMappingAttribute("调用特效ID1")]
 	public  int ParticleId1;

	[ColumnMappingAttribute("执行特效ID2间隔时间")]
 	public  int Particle2Gap;

	[ColumnMappingAttribute("调用特效ID2")]
 	public  int ParticleId2;

	[ColumnMappingAttribute("执行特效ID3间隔时间")]
 	public  int Particle3Gap;

	[ColumnMappingAttribute("调用特效ID3")]
 	public  int ParticleId3;


}
