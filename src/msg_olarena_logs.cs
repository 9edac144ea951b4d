// 竞技场战报
public class msg_olarena_logs
{
    public string enemy_name;
    public bool is_attack;
    public bool is_win;
    public uint rank_new;
    public uint tm;

    /// <summary>
    /// Read order: the opponent name string, two flags (attacked, won), a 16-bit new rank, then a
    /// 32-bit time.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        enemy_name = buff.read_str();
        is_attack = buff.read_bool();
        is_win = buff.read_bool();
        rank_new = buff.read_uint(16);
        tm = buff.read_uint(32);
    }
}
