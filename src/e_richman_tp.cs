// 大富翁消息（s2c_ply_msg tp = e_ply_richman）的 subtp
public enum e_richman_tp
{
    data = 1,       // 全部数据（richman）
    row = 2,        // 掷骰子结果
    throw_tm = 3,   // 下次可掷时间
    bndyb_cnt = 4,  // 绑定元宝购买次数
    leftcnt = 5,    // 今日剩余次数
    log = 6,        // 记录（richman）
    move_fin = 7,   // 走完
    next_gate = 8,  // 走完并进入下一关
    reset = 9,      // 走完并回到起点
}
