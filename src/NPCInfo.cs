/*
 * NPC creation data holding a world position instead of the grid x/y of Map_npcInfo.
 */
using UnityEngine;

/// <summary>
/// 要在场景中创建的npc
/// </summary>
public class NPCInfo
{
    public uint nid;
    public uint nr;             //朝向
    public Vector3 pos;
    public int ctm;
    public int dis_tm;
    public string doAction;
    public bool isVir;          //虚拟NPC
}
