using UnityEngine;

/// <summary>
/// 地图的 Lua 逻辑挂点：GameManager 首次用到时加在自己身上
/// </summary>
public class LuaMapMgr : MonoBehaviour
{
}
