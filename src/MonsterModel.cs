using System;
using UnityEngine;

/// <summary>
/// 怪物建模表的一行
/// </summary>
[Serializable]
public class MonsterModel : BaseModelTemplate
{


}
