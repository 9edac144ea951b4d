/*
 * Indexes the general-config "education" entries by their id field. initNetData rebuilds the
 * index, and GetEduConf looks an entry up, returning null for unknown ids.
 */
using System.Collections.Generic;
using Cross;

/// <summary>
/// 培养(时装/武器养成)数据
/// </summary>
public class EducationData
{
    protected Dictionary<int, Variant> _eduConf = new Dictionary<int, Variant>();

    /// <summary>
    /// 服务器通用配置加载完后, 整理培养配置
    /// </summary>
    public void initNetData()
    {
        _eduConf.Clear();
        Variant conf = LoadConfigManager.svrGeneralConfig.get_game_general_data("education");
        if (conf == null || conf._arr == null)
        {
            return;
        }
        for (int i = 0; i < conf._arr.Count; i++)
        {
            Variant edu = conf._arr[i];
            if (edu.ContainsKey("id"))
            {
                // Entries without id are skipped; when an id repeats, the later entry wins.
                _eduConf[edu["id"]._int] = edu;
            }
        }
    }

    public Variant GetEduConf(int id)
    {
        Variant conf;
        _eduConf.TryGetValue(id, out conf);
        return conf;
    }
}
