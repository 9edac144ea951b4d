namespace Cross
{
    /// <summary>
    /// 自己在帮派中的信息
    /// </summary>
    public class self_clan_infoC
    {
        public uint clanc;          //职位
        public uint clang;          //当前贡献
        public uint clana;          //历史贡献
        public uint cur_clanagld;   //今日已捐献金币
        public uint cur_clanayb;    //今日已捐献元宝
        public bool salary_got;     //今日俸禄已领取
    }
}
