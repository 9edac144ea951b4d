/*
 * One row of the error code table, with the key and val columns mapped onto fields.
 */
using System;
using UnityEngine;

/// <summary>
/// 系统错误码表的一行
/// </summary>
[Serializable]
public class SystemErrorCode
{

	[ColumnMappingAttribute("key")]
 	public  int key;

	[ColumnMappingAttribute("val")]
 	public  string val;


}
