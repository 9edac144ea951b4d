namespace Cross
{
    /// <summary>
    /// 物品格所在的位置。
    /// </summary>
    public enum PositionType
    {
        Bag = 0,        //背包
        Body = 1,       //身上装备
        WareHouse = 2,  //仓库
        Sale = 3,       //出售
    }
}
