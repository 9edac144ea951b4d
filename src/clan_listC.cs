// 帮派列表的一项
public class clan_listC
{
    public uint id;
    public string name;
    public string clname;
    public uint lvl;
    public uint camp;
    public uint plycnt;

    public void read(NetSocket.Request.BitsArray buff)
    {
        id = buff.read_uint(32);
        name = buff.read_str();
        clname = buff.read_str();
        lvl = buff.read_uint(8);
        camp = buff.read_uint(8);
        plycnt = buff.read_uint(16);
    }

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(id, 32);
        bita.write_str(name);
        bita.write_str(clname);
        bita.write_uint(lvl, 8);
        bita.write_uint(camp, 8);
        bita.write_uint(plycnt, 16);
    }
}
