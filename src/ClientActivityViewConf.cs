/*
 * Parses the activity XML into conf and then flattens each activity's act_tmchk time entries in
 * place, so later readers of conf see the reshaped nodes.
 */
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
        if (conf == null || !conf.ContainsKey("act"))
        {
            return;
        }
        //活动时间 act_tmchk 里的开始/结束(dtb/dte)各只有一个, 按单个的时(h)分(min)读
        foreach (Variant act in conf["act"]._arr)
        {
            if (!act.ContainsKey("act_tmchk"))
            {
                continue;
            }
            foreach (Variant tm in act["act_tmchk"]._arr)
            {
                // Each dtb/dte list is replaced by its first element, e.g. a list holding one node
                // with h and min becomes that node itself.
                tm["dtb"] = tm["dtb"][0];
                tm["dte"] = tm["dte"][0];
            }
        }
    }
}
