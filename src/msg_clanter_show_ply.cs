// 领地展示的玩家
public class msg_clanter_show_ply
{
    public string name;

    public void read(NetSocket.Request.BitsArray buff)
    {
        name = buff.read_str();
    }

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_str(name);
    }
}
