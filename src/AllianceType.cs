/// <summary>
/// 对象相对主角的阵营关系。
/// </summary>
public enum AllianceType
{
    NeutralCharacter = 0,   //中立玩家
    FriendCharacter = 1,    //友方玩家
    TeammateCharacter = 2,  //队友
    EnemyCharacter = 3,     //敌方玩家
    FriendMonster = 4,      //友方怪物
    EnemyMonster = 5,       //敌方怪物
}
