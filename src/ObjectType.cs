/// <summary>
/// 场景对象的类别。
/// </summary>
public enum ObjectType
{
    MajorCharacter = 0,     //主角
    RemoteCharacter = 1,    //其他玩家
    Monster = 2,            //怪物
    Boss = 3,               //首领
    Npc = 4,                //NPC
    DropItem = 5,           //掉落物
    Mount = 6,              //坐骑
    Elf = 7,                //精灵
    Baobao = 8,             //宝宝
    ModelObj = 9,           //展示模型
}
