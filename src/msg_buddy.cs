// 好友/仇人/黑名单中的一人
public class msg_buddy
{
    public uint fcid;
    public string name;
    public uint carr;
    public int sex;
    public uint camp;
    public int lvl;
    public uint carrlvl;
    public uint combpt;
    public int online;
    public uint type;
    public bool isAddfriend;

    /// <summary>
    /// Fields are read in the order the stream carries them. type and isAddfriend are not read here
    /// and keep their defaults unless a caller sets them.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        fcid = buff.read_uint(32);
        name = buff.read_str();
        carr = buff.read_uint(8);
        sex = buff.read_int(8);
        camp = buff.read_uint(8);
        lvl = buff.read_int(16);
        carrlvl = buff.read_uint(8);
        combpt = buff.read_uint(32);
        online = buff.read_int(8);
    }
}
