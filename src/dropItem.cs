/// <summary>
/// 地图上的掉落物
/// </summary>
public class dropItem
{
    public uint dpid;
    public uint x;
    public uint y;
    public EquipInfo eqp;           //掉落的装备
    public ItemInfo itm;            //掉落的物品
    public goldC gold;              //掉落的金币
    public long left_tm;            //存在时间(秒)
    public long startTime;          //掉落时间(秒)
    public long lose_tm;            //保护结束时间(秒), 之后别人也可拾取
    public bool lose_tm_flag;       //还在保护期
    public int pick_flag = 1;       //1 只有自己可拾取, 0 所有人可拾取
    public bool mapObj;             //场景中已创建
    public bool dropSound;          //已播放掉落声音

    public class goldC
    {
        public uint gold;
    }
}
