using System.Collections.Generic;

/// <summary>
/// 当前地图的配置: 尺寸, 格子数据, 传送点, npc
/// </summary>
public class mapInfo
{
    public paramC param = new paramC();
    public List<ushort> gridData = new List<ushort>();      //每个格子的可走信息
    public List<LinkInfo> Link = new List<LinkInfo>();
    public List<Map_npcInfo> Npc = new List<Map_npcInfo>();

    public class paramC
    {
        public uint id;
        public ushort width;        //宽
        public ushort height;
        public ushort tile_size;    //格子大小
        public int lines;           //分线数
    }
}
