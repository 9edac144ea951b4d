// 开服活动：等级返还绑定元宝
public class msg_noretbndyb
{
    public uint level;
    public uint bndyb;

    public void read(NetSocket.Request.BitsArray buff)
    {
        level = buff.read_uint(16);
        bndyb = buff.read_uint(32);
    }

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(level, 16);
        bita.write_uint(bndyb, 32);
    }
}
