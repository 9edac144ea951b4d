using System;
using Cross;

/// <summary>
/// 活动界面配置（activity.xml）
/// </summary>
public class ClientActivityViewConf : DataConfigBase
{
    public void _loadConifg(byte[] data)
    {
        conf = XmlToVariant(data);
    }
}
