// 帮派战怪物血量
public class monC
{
    public uint mon_id;
    public uint hp_per;

    public void read(NetSocket.Request.BitsArray buff)
    {
        mon_id = buff.read_uint(16);
        hp_per = buff.read_uint(8);
    }

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_uint(mon_id, 16);
        bita.write_uint(hp_per, 8);
    }
}
