/// <summary>
/// 好友列表的类别（与服务器约定的取值）。
/// </summary>
public class AddFriendType
{
    public const uint PLAYER_TYPE_FRIEND = 1;               //好友
    public const uint PLAYER_TYPE_ENEMY = 2;                //仇人
    public const uint PLAYER_TYPE_BADFRIEND = 3;            //黑名单
    public const uint PLAYER_WITH_BEEN_COMMEND_FRIEND = 4;  //推荐好友
}
