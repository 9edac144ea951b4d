// 开服活动：等级返还绑定元宝
public class msg_noretbndyb
{
    public uint level;
    public uint bndyb;

    /// <summary>
    /// Reads a 16-bit level, then a 32-bit bound-ingot amount.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        level = buff.read_uint(16);
        bndyb = buff.read_uint(32);
    }
}
