/*
 * Turns UTF-8 table bytes into typed records. Parser gets rows from ReadLines, maps header names
 * to column indexes, and uses reflection to pair each public field carrying ColumnMappingAttribute
 * with a column. Every later row becomes a new T whose mapped cells pass through TryConvert. A bad
 * cell is logged and leaves its field at the default without dropping the row. ParserShieldStrings
 * shares only Decode.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 表格解析：第一行是表头，以下每行一条记录，按 ColumnMapping 的列名填到字段上
/// </summary>
public class CsvImporter
{
    /// <summary>
    /// Separates array elements and vector parts within one cell, as in "1|2|3"; it never splits
    /// the cell itself.
    /// </summary>
    public const char ArraySeparator = '|';

    public static T[] Parser<T>(byte[] bytes) where T : new()
    {
        List<string[]> lines = ReadLines(bytes);
        // Null or empty input gives an empty array, never null.
        if (lines.Count == 0)
        {
            return new T[0];
        }
        string[] header = lines[0];
        Dictionary<string, int> columns = new Dictionary<string, int>();
        for (int i = 0; i < header.Length; i++)
        {
            string name = header[i].Trim();
            // Blank header cells are skipped; for a repeated name the leftmost column wins.
            if (name.Length > 0 && !columns.ContainsKey(name))
            {
                columns.Add(name, i);
            }
        }

        Type type = typeof(T);
        List<FieldInfo> fields = new List<FieldInfo>();
        List<int> indexs = new List<int>();
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            ColumnMappingAttribute mapping = (ColumnMappingAttribute)Attribute.GetCustomAttribute(field, typeof(ColumnMappingAttribute));
            if (mapping == null)
            {
                continue;
            }
            // Tries the names in order and stops at the first one in the header. A failed
            // TryGetValue writes 0, so index is reset to -1; otherwise column 0 would be mapped.
            int index = -1;
            for (int i = 0; i < mapping.names.Length && index < 0; i++)
            {
                if (!columns.TryGetValue(mapping.names[i], out index))
                {
                    index = -1;
                }
            }
            // A field with no matching column is dropped here once, not checked per row.
            if (index < 0)
            {
                Debug.LogWarning(string.Format("CsvImporter {0}: no column {1}, field {2} keeps its default", type.Name, string.Join("/", mapping.names), field.Name));
                continue;
            }
            fields.Add(field);
            indexs.Add(index);
        }

        List<T> rows = new List<T>();
        for (int line = 1; line < lines.Count; line++)
        {
            string[] cells = lines[line];
            T row = new T();
            for (int i = 0; i < fields.Count; i++)
            {
                int index = indexs[i];
                // A short row leaves fields past its end at their defaults.
                if (index >= cells.Length)
                {
                    continue;
                }
                object value;
                if (TryConvert(cells[index], fields[i].FieldType, out value))
                {
                    // Null comes from an empty non-string cell and keeps the default.
                    if (value != null)
                    {
                        fields[i].SetValue(row, value);
                    }
                }
                else
                {
                    Debug.LogError(string.Format("CsvImporter {0}: line {1} column {2}: bad value \"{3}\" for {4}", type.Name, line + 1, header[index], cells[index], fields[i].FieldType.Name));
                }
            }
            rows.Add(row);
        }
        return rows.ToArray();
    }

    /// <summary>
    /// 屏蔽字表：每行一个词
    /// </summary>
    public static string[] ParserShieldStrings(byte[] bytes)
    {
        List<string> words = new List<string>();
        string text = Decode(bytes);
        // Splitting on '\n' alone also handles CRLF, because Trim removes the '\r'.
        foreach (string line in text.Split('\n'))
        {
            string word = line.Trim();
            if (word.Length > 0)
            {
                words.Add(word);
            }
        }
        return words.ToArray();
    }

    private static string Decode(byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }
        string text = Encoding.UTF8.GetString(bytes);
        // Drops a leading byte-order mark so it does not join the first header name.
        if (text.Length > 0 && text[0] == '\uFEFF')
        {
            text = text.Substring(1);
        }
        return text;
    }

    /// <summary>
    /// 拆行拆格，支持双引号包起来的格（格内可有逗号、换行，"" 表示一个引号），跳过空行
    /// </summary>
    private static List<string[]> ReadLines(byte[] bytes)
    {
        string text = Decode(bytes);
        List<string[]> lines = new List<string[]>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        // Runs one step past the end with a synthetic '\n', so the last row is flushed even
        // without a trailing newline.
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c == '"')
                {
                    // A doubled quote emits one quote and skips the second; a lone quote ends
                    // quoted mode, so "a""b" yields a"b.
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (i < text.Length)
                {
                    cell.Append(c);
                }
                continue;
            }
            // A quote opens quoted mode anywhere in a cell, so ab"c,d" gives the single cell
            // abc,d.
            if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
                // A row whose only cell is blank is skipped as an empty line; a row of bare commas
                // has several cells and is kept.
                if (cells.Count > 1 || cells[0].Trim().Length > 0)
                {
                    lines.Add(cells.ToArray());
                }
                cells.Clear();
            }
            else if (c != '\r')
            {
                cell.Append(c);
            }
        }
        return lines;
    }

    private static bool TryConvert(string text, Type type, out object value)
    {
        value = null;
        text = text.Trim();
        if (type == typeof(string))
        {
            value = text;
            return true;
        }
        // An empty non-string cell succeeds with null, which callers treat as keeping the default.
        if (text.Length == 0)
        {
            return true;
        }
        // Parts convert recursively: "1|2|x" for int[] fails as a whole, while the empty part in
        // "1||3" leaves its slot at the default, giving 1, 0, 3.
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            string[] parts = text.Split(ArraySeparator);
            Array array = Array.CreateInstance(element, parts.Length);
            for (int i = 0; i < parts.Length; i++)
            {
                object item;
                if (!TryConvert(parts[i], element, out item))
                {
                    return false;
                }
                if (item != null)
                {
                    array.SetValue(item, i);
                }
            }
            value = array;
            return true;
        }
        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            // Missing parts stay 0 and a fourth part is ignored, so "1|2" as a Vector3 gives
            // (1,2,0); a Vector2 still parses a third part but drops it.
            string[] parts = text.Split(ArraySeparator);
            float[] xyz = new float[3];
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                if (!float.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out xyz[i]))
                {
                    return false;
                }
            }
            if (type == typeof(Vector2))
            {
                value = new Vector2(xyz[0], xyz[1]);
            }
            else
            {
                value = new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            return true;
        }
        if (type == typeof(bool))
        {
            // Only 1, 0, true and false, in any case, are accepted.
            if (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                value = true;
                return true;
            }
            if (text == "0" || text.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                value = false;
                return true;
            }
            return false;
        }
        if (type.IsEnum)
        {
            try
            {
                value = Enum.Parse(type, text, true);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        try
        {
            // "-1" for a uint raises OverflowException and fails; invariant culture makes "1.5"
            // parse the same on every machine.
            value = Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
        catch (OverflowException)
        {
            return false;
        }
    }
}
