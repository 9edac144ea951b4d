// 身上的状态：状态 id 与结束时间
public class msg_state_par
{
    public uint id;
    public uint end_tm;
    public long start_tm;       //收到状态时的服务器时间(毫秒)

    /// <summary>
    /// Only id and end_tm come from the stream; start_tm is left for the caller to set.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        id = buff.read_uint(16);
        end_tm = buff.read_uint(32);
    }
}
