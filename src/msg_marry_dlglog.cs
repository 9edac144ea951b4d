// 夫妻互动记录
public class msg_marry_dlglog
{
    public uint dlgid;
    public uint tm;
    public uint addpt;
    public uint addmatept;
    public bool wifedo;
    public msg_marry_dlglog_mate mate;

    public void read(NetSocket.Request.BitsArray buff)
    {
        dlgid = buff.read_uint(16);
        tm = buff.read_uint(32);
        addpt = buff.read_uint(16);
        addmatept = buff.read_uint(16);
        wifedo = buff.read_bool();
        // A presence flag comes before the mate record. When it is false, mate stays null and no
        // bits are read for it, so callers must check mate for null.
        if (buff.read_bool())
        {
            mate = new msg_marry_dlglog_mate();
            mate.read(buff);
        }
    }
}
