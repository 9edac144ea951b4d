/*
 * Plain data holder for one achievement title: its text, ids, flags and requirement and attribute
 * data.
 */
using System.Collections.Generic;
using XLua;
public class Achivedata
{
    public string name;
    public List<string> desclist;
    public string desc;
    public string desc_color;
    public int id;
    public int index;
    public double expireTime;
    public bool isAdorn;
    public bool isJiHuo;
    public int cnt;
    public Cross.Variant require;
    public List<ArrDescr> atts;
    public Cross.Variant atts_old;
    public Achivedata()
        : base()
    {
        // New instances start with expireTime at -2 instead of the default 0.
        this.expireTime = -2;
    }
}
