namespace Cross
{
    /// <summary>
    /// 背包物品的种类。
    /// </summary>
    public enum BagItemType
    {
        Generic = 0,    //普通物品
    }
}
