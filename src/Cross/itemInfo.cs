/*
 * Wraps a list of EquipInfo that is created empty, so it starts non-null.
 */
using System.Collections.Generic;

namespace Cross
{
    /// <summary>
    /// 一组物品(仓库里的物品)
    /// </summary>
    public class itemInfo
    {
        public List<EquipInfo> itm = new List<EquipInfo>();
    }
}
