/*
 * Holds client settings stored in PlayerPrefs under keys prefixed "sys_", with per-key defaults,
 * plus the flags and thresholds for idle automation.
 */
using Cross;
using UnityEngine;

/// <summary>
/// 系统设置数据: 本地缓存设置, 挂机自动设置
/// </summary>
public class SystemData
{
    /// <summary>
    /// 挂机设置: autoRespawn 自动复活 ...
    /// </summary>
    public Variant _autoData = new Variant();

    public float autoHp = 0.5f;            //血量低于该比例时自动吃药
    public float autoMp = 0.5f;            //蓝量低于该比例时自动吃药
    public bool autoReauto = true;         //空闲时自动挂机

    public SystemData()
    {
        // The cached flag is read once at construction. An unset key defaults to "0", so
        // autoRespawn starts false.
        _autoData["autoRespawn"] = get_cache_data("autoRespawn") == "1";
    }

    /// <summary>
    /// 读取本地缓存的设置
    /// </summary>
    public string get_cache_data(string key)
    {
        return PlayerPrefs.GetString("sys_" + key, _defaultValue(key));
    }

    public void set_cache_data(string key, string value)
    {
        // PlayerPrefs keeps the value in memory and writes it to disk on quit or on an explicit
        // PlayerPrefs.Save.
        PlayerPrefs.SetString("sys_" + key, value);
    }

    static string _defaultValue(string key)
    {
        switch (key)
        {
            case "ShowLevel":
                return "2";
            case "ShowPlayerNum":
                return "10";
        }
        // Every other key, including autoRespawn, defaults to "0".
        return "0";
    }
}
