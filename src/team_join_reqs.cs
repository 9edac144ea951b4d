// 入队申请/可邀请的玩家
public class team_join_reqs
{
    public uint cid;
    public string name;
    public uint carr;
    public uint sex;
    public uint camp;
    public uint level;
    public uint vip;
    public uint sameteam; // 1 已在同一队伍，2 可邀请

    /// <summary>
    /// Fields are read in declared order: cid is 32 bits, level 16 bits, and the other numbers 8
    /// bits.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        cid = buff.read_uint(32);
        name = buff.read_str();
        carr = buff.read_uint(8);
        sex = buff.read_uint(8);
        camp = buff.read_uint(8);
        level = buff.read_uint(16);
        vip = buff.read_uint(8);
        // Only 2 bits are read, so sameteam is between 0 and 3.
        sameteam = buff.read_uint(2);
    }
}
