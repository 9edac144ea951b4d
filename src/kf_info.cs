/*
 * Plain data record holding an id, type, start and end values and a sort order.
 */
using UnityEngine;
using LuaInterface;
using System.Xml.Serialization;
using LitJson;

public class kf_info
{
    public int id;

    public string type;

    public long act_over;

    public long act_start;

    public int cltm;

    public int optm;

    public int sort;

    public bool isOpen;

    public kf_info()
    {
        type = string.Empty;
        // New records count as open until changed.
        isOpen = true;
    }
}
