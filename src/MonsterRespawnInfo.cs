//怪物复活信息
public class MonsterRespawnInfo
{
    public uint mid;
    public uint iid;
    public uint respawntm;
    /// <summary>
    /// Health values carried in the respawn record.
    /// </summary>
    public int hp;
    public int max_hp;
    public uint ltpid;
    public float speed;
    public uint x;
    public uint y;
}
