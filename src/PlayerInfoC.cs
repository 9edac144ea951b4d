/*
 * Plain holder with no logic; callers set and compare both fields themselves.
 */
using Cross;

//缓存的玩家信息及其过期时间
public class PlayerInfoC
{
    public RoleInfo playerInfo;
    public long tm;
}
