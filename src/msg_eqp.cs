// 一件装备：模板 id 与锻造等级
public class msg_eqp
{
    public uint id;
    public uint flvl;

    /// <summary>
    /// Reads a 16-bit template id, then an 8-bit forge level (0 to 255).
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        id = buff.read_uint(16);
        flvl = buff.read_uint(8);
    }
}
