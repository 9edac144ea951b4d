/*
 * Dynamic tree node through which config tables and server data are read. Each node is empty, a
 * single boxed value, a list, a string-keyed dictionary or an int-keyed dictionary; _kind tracks
 * which, and only the matching container is allocated. Writes set the shape lazily: a string-key
 * write makes an empty node a dictionary, while an int-key write or pushBack makes it a list, and
 * switching kinds drops the old contents. Reads are lenient: missing keys and out-of-range indexes
 * give null, and the numeric, string and bool accessors turn any node into 0, "" or false-like
 * defaults instead of throwing. Implicit conversions in both directions let callers assign and
 * read C# primitives directly, and the == operator against strings doubles as the null check
 * callers rely on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Cross
{
    /// <summary>
    /// 通用数据节点：配置表、服务器数据都以它构成的树来读取。
    /// 一个节点要么是单值（字符串/数字/布尔），要么是数组，要么是字符串键字典，要么是整数键字典。
    /// 空节点在第一次按字符串写入时成为字典，按整数写入或 pushBack 时成为数组。
    /// </summary>
    public class Variant
    {
        /// <summary>
        /// At most one of _val, _list, _strDct and _intkeyDct is set, the one matching the kind;
        /// None uses none of them.
        /// </summary>
        private enum Kind
        {
            None,
            Value,
            Arr,
            Dct,
            IntkeyDct,
        }

        private Kind _kind = Kind.None;
        private object _val;
        private List<Variant> _list;
        private Dictionary<string, Variant> _strDct;
        private Dictionary<int, Variant> _intkeyDct;

        public Variant()
        {
        }

        private static Variant FromValue(object val)
        {
            Variant v = new Variant();
            v._kind = Kind.Value;
            v._val = val;
            return v;
        }

        public bool isArr
        {
            get { return _kind == Kind.Arr; }
        }

        public bool isDct
        {
            get { return _kind == Kind.Dct; }
        }

        public bool isIntkeyDct
        {
            get { return _kind == Kind.IntkeyDct; }
        }

        /// <summary>
        /// Converting discards any value or children the node held; a node that is already a
        /// dictionary keeps its contents.
        /// </summary>
        public void setToDct()
        {
            if (_kind == Kind.Dct)
            {
                return;
            }
            _kind = Kind.Dct;
            _val = null;
            _list = null;
            _intkeyDct = null;
            _strDct = new Dictionary<string, Variant>();
        }

        public void useDct()
        {
            setToDct();
        }

        public void setToIntkeyDct()
        {
            if (_kind == Kind.IntkeyDct)
            {
                return;
            }
            _kind = Kind.IntkeyDct;
            _val = null;
            _list = null;
            _strDct = null;
            _intkeyDct = new Dictionary<int, Variant>();
        }

        /// <summary>
        /// Unlike the two public converters, this always allocates a new list, so each caller
        /// checks the kind before calling it.
        /// </summary>
        private void setToArr()
        {
            _kind = Kind.Arr;
            _val = null;
            _strDct = null;
            _intkeyDct = null;
            _list = new List<Variant>();
        }

        public Variant this[string key]
        {
            get
            {
                Variant ret;
                switch (_kind)
                {
                    case Kind.Dct:
                        // A null key reads as missing instead of throwing.
                        if (key != null && _strDct.TryGetValue(key, out ret))
                        {
                            return ret;
                        }
                        return null;
                    case Kind.IntkeyDct:
                    case Kind.Arr:
                        int idx;
                        // On a list or int-keyed dictionary, numeric strings go to the int
                        // indexer, so node["2"] is node[2]; any other string gives null.
                        if (int.TryParse(key, out idx))
                        {
                            return this[idx];
                        }
                        return null;
                }
                return null;
            }
            set
            {
                switch (_kind)
                {
                    // On these kinds a non-numeric key makes int.Parse throw a FormatException.
                    case Kind.IntkeyDct:
                    case Kind.Arr:
                        this[int.Parse(key)] = value;
                        return;
                    case Kind.Dct:
                        break;
                    // An empty node becomes a dictionary; a value node does too and loses its
                    // value.
                    default:
                        setToDct();
                        break;
                }
                _strDct[key] = value;
            }
        }

        public Variant this[int idx]
        {
            get
            {
                Variant ret;
                switch (_kind)
                {
                    case Kind.Arr:
                        if (idx >= 0 && idx < _list.Count)
                        {
                            return _list[idx];
                        }
                        return null;
                    case Kind.IntkeyDct:
                        if (_intkeyDct.TryGetValue(idx, out ret))
                        {
                            return ret;
                        }
                        return null;
                    case Kind.Dct:
                        if (_strDct.TryGetValue(idx.ToString(), out ret))
                        {
                            return ret;
                        }
                        //没有该键时按位置取值(属性表 att[0] 即第一个属性的值)
                        if (idx >= 0 && idx < _strDct.Count)
                        {
                            // Position follows the dictionary's enumeration order of its values.
                            return new List<Variant>(_strDct.Values)[idx];
                        }
                        return null;
                }
                return null;
            }
            set
            {
                switch (_kind)
                {
                    case Kind.IntkeyDct:
                        _intkeyDct[idx] = value;
                        return;
                    case Kind.Dct:
                        // An int write on a dictionary stores under the decimal string, so 3 goes
                        // to key "3".
                        _strDct[idx.ToString()] = value;
                        return;
                    case Kind.Arr:
                        break;
                    default:
                        setToArr();
                        break;
                }
                // Writing past the end pads with nulls: setting index 3 on an empty node gives
                // [null, null, null, v]. Index == Count appends, a smaller index overwrites, and a
                // negative index throws.
                while (_list.Count < idx)
                {
                    _list.Add(null);
                }
                if (idx == _list.Count)
                {
                    _list.Add(value);
                }
                else
                {
                    _list[idx] = value;
                }
            }
        }

        public Variant this[uint idx]
        {
            get
            {
                // Dictionaries look up the decimal string; other kinds use the int indexer.
                if (_kind == Kind.Dct)
                {
                    return this[idx.ToString()];
                }
                return this[(int)idx];
            }
        }

        public bool ContainsKey(string key)
        {
            switch (_kind)
            {
                case Kind.Dct:
                    return key != null && _strDct.ContainsKey(key);
                case Kind.IntkeyDct:
                case Kind.Arr:
                    int idx;
                    return int.TryParse(key, out idx) && ContainsKey(idx);
            }
            return false;
        }

        public bool ContainsKey(int idx)
        {
            switch (_kind)
            {
                case Kind.Arr:
                    // For lists, "contains" means the index is in range, so a stored null element
                    // still counts.
                    return idx >= 0 && idx < _list.Count;
                case Kind.IntkeyDct:
                    return _intkeyDct.ContainsKey(idx);
                case Kind.Dct:
                    return _strDct.ContainsKey(idx.ToString());
            }
            return false;
        }

        /// <summary>
        /// Value and empty nodes count 0.
        /// </summary>
        public int Count
        {
            get
            {
                switch (_kind)
                {
                    case Kind.Arr:
                        return _list.Count;
                    case Kind.Dct:
                        return _strDct.Count;
                    case Kind.IntkeyDct:
                        return _intkeyDct.Count;
                }
                return 0;
            }
        }

        public int Length
        {
            get { return Count; }
        }

        public void pushBack(Variant v)
        {
            switch (_kind)
            {
                case Kind.Dct:
                    // On a dictionary the new key is the current count as text: with keys "0",
                    // "1", "3" the count is 3, so key "3" is overwritten rather than a fourth
                    // entry added.
                    _strDct[_strDct.Count.ToString()] = v;
                    return;
                case Kind.IntkeyDct:
                    _intkeyDct[_intkeyDct.Count] = v;
                    return;
                case Kind.Arr:
                    break;
                default:
                    setToArr();
                    break;
            }
            _list.Add(v);
        }

        /// <summary>把另一个节点的内容并入本节点：字典逐键覆盖，数组逐个追加。</summary>
        public void mergeFrom(Variant other)
        {
            // Child nodes are shared by reference, not cloned, and a null source changes nothing.
            if (other == null)
            {
                return;
            }
            switch (other._kind)
            {
                // Into an empty target this creates a list; into a dictionary target, pushBack
                // numbers the entries by count.
                case Kind.Arr:
                    foreach (Variant v in other._list)
                    {
                        pushBack(v);
                    }
                    break;
                case Kind.Dct:
                    foreach (KeyValuePair<string, Variant> kv in other._strDct)
                    {
                        // Goes through the string indexer, so an empty target becomes a dictionary
                        // and a list target accepts only numeric keys.
                        this[kv.Key] = kv.Value;
                    }
                    break;
                case Kind.IntkeyDct:
                    // Only an empty target is converted; a dictionary target gets the keys as
                    // decimal strings, and a list target gets them as positions with null padding.
                    if (_kind == Kind.None)
                    {
                        setToIntkeyDct();
                    }
                    foreach (KeyValuePair<int, Variant> kv in other._intkeyDct)
                    {
                        this[kv.Key] = kv.Value;
                    }
                    break;
                case Kind.Value:
                    // Replaces the whole node, dropping any children the target had.
                    setValue(other._val);
                    break;
            }
        }

        public List<Variant> _arr
        {
            get
            {
                // Reading _arr on an empty node turns it into an empty list, so later non-numeric
                // string writes to that node throw.
                if (_kind == Kind.None)
                {
                    setToArr();
                }
                if (_kind == Kind.Arr)
                {
                    return _list;
                }
                if (_kind == Kind.IntkeyDct)
                {
                    //整数键字典按键从小到大(副本的 diff_lvl 按 lv 存, [0] 是最低难度)
                    List<int> keys = new List<int>(_intkeyDct.Keys);
                    keys.Sort();
                    // Returns a new list, so adding to it leaves the node unchanged; keys {5:a,
                    // 1:b} give [b, a].
                    return keys.ConvertAll(k => _intkeyDct[k]);
                }
                // Value nodes and string-keyed dictionaries yield a new empty list.
                return new List<Variant>();
            }
        }

        /// <summary>所有子节点（数组本身，或字典的值）。</summary>
        public List<Variant> _dct
        {
            get
            {
                switch (_kind)
                {
                    case Kind.Arr:
                        // For lists the live list comes back, so edits show in the node; the
                        // dictionary kinds return a snapshot of their values.
                        return _list;
                    case Kind.Dct:
                        return new List<Variant>(_strDct.Values);
                    case Kind.IntkeyDct:
                        return new List<Variant>(_intkeyDct.Values);
                }
                return new List<Variant>();
            }
        }

        public List<Variant> _intDct
        {
            get { return _dct; }
        }

        public Dictionary<string, Variant> _udct
        {
            get
            {
                if (_kind == Kind.Dct)
                {
                    return _strDct;
                }
                // Any other kind returns a new empty dictionary, and writes to it are lost.
                return new Dictionary<string, Variant>();
            }
        }

        public Dictionary<int, Variant> _uintdct
        {
            get
            {
                if (_kind == Kind.IntkeyDct)
                {
                    return _intkeyDct;
                }
                return new Dictionary<int, Variant>();
            }
        }

        public List<string> StrKeys
        {
            get
            {
                // Keys come back as text for every kind: int keys and list positions become
                // decimal strings, so any node can be indexed with them.
                List<string> keys = new List<string>();
                switch (_kind)
                {
                    case Kind.Dct:
                        keys.AddRange(_strDct.Keys);
                        break;
                    case Kind.IntkeyDct:
                        foreach (int k in _intkeyDct.Keys)
                        {
                            keys.Add(k.ToString());
                        }
                        break;
                    case Kind.Arr:
                        for (int i = 0; i < _list.Count; i++)
                        {
                            keys.Add(i.ToString());
                        }
                        break;
                }
                return keys;
            }
        }

        public List<int> IntKeys
        {
            get
            {
                List<int> keys = new List<int>();
                switch (_kind)
                {
                    case Kind.IntkeyDct:
                        keys.AddRange(_intkeyDct.Keys);
                        break;
                    case Kind.Dct:
                        foreach (string k in _strDct.Keys)
                        {
                            int i;
                            // Non-numeric dictionary keys are left out.
                            if (int.TryParse(k, out i))
                            {
                                keys.Add(i);
                            }
                        }
                        break;
                    case Kind.Arr:
                        for (int i = 0; i < _list.Count; i++)
                        {
                            keys.Add(i);
                        }
                        break;
                }
                return keys;
            }
        }

        /// <summary>
        /// Turns the node into a plain value and releases any children; the _int and _bool setters
        /// and mergeFrom use it.
        /// </summary>
        private void setValue(object val)
        {
            _kind = Kind.Value;
            _val = val;
            _list = null;
            _strDct = null;
            _intkeyDct = null;
        }

        /// <summary>是否是整数值（整数，或写成整数的字符串）。</summary>
        public bool isInteger
        {
            get
            {
                if (_kind != Kind.Value || _val == null)
                {
                    return false;
                }
                // Only whole-number text counts, so " 42 " is an integer and "4.2" is not; boxed
                // float and double are never integers.
                if (_val is string)
                {
                    long l;
                    return long.TryParse(((string)_val).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l);
                }
                return _val is int || _val is uint || _val is long || _val is ulong || _val is short || _val is ushort || _val is byte || _val is sbyte;
            }
        }

        private long toLong()
        {
            // Containers and empty nodes read as 0, and bools read as 1 or 0.
            if (_kind != Kind.Value || _val == null)
            {
                return 0L;
            }
            if (_val is bool)
            {
                return (bool)_val ? 1L : 0L;
            }
            if (_val is string)
            {
                string s = ((string)_val).Trim();
                long l;
                // Text tries long first, then a truncating double parse, so "3.7" gives 3 and
                // "abc" gives 0; the invariant culture keeps "." as the decimal mark.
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
            if (_val is float || _val is double)
            {
                return (long)Convert.ToDouble(_val, CultureInfo.InvariantCulture);
            }
            if (_val is ulong)
            {
                // Cast directly because Convert.ToInt64 throws OverflowException for ulong values
                // above long.MaxValue.
                return (long)(ulong)_val;
            }
            return Convert.ToInt64(_val, CultureInfo.InvariantCulture);
        }

        private double toDouble()
        {
            if (_kind != Kind.Value || _val == null)
            {
                return 0.0;
            }
            if (_val is bool)
            {
                return (bool)_val ? 1.0 : 0.0;
            }
            if (_val is string)
            {
                double d;
                if (double.TryParse(((string)_val).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
                return 0.0;
            }
            return Convert.ToDouble(_val, CultureInfo.InvariantCulture);
        }

        public string _str
        {
            get
            {
                if (_kind != Kind.Value || _val == null)
                {
                    return string.Empty;
                }
                if (_val is string)
                {
                    return (string)_val;
                }
                if (_val is bool)
                {
                    // Bools print as lowercase "true"/"false", unlike bool.ToString, and _bool
                    // reads those strings back.
                    return (bool)_val ? "true" : "false";
                }
                return Convert.ToString(_val, CultureInfo.InvariantCulture);
            }
        }

        public int _int
        {
            // _int32, _uint and _uint32 all narrow the same toLong result with a cast.
            get { return (int)toLong(); }
            // Setting replaces the node with an int value, whatever it held before.
            set { setValue(value); }
        }

        public int _int32
        {
            get { return (int)toLong(); }
        }

        public uint _uint
        {
            get { return (uint)toLong(); }
        }

        public uint _uint32
        {
            get { return (uint)toLong(); }
        }

        public long _int64
        {
            get { return toLong(); }
        }

        public float _float
        {
            get { return (float)toDouble(); }
        }

        public double _double
        {
            get { return toDouble(); }
        }

        public bool _bool
        {
            set { setValue(value); }
            get
            {
                // Containers read as true even when empty; an empty node reads as false.
                switch (_kind)
                {
                    case Kind.None:
                        return false;
                    case Kind.Value:
                        break;
                    default:
                        return true;
                }
                if (_val is bool)
                {
                    return (bool)_val;
                }
                if (_val is string)
                {
                    string s = ((string)_val).Trim();
                    if (string.Equals(s, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (s.Length == 0 || string.Equals(s, "false", StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
                // Other text and numbers are true when nonzero, so "2" is true while "yes" parses
                // to 0 and is false.
                return toDouble() != 0.0;
            }
        }

        /// <summary>坐标：本身是 Point，或是带 x/y 的字典。</summary>
        public Point _point
        {
            get
            {
                // A node that is itself a Point is returned as is; otherwise x and y are read as
                // floats into a new Point, and the result is null when either key is missing.
                Point p = this as Point;
                if (p != null)
                {
                    return p;
                }
                if (ContainsKey("x") && ContainsKey("y"))
                {
                    return new Point(this["x"]._float, this["y"]._float);
                }
                return null;
            }
        }

        public override string ToString()
        {
            return _str;
        }

        public override bool Equals(object obj)
        {
            // Equality is by reference, so two nodes with the same content are not Equals, and
            // hash lookups keyed by nodes use identity.
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(Variant v, string s)
        {
            // Casting to object avoids recursing into this operator. Because the operator takes a
            // string, comparing a node with the null literal binds here and works as a null check.
            if (s == null || (object)v == null)
            {
                return (object)v == null && s == null;
            }
            // Only value nodes compare, so a container never equals a string; a number node equals
            // its invariant text, e.g. 5 == "5".
            return v._kind == Kind.Value && v._str == s;
        }

        public static bool operator !=(Variant v, string s)
        {
            return !(v == s);
        }

        public static implicit operator Variant(string v)
        {
            // Each conversion wraps the primitive in a new value node, so node["k"] = 5 stores a
            // new child.
            return FromValue(v);
        }

        public static implicit operator Variant(int v)
        {
            return FromValue(v);
        }

        public static implicit operator Variant(uint v)
        {
            return FromValue(v);
        }

        public static implicit operator Variant(long v)
        {
            return FromValue(v);
        }

        public static implicit operator Variant(float v)
        {
            return FromValue(v);
        }

        public static implicit operator Variant(double v)
        {
            return FromValue(v);
        }

        public static implicit operator Variant(bool v)
        {
            return FromValue(v);
        }

        public static implicit operator string(Variant v)
        {
            // A null node converts to null, 0 or false rather than throwing, so reading a missing
            // key straight into a primitive yields the default.
            return (object)v == null ? null : v._str;
        }

        public static implicit operator int(Variant v)
        {
            return (object)v == null ? 0 : v._int;
        }

        public static implicit operator uint(Variant v)
        {
            return (object)v == null ? 0u : v._uint;
        }

        public static implicit operator long(Variant v)
        {
            return (object)v == null ? 0L : v._int64;
        }

        public static implicit operator float(Variant v)
        {
            return (object)v == null ? 0f : v._float;
        }

        public static implicit operator double(Variant v)
        {
            return (object)v == null ? 0.0 : v._double;
        }

        public static implicit operator List<Variant>(Variant v)
        {
            // Goes through _arr, so converting an empty node also turns it into a list.
            return (object)v == null ? null : v._arr;
        }

        public static implicit operator bool(Variant v)
        {
            return (object)v != null && v._bool;
        }
    }
}
