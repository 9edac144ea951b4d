/*
 * Plain data holders: Nobdata keeps level, point, star and prestige values plus current and next
 * attribute lists made of ArrDescr entries.
 */
using System.Collections.Generic;

public class Nobdata
{
    public int index;
    public int lvl;
    public int needlvl;
    public int nobpt;
    public int star;
    public string prestige = string.Empty;
    public List<ArrDescr> atts;
    public int Combpt;
    public List<ArrDescr> nextatts;
}

public class ArrDescr
{
    public string str;
    public string str2;
    public int index;
}
