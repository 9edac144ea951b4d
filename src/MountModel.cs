using System;
using UnityEngine;

/// <summary>
/// 坐骑建模表的一行
/// </summary>
[Serializable]
public class MountModel : BaseModelTemplate
{


}
