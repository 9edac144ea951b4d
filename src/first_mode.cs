/*
 * Plain data record of ids, counts, rank, type and flags; the constructor fills the three string
 * fields with empty strings so they start non-null.
 */
using UnityEngine;
using LuaInterface;
using System.Xml.Serialization;
using LitJson;

public class first_mode
{
	public uint tid;
	
	public bool selfgot;
	
	public uint left_cnt;
	
	public uint mon_cnt;

	public string left_cnt_str;

    public string mon_cnt_str;

    public bool canGet;

    public uint actid;

    public uint awdid;

    public uint rnk;

    public string type;

    public bool isCanGet;

    public bool isFin;

    public first_mode()
    {
        left_cnt_str = string.Empty;

        mon_cnt_str = string.Empty;

        type = string.Empty;
    }
}
