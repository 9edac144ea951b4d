/*
 * Data for a monster entering view, adding grid position, facing and display info to the base
 * attributes.
 */
using UnityEngine;

//怪物进入视野时的数据
public class MonsterInfo : BaseAttrInfo
{
    public uint iid;
    public uint mid;
    public uint x;
    public uint y;
    public int face;
    public uint lvlsideid;
    public Vector3 pos;
    public msg_showinfo showinfo;
}
