/*
 * Builds a ClientGeneralConfig with empty data holders, after first letting an optional
 * _c__Hitfix0_ctor hook act on the new instance.
 */
using System;
using System.Collections.Generic;
using Cross;
using Object = System.Object;

public partial class ClientGeneralConfig : DataConfigBase
{
    public ClientGeneralConfig()
    {
        // The hook runs before the assignments below, so any value it puts in these fields is
        // replaced by the fresh empty ones.
        if (_c__Hitfix0_ctor != null)
        {
            _c__Hitfix0_ctor.Invoke(this);
        }
        // Every field here starts as an empty Variant or collection, so none is null once
        // construction ends.
        _npcHelpData = new Variant();
        _npcMarketData = new Variant();
        _npcRanShopData = new Variant();
        _npcGiftData = new Variant();
        _npcTransferData = new Variant();
        _npcMarryData = new Variant();
        _npcPkKingData = new Variant();
        _npcLevelData = new Variant();
        _crossCollisionData = new Variant();
        _npcSingleLevel = new Variant();
        _npcLentry = new Variant();
        ShowStnIndexs = new Dictionary<uint, object>();
        SkillData = new Dictionary<int, Dictionary<int, List<int>>>();
        CacheClockArr = new List<string>();
    }
}
