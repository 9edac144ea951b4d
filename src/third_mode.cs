/*
 * Data record with two lists of first_mode entries, rank values and a list of top entries; the
 * constructor leaves all three lists null.
 */
using UnityEngine;
using LuaInterface;
using System.Xml.Serialization;
using LitJson;
using System.Collections.Generic;

public class third_mode
{
	public bool	act_over;
	
	public List<first_mode>	encAwdState;
	
	public uint	expire_tm;

	public List<first_mode>	finAwdState;
	
	public uint	ractid;
	
	public uint rnkv;
	
	public uint	rnkvdist;
	
	public uint	self_idx;
	
	public uint	total_cnt;
	
	public uint tp;
	
	public uint recrnkv;
	
	public List<top> top;

    public int fget;

    public third_mode() {
        // Starts at -9999999, not zero, so a stored zero differs from the initial value.
        fget = -9999999;
    }
}
