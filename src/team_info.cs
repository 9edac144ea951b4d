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

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(tid, 32);
        bita.write_uint(ltpid, 16);
        bita.write_uint(ldiff, 8);
        bita.write_uint(curcnt, 8);
        bita.write_uint(camp, 8);
        bita.write_str(lname);
        bita.write_uint(lcarr, 8);
        bita.write_uint(lsex, 8);
        bita.write_uint(llevel, 16);
    }
}
