// 夫妻互动记录中的对方
public class msg_marry_dlglog_mate
{
    public bool iswife;

    /// <summary>
    /// Consumes exactly one bool from the stream.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        iswife = buff.read_bool();
    }
}
