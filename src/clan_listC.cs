// 帮派列表的一项
public class clan_listC
{
    public uint id;
    public string name;
    public string clname;
    public uint lvl;
    public uint camp;
    public uint plycnt;

    /// <summary>
    /// Reads in wire order: 32-bit id, two strings, 8-bit lvl and camp, then 16-bit plycnt.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        id = buff.read_uint(32);
        name = buff.read_str();
        clname = buff.read_str();
        lvl = buff.read_uint(8);
        camp = buff.read_uint(8);
        plycnt = buff.read_uint(16);
    }
}
