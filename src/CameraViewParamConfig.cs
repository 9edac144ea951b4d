/*
 * Holds the CameraMoveID column, bound by ColumnMappingAttribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 镜头参数表的一行
/// </summary>
[Serializable]
public class CameraViewParamConfig
{

	[ColumnMappingAttribute("CameraMoveID")]
 	public  int CameraMoveID;


}
