//其他玩家重新进入视野时的数据
public class RemotePlayerEnter
{
    /// <summary>
    /// Plain data holder; the hp values are signed and the ids and coordinates unsigned.
    /// </summary>
    public uint iid;
    public uint cid;
    public uint x;
    public uint y;
    public int hp;
    public int max_hp;
    public uint teamid;
    public StatesInfo states;
}
