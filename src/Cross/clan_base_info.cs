/*
 * Holds a clan's basic values as plain public fields with no logic; name starts empty, not null.
 */
namespace Cross
{
    /// <summary>
    /// 帮派基本信息
    /// </summary>
    public class clan_base_info
    {
        public uint id;
        public string name = string.Empty;
        public uint lvl;            //帮派等级
        public uint clan_pt;        //帮派贡献(升级用)
        public uint camp;
        public uint leader_cid;
        public uint gold;           //帮派资金
        public uint mem_cnt;
    }
}
