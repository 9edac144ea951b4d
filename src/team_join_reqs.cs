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

    public void read(NetSocket.Request.BitsArray buff)
    {
        cid = buff.read_uint(32);
        name = buff.read_str();
        carr = buff.read_uint(8);
        sex = buff.read_uint(8);
        camp = buff.read_uint(8);
        level = buff.read_uint(16);
        vip = buff.read_uint(8);
        sameteam = buff.read_uint(2);
    }

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(cid, 32);
        bita.write_str(name);
        bita.write_uint(carr, 8);
        bita.write_uint(sex, 8);
        bita.write_uint(camp, 8);
        bita.write_uint(level, 16);
        bita.write_uint(vip, 8);
        bita.write_uint(sameteam, 2);
    }
}
