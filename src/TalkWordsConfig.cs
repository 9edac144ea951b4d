/*
 * One table row holding a single string column, audioName.
 */
using System;
using UnityEngine;

/// <summary>
/// 精灵语言表的一行
/// </summary>
[Serializable]
public class TalkWordsConfig
{

	[ColumnMappingAttribute("audioName")]
 	public  string audioName;


}
