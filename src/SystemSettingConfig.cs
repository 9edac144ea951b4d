/*
 * One table row. SystemSettingData applies GraphicLevel to three settings and treats ShowWpnSpcEff
 * as on only when it is 1.
 */
using System;
using UnityEngine;

/// <summary>
/// 性能界面表的一行
/// </summary>
[Serializable]
public class SystemSettingConfig
{

	[ColumnMappingAttribute("GraphicLevel")]
 	public  int GraphicLevel;

	[ColumnMappingAttribute("ShowStateParticle")]
 	public  int ShowStateParticle;

	[ColumnMappingAttribute("ShowWpnSpcEff")]
 	public  int ShowWpnSpcEff;


}
