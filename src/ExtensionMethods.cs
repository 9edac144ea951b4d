/*
 * Provides string splitting, lenient number parsing, uint-to-Chinese numerals, a null-or-empty
 * test for any value, and stack-style Push/Pop on lists. ToInt and ToUint share toLong. ToChinese
 * builds its text with chineseGroups, which recurses through 亿 and 万 groups and hands four-digit
 * chunks to chineseBelow10000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 游戏里通用的扩展方法：字符串拆分与转数字、判空、列表当栈使用。
/// </summary>
public static class ExtensionMethods
{
    /// <summary>按分隔符拆分；空串或 null 得到空数组，中间和两端的空段保留（位置不变）。</summary>
    public static string[] split(this string str, string separator)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new string[0];
        }
        return str.Split(new string[] { separator }, StringSplitOptions.None);
    }

    /// <summary>转为 int；不是数字时为 0，带小数时取整数部分。</summary>
    public static int ToInt(this string str)
    {
        return (int)toLong(str);
    }

    /// <summary>转为 uint；不是数字时为 0。</summary>
    public static uint ToUint(this string str)
    {
        return (uint)toLong(str);
    }

    private static long toLong(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0L;
        }
        // Tries an invariant-culture integer first, then a float truncated toward zero: " 42 "
        // gives 42, "3.9" gives 3, "-2.5" gives -2, and anything else gives 0.
        string s = str.Trim();
        long l;
        if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
        {
            return l;
        }
        double d;
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
        {
            return (long)d;
        }
        return 0L;
    }

    private static readonly string[] ChineseDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
    private static readonly string[] ChineseUnits = { "", "十", "百", "千" };

    /// <summary>数字写成中文，如 12 为“十二”，105 为“一百零五”，20001 为“二万零一”。</summary>
    public static string ToChinese(this uint num)
    {
        if (num == 0)
        {
            return ChineseDigits[0];
        }
        string text = chineseGroups(num);
        //开头的“一十”读作“十”
        if (text.StartsWith("一十"))
        {
            // Only a leading 一十 is shortened: 110000 gives 十一万, but 112 stays 一百一十二.
            text = text.Substring(1);
        }
        return text;
    }

    private static string chineseGroups(uint num)
    {
        // Splits off the 亿 part and recurses, so the remainder below 10^8 goes through the 万
        // logic.
        if (num >= 100000000)
        {
            return chineseGroups(num / 100000000) + "亿" + chineseRest(num % 100000000, 10000000);
        }
        if (num >= 10000)
        {
            return chineseBelow10000(num / 10000) + "万" + chineseRest(num % 10000, 1000);
        }
        return chineseBelow10000(num);
    }

    //高位之后剩下的部分：不满一位时补“零”
    private static string chineseRest(uint rest, uint highest)
    {
        if (rest == 0)
        {
            return string.Empty;
        }
        // highest is the top place value of the remainder. A smaller remainder means that place is
        // zero, so 零 is inserted: 100000005 gives 一亿零五.
        return (rest < highest ? ChineseDigits[0] : string.Empty) + chineseGroups(rest);
    }

    private static string chineseBelow10000(uint num)
    {
        string text = string.Empty;
        bool zero = false;
        // Walks from thousands down to ones. A zero digit sets the pending 零 only after something
        // has been written, and one 零 covers a whole run of zeros, so 1001 gives 一千零一 and 1000
        // gives 一千.
        for (int unit = 3; unit >= 0; unit--)
        {
            uint div = (uint)Math.Pow(10, unit);
            uint digit = num / div % 10;
            if (digit == 0)
            {
                zero = text.Length > 0;
                continue;
            }
            if (zero)
            {
                text += ChineseDigits[0];
                zero = false;
            }
            text += ChineseDigits[digit] + ChineseUnits[unit];
        }
        return text;
    }

    /// <summary>null、空串、空集合都算空。</summary>
    public static bool IsNullOrEmpty<T>(this T obj)
    {
        if (obj == null)
        {
            return true;
        }
        // Anything that is neither a string nor a non-generic ICollection counts as empty only
        // when null. A collection that implements only the generic interface therefore never
        // counts as empty here.
        string str = obj as string;
        if (str != null)
        {
            return str.Length == 0;
        }
        ICollection collection = obj as ICollection;
        if (collection != null)
        {
            return collection.Count == 0;
        }
        return false;
    }

    /// <summary>加到列表末尾（当栈用）。</summary>
    public static void Push<T>(this List<T> list, T item)
    {
        list.Add(item);
    }

    /// <summary>取出并移除列表末尾的元素（当栈用）。</summary>
    public static T Pop<T>(this List<T> list)
    {
        // On an empty list last is -1, and the indexer throws ArgumentOutOfRangeException.
        int last = list.Count - 1;
        T item = list[last];
        list.RemoveAt(last);
        return item;
    }
}
