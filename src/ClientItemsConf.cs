/*
 * Parses the items XML into conf with no further reshaping.
 */
using System;
using Cross;

/// <summary>
/// 角色强化配置（items.xml）
/// </summary>
public class ClientItemsConf : DataConfigBase
{
    public void _loadConifg(byte[] data)
    {
        conf = XmlToVariant(data);
    }
}
