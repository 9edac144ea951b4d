/*
 * Serializable row of three string columns, id, key and val, each mapped by
 * ColumnMappingAttribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 语言包表的一行
/// </summary>
[Serializable]
public class LanguagePackConfig
{

	[ColumnMappingAttribute("id")]
 	public  string id;

	[ColumnMappingAttribute("key")]
 	public  string key;

	[ColumnMappingAttribute("val")]
 	public  string val;


}
