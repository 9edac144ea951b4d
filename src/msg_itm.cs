// 一种道具及数量
public class msg_itm
{
    public uint id;
    public uint cnt;

    /// <summary>
    /// Reads a 16-bit item id and a 16-bit count, each between 0 and 65535.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        id = buff.read_uint(16);
        cnt = buff.read_uint(16);
    }
}
