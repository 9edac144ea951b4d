public partial class PlayerManager
{
    //装备部位(物品配置 conf.pos)
    public enum Propertys
    {
        pos_cloth = 3,      //衣服
        pos_weapon = 6,     //武器
        pos_baobao = 12,    //宝宝
        pos_cmp = 13,       //跟随宠物
        pos_mout = 14,      //坐骑
    }
}
