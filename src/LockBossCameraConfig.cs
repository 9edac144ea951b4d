using System;
using UnityEngine;

/// <summary>
/// Boss锁镜头表的一行
/// </summary>
[Serializable]
public class LockBossCameraConfig
{


}
