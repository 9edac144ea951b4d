namespace Nordarix
{
    //战斗宠物模板
    public class BattlePetData
    {
    }
}
