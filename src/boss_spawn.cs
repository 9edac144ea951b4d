// 世界 BOSS：怪物与复活时间, 最后一击的玩家
public class boss_spawn
{
    public uint mid;
    public uint respawntm;
    public string killer;

    /// <summary>
    /// Reads a 16-bit mid, a 32-bit respawn time, then the killer string, in that order.
    /// </summary>
    public void read(NetSocket.Request.BitsArray buff)
    {
        mid = buff.read_uint(16);
        respawntm = buff.read_uint(32);
        killer = buff.read_str();
    }
}
