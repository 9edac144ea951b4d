/*
 * Parses the market data bytes into conf and builds no index over it.
 */
using System;
using Cross;

/// <summary>
/// 商城配置（market.cxml）
/// </summary>
public class SvrMarketConfig : DataConfigBase
{
    public void LoadMarketConfig(byte[] data)
    {
        conf = XmlToVariant(data);
    }
}
