// 领地展示的玩家
public class msg_clanter_show_ply
{
    public string name;

    /// <summary>
    /// Consumes only one string, the player's name, from the stream.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        name = buff.read_str();
    }
}
