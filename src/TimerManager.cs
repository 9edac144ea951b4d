/*
 * Converts DateTime values to Unix seconds, and second counts to countdown text.
 */
using System;

/// <summary>
/// 时间换算：时间戳与倒计时文本。
/// </summary>
public class TimerManager
{
    private static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>时间转为秒级时间戳。</summary>
    public static long ConvertDateTimeInt(DateTime time)
    {
        // ToUniversalTime treats Unspecified-kind times as local. Fractional seconds are
        // truncated.
        return (long)(time.ToUniversalTime() - UnixStart).TotalSeconds;
    }

    /// <summary>
    /// 秒数转为倒计时文本 hh:mm:ss；withDay 为真且超过一天时前面加上“n天”。
    /// </summary>
    public static string get_time_ydms(uint seconds, bool withDay = true)
    {
        uint day = 0;
        uint rest = seconds;
        if (withDay)
        {
            // For example, 90061 seconds gives 1 day with 3661 left, shown as "1天01:01:01".
            // Without withDay the hours run past 24: "25:01:01".
            day = rest / 86400;
            rest = rest % 86400;
        }
        uint hour = rest / 3600;
        uint minute = rest % 3600 / 60;
        uint second = rest % 60;
        string text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        if (day > 0)
        {
            text = day + "天" + text;
        }
        return text;
    }
}
