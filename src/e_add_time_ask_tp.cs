// 购买副本时间时 c2s_ply_msg 的 subtp
public enum e_add_time_ask_tp
{
    buy = 1,
}
