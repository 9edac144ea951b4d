/*
 * Plain item record. read fills only id, template id, bind flag, count and enhance level from a
 * bit stream, and leaves every other field as it was.
 */
using System.Collections.Generic;

/// <summary>
/// 物品/装备数据(背包、仓库、掉落、装备上的物品)
/// </summary>
public class EquipInfo
{
    public uint id;                 //物品唯一id
    public uint tpid;               //物品模板id
    public bool bnd;                //是否绑定
    public uint cnt;                //数量
    public uint flvl;               //强化等级
    public uint fpt;                //强化点
    public uint fp;
    public int exatt;               //附加属性
    public bool exatt_show;
    public bool add_att;
    public uint flag;
    public List<StoneInfo> stn;     //镶嵌的宝石
    public uint veriex_cnt;
    public uint dura;               //耐久
    public uint expire;             //过期时间
    public Wh wh;
    public uint bcnt;
    public uint kcnt;
    public bool brk;
    public AdditionAttInfo addition_att;
    public uint fh;
    public uint t_lvl;
    public uint avatar_id;          //幻化外观
    public uint avatar_expire;

    //背包/仓库列表中的物品: 基本数据
    public void read(NetSocket.Request.BitsArray buff)
    {
        // Reads must follow the sender's bit order and widths. The 16-bit width caps tpid at
        // 65535, 10 bits cap cnt at 1023, and 5 bits cap flvl at 31.
        id = buff.read_uint(32);
        tpid = buff.read_uint(16);
        bnd = buff.read_bool();
        cnt = buff.read_uint(10);
        flvl = buff.read_uint(5);
    }
}
