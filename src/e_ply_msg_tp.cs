// c2s_ply_msg / s2c_ply_msg 的 tp
public enum e_ply_msg_tp
{
    e_ply_lvl_plynum = 28,  // 战场人数（subtp 3）
    e_ply_add_time = 44,    // 购买副本时间
    e_ply_tower_sweep = 45, // 爬塔扫荡一章（id 章）
    e_ply_richman = 50,     // 大富翁（掷骰子）
    e_ply_info = 60,        // 查询对方信息
}
