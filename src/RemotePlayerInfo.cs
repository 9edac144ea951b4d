/*
 * Holds another player's identity, camp, VIP, clan and position, added to whatever BaseAttrInfo
 * carries; clanname starts empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

//其他玩家的数据
public class RemotePlayerInfo : BaseAttrInfo
{
    public uint iid;
    public uint cid;
    public uint carr;
    public uint sex;
    public uint camp;
    public uint vip;
    public uint noblv;
    public bool nobshow;
    public uint clanid;
    public uint clanc;
    public string clanname = string.Empty;
    public List<uint> achs;
    public Vector3 pos;
}
