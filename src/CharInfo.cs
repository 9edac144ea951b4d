/*
 * Plain data for one character entry. The selection flow sorts these by last and copies one of
 * them into the player's role info.
 */
using System.Collections.Generic;

// 登录应答里的一个角色
public class CharInfo
{
    public int cid;
    public string name;
    public ushort carr;
    public ushort sex;
    public uint camp;
    public ushort lvl;
    public ushort clvl;
    public uint last;
    public uint crtm;
    public uint letm;
    public uint blktm;
    public List<cha_eqp> eqp;
    public cha_edu edue;
    public cha_edu eduw;
}
