using Cross;

/// <summary>
/// 背包物品: 服务器的物品数据加上物品模板配置
/// </summary>
public class BagItem
{
    public EquipInfo info;                  //服务器的物品数据
    public Variant baseItemTemp;            //物品模板配置: tp 物品大类, conf 详细配置
    public PositionType posType = PositionType.Bag;

    /// <summary>
    /// 按物品种类创建背包物品
    /// </summary>
    public static BagItem Create(BagItemType type)
    {
        switch (type)
        {
            default:
                return new BagItem();
        }
    }

    /// <summary>
    /// 用服务器的物品数据初始化, 并取出物品模板配置
    /// </summary>
    public void Init(EquipInfo data)
    {
        info = data;
        baseItemTemp = null;
        if (data != null && LoadConfigManager.svrItemConfig != null)
        {
            baseItemTemp = LoadConfigManager.svrItemConfig.get_item_conf(data.tpid);
        }
    }

    /// <summary>
    /// 物品大类(tp): 1 普通道具, 2 消耗品, 3 装备, 4 宝石 ...
    /// </summary>
    public int GetBaseItemTempTpid()
    {
        if (baseItemTemp == null || !baseItemTemp.ContainsKey("tp"))
        {
            return 0;
        }
        return baseItemTemp["tp"]._int;
    }

    /// <summary>
    /// 取物品模板配置中的一项, 没有时返回空值
    /// </summary>
    public Variant GetBaseItemTempValue(string key)
    {
        if (baseItemTemp == null || !baseItemTemp.ContainsKey("conf") || !baseItemTemp["conf"].ContainsKey(key))
        {
            return new Variant();
        }
        return baseItemTemp["conf"][key];
    }
}
