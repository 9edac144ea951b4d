/*
 * Parses the class-level XML bytes into conf, replacing any earlier data.
 */
using System;
using Cross;

/// <summary>
/// 职业等级配置（carr_lvl.cxml）
/// </summary>
public class SvrCarrLvlConfig : DataConfigBase
{
    public void LoadCarrLvlConfig(byte[] data)
    {
        conf = XmlToVariant(data);
    }
}
