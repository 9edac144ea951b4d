using System;
using UnityEngine;

/// <summary>
/// 图标配置表的一行
/// </summary>
[Serializable]
public class ItemTipConfig
{


}
