/*
 * Field attribute listing one or more column header names; params lets it take any number of
 * aliases.
 */
using System;

/// <summary>
/// 表格列映射：字段对应表头里的列名（可给多个别名）
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ColumnMappingAttribute : Attribute
{
    public string[] names;

    public ColumnMappingAttribute(params string[] names)
    {
        this.names = names;
    }
}
