//玩家复活信息
public class PlayerRespawnInfo
{
    public uint iid;
    public int hp;
    /// <summary>
    /// Starts at -9999999 rather than 0, so an unset shield can be told apart from zero.
    /// </summary>
    public int shield = -9999999;
    public uint x;
    public uint y;
}
