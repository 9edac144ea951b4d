/*
 * Computes an activity's start and end times in milliseconds from its config, taken either from
 * absolute date strings or as whole-day offsets from the account's first activation. The two times
 * are returned as strings in a new Variant.
 */
using System;
using Cross;

/// <summary>
/// 活动数据: 账号首次激活时间, 活动的起止时间
/// </summary>
public class ActivityData
{
    /// <summary>
    /// 账号首次激活时间(秒)
    /// </summary>
    public long firstracttmt = 0;

    /// <summary>
    /// 按活动配置算出起止时间(毫秒): act_start, act_over
    /// 配置用 tb/te 写绝对日期, 或用 optm_b/optm_e 写相对激活时间的天数
    /// </summary>
    public Variant set_time_str(Variant conf)
    {
        // A null config, or one with neither key pair, gives null.
        if (conf == null)
        {
            return null;
        }
        long start;
        long over;
        // Absolute dates take precedence when both pairs are present.
        if (conf.ContainsKey("tb") && conf.ContainsKey("te"))
        {
            start = _toMs(conf["tb"]._str);
            over = _toMs(conf["te"]._str);
        }
        else if (conf.ContainsKey("optm_b") && conf.ContainsKey("optm_e"))
        {
            // Rounds the activation seconds down to a multiple of 86400 and adds whole days:
            // firstracttmt 90000 gives firstDay 86400000 ms, and optm_b 2 then gives start
            // 259200000.
            long firstDay = (firstracttmt - firstracttmt % 86400) * 1000;
            start = firstDay + (long)conf["optm_b"]._int * 86400000L;
            over = firstDay + (long)conf["optm_e"]._int * 86400000L;
        }
        else
        {
            return null;
        }
        Variant t = new Variant();
        t["act_start"] = start.ToString();
        t["act_over"] = over.ToString();
        return t;
    }

    static long _toMs(string date)
    {
        DateTime tm;
        // An unparseable date gives 0; a date without a zone is taken as local time before
        // conversion to UTC.
        if (!DateTime.TryParse(date, out tm))
        {
            return 0;
        }
        return (long)(tm.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }
}
