/*
 * Parses the AI XML into conf and rebuilds two ordered lists of item template ids, one from the
 * hprec entries and one from the mprec entries, keeping file order.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 挂机配置（ai.xml）：自动吃的回血、回蓝药，按先后顺序
/// </summary>
public class ClientAIConf : DataConfigBase
{
    public List<int> hpRecItms = new List<int>();

    public List<int> mpRecItms = new List<int>();

    public void _loadConifg(byte[] data)
    {
        conf = XmlToVariant(data);
        // Both lists are cleared before the null check, so a failed parse leaves them empty
        // instead of keeping the previous load.
        hpRecItms.Clear();
        mpRecItms.Clear();
        if (conf == null)
        {
            return;
        }
        if (conf.ContainsKey("hprec"))
        {
            foreach (Variant v in conf["hprec"]._arr)
            {
                hpRecItms.Add(v["tpid"]._int);
            }
        }
        if (conf.ContainsKey("mprec"))
        {
            foreach (Variant v in conf["mprec"]._arr)
            {
                mpRecItms.Add(v["tpid"]._int);
            }
        }
    }
}
