/// <summary>
/// 装备类的背包物品
/// </summary>
public class EquipmentItem : BagItem
{
}
