/// <summary>
/// 副本的玩法模式（关卡配置 mode，即 CopyGuidePanel._curMode 的取值；lmtp 是单人/组队副本）。
/// </summary>
public class CItemType
{
    public const int SevBattle = 2;         //战场
    public const int SevPoint = 3;          //据点
    public const int SevPractice = 4;       //修炼
    public const int SevClanWar = 5;        //帮派战
    public const int SevFight = 6;          //阵营战
    public const int SevTower = 7;          //爬塔
    public const int SevPvp = 8;            //竞技
    public const int SevTreasure = 9;       //寻宝
    public const int SevMarry = 10;         //婚礼
    public const int SevCrossBoss = 11;     //跨服首领
    public const int SevClanWar_mhw = 12;   //帮派战（名花魁）
}
