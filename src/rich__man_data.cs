// 大富翁数据：关卡、位置、预移动位置、下次可掷时间、次数
public class rich__man_data
{
    public uint cur_gate;
    public uint cur_step;
    public uint mov_to_step;
    public uint next_throw_tm;
    public uint bndyb_buy_cnt;
    public uint richman_leftcnt;

    /// <summary>
    /// Every counter is 8 bits (0 to 255) except next_throw_tm, which is 32 bits. The order must
    /// match the sender's: gate, step, target step, time, buy count, remaining count.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        cur_gate = buff.read_uint(8);
        cur_step = buff.read_uint(8);
        mov_to_step = buff.read_uint(8);
        next_throw_tm = buff.read_uint(32);
        bndyb_buy_cnt = buff.read_uint(8);
        richman_leftcnt = buff.read_uint(8);
    }
}
