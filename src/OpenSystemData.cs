using System;
using UnityEngine;

/// <summary>
/// 开启功能表的一行
/// </summary>
[Serializable]
public class OpenSystemData
{


}
