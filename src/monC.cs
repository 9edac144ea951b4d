// 帮派战怪物血量
public class monC
{
    public uint mon_id;
    public uint hp_per;

    /// <summary>
    /// Reads a 16-bit id, then an 8-bit value, so hp_per is at most 255.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        mon_id = buff.read_uint(16);
        hp_per = buff.read_uint(8);
    }
}
