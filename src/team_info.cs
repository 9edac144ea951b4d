// 已发布的队伍：队伍 id、副本、难度、人数与队长信息
public class team_info
{
    public uint tid;
    public uint ltpid;
    public uint ldiff;
    public uint curcnt;
    public uint camp;
    public string lname;
    public uint lcarr;
    public uint lsex;
    public uint llevel;

    /// <summary>
    /// Read order: 32-bit team id, 16-bit dungeon id, 8-bit difficulty, count and camp, leader
    /// name, 8-bit job and sex, 16-bit level. Any mismatch with the sender's layout shifts every
    /// later field.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        tid = buff.read_uint(32);
        ltpid = buff.read_uint(16);
        ldiff = buff.read_uint(8);
        curcnt = buff.read_uint(8);
        camp = buff.read_uint(8);
        lname = buff.read_str();
        lcarr = buff.read_uint(8);
        lsex = buff.read_uint(8);
        llevel = buff.read_uint(16);
    }
}
