// 入帮申请
public class clan_reqsC
{
    public uint cid;
    public string name;
    public uint carr;
    public uint carrlvl;
    public uint lvl;

    /// <summary>
    /// Wire order is 32-bit cid, the name string, 8-bit carr and carrlvl, then 16-bit lvl.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        cid = buff.read_uint(32);
        name = buff.read_str();
        carr = buff.read_uint(8);
        carrlvl = buff.read_uint(8);
        lvl = buff.read_uint(16);
    }
}
