using System;
using UnityEngine;

/// <summary>
/// npc建模表的一行
/// </summary>
[Serializable]
public class NpcModel : BaseModelTemplate
{


}
