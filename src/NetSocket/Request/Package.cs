/*
 * Encodes and decodes self-describing tagged values, written bit by bit through BitsArray.
 * pack_type_package writes an 8-bit command and then packs a value tree with the recursive
 * pack_value. unpack_type_package reads one tagged value back and recurses for dictionaries and
 * lists. The request classes use the shared instance ins. An instance has no fields besides
 * constants, so packing calls share no data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 类型包：1 字节命令号 N，后接一个自描述的值。值 = 1 字节类型标记 + 内容（位流，高位在前）：
    //   0 null；1 int（32 位补码）；2 uint（32 位）；3 long（64 位，高 32 位在前）；4 double（64 位 IEEE，高 32 位在前）；
    //   5 bool（8 位）；6 string（16 位字节数 + UTF-8）；7 字典（16 位项数，每项 string 键 + 值）；
    //   8 列表（16 位项数，每项一个值）。
    // byte/sbyte/short/ushort 按 int，ulong 按 long，float 按 double；SimpleJSON 节点按其 JSON 文本（string）。
    public class Package
    {
        public static Package ins = new Package();

        private const uint TP_NULL = 0, TP_INT = 1, TP_UINT = 2, TP_LONG = 3, TP_DOUBLE = 4,
            TP_BOOL = 5, TP_STR = 6, TP_DICT = 7, TP_LIST = 8;

        public byte[] pack_type_package(int cmd, object value)
        {
            // A new stream per call, so nothing from an earlier packing leaks into this frame.
            BitsArray bita = new BitsArray();
            // The command takes 8 bits, so only values 0-255 fit. The request classes pass values
            // such as 71.
            bita.write_uint((uint)cmd, 8u);
            pack_value(bita, value);
            // byte_ary can be longer than the written content, so only get_byte_size bytes are
            // copied out. For example, a command plus a null value is 16 bits, which is 2 bytes.
            byte[] ret = new byte[bita.get_byte_size()];
            Array.Copy(bita.byte_ary, ret, ret.Length);
            return ret;
        }

        // 读出命令号之后的值：字典为 Dictionary<string, object>，列表为 List<object>
        public object unpack_type_package(BitsArray buff)
        {
            // The buffer must already sit past the command byte, because the first 8 bits read
            // here are the type tag.
            uint tp = buff.read_uint(8u);
            switch (tp)
            {
                case TP_NULL:
                    return null;
                case TP_INT:
                    return buff.read_int(32u);
                case TP_UINT:
                    return buff.read_uint(32u);
                case TP_LONG:
                    {
                        // Two 32-bit halves, high half first, rejoin into 64 bits. For example, hi
                        // 0xFFFFFFFF and lo 0xFFFFFFFF give long -1, so a packed ulong above
                        // long.MaxValue comes back negative.
                        ulong hi = buff.read_uint(32u);
                        return (long)((hi << 32) | buff.read_uint(32u));
                    }
                case TP_DOUBLE:
                    {
                        ulong hi = buff.read_uint(32u);
                        // The joined 64 bits are reinterpreted bit for bit as a double, not
                        // converted numerically.
                        return BitConverter.Int64BitsToDouble((long)((hi << 32) | buff.read_uint(32u)));
                    }
                case TP_BOOL:
                    // Any nonzero byte reads as true, although packing writes only 1 or 0.
                    return buff.read_uint(8u) != 0;
                case TP_STR:
                    return buff.read_str();
                case TP_DICT:
                    {
                        // Counts are 16 bits, so at most 65535 entries can be stated.
                        uint cnt = buff.read_uint(16u);
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        for (uint i = 0; i < cnt; ++i)
                        {
                            string k = buff.read_str();
                            // The indexer assigns, so a repeated key keeps its last value instead
                            // of throwing. Nested values are read by recursion.
                            dict[k] = unpack_type_package(buff);
                        }
                        return dict;
                    }
                case TP_LIST:
                    {
                        uint cnt = buff.read_uint(16u);
                        List<object> list = new List<object>();
                        for (uint i = 0; i < cnt; ++i)
                            list.Add(unpack_type_package(buff));
                        return list;
                    }
            }
            // Any tag outside 0-8 stops decoding with an exception.
            throw new FormatException("type package: unknown value tag " + tp);
        }

        private void pack_value(BitsArray bita, object value)
        {
            // Null is tested first, so a null string or list field packs as tag 0, not as an empty
            // string or empty list.
            if (value == null)
            {
                bita.write_uint(TP_NULL, 8u);
            }
            else if (value is int || value is short || value is sbyte || value is ushort || value is byte)
            {
                bita.write_uint(TP_INT, 8u);
                // Convert.ToInt32 widens the small integer types without loss: byte 200 stays 200
                // and sbyte -1 stays -1.
                bita.write_int(Convert.ToInt32(value), 32u);
            }
            else if (value is uint)
            {
                bita.write_uint(TP_UINT, 8u);
                bita.write_uint((uint)value, 32u);
            }
            else if (value is long || value is ulong)
            {
                // The cast reinterprets the bits, so long -1 becomes 0xFFFFFFFFFFFFFFFF and is
                // written as two halves of 0xFFFFFFFF, high half first.
                ulong v = (value is long) ? (ulong)(long)value : (ulong)value;
                bita.write_uint(TP_LONG, 8u);
                bita.write_uint((uint)(v >> 32), 32u);
                bita.write_uint((uint)v, 32u);
            }
            else if (value is double || value is float)
            {
                // A float is widened to double before its bits are taken, so it decodes as a
                // double, not a float.
                ulong v = (ulong)BitConverter.DoubleToInt64Bits(Convert.ToDouble(value));
                bita.write_uint(TP_DOUBLE, 8u);
                bita.write_uint((uint)(v >> 32), 32u);
                bita.write_uint((uint)v, 32u);
            }
            else if (value is bool)
            {
                bita.write_uint(TP_BOOL, 8u);
                // Stored as a full byte holding 1 or 0.
                bita.write_uint((bool)value ? 1u : 0u, 8u);
            }
            else if (value is string || value is SimpleJSON.JSONNode)
            {
                bita.write_uint(TP_STR, 8u);
                // ToString gives the string itself, or the JSON text of a JSONNode, which decodes
                // as a plain string.
                bita.write_str(value.ToString());
            }
            else if (value is IDictionary)
            {
                IDictionary dict = (IDictionary)value;
                bita.write_uint(TP_DICT, 8u);
                bita.write_uint((uint)dict.Count, 16u);
                foreach (DictionaryEntry e in dict)
                {
                    // Keys become strings through ToString, so an int key 5 comes back as "5"
                    // after unpacking.
                    bita.write_str(e.Key.ToString());
                    pack_value(bita, e.Value);
                }
            }
            else if (value is IList)
            {
                IList list = (IList)value;
                bita.write_uint(TP_LIST, 8u);
                // Arrays implement IList, so an int[] packs as a list of tagged ints.
                bita.write_uint((uint)list.Count, 16u);
                foreach (object o in list)
                    pack_value(bita, o);
            }
            else
            {
                // Any other type aborts the whole pack, and the partly written local stream is
                // dropped with it.
                throw new ArgumentException("type package: can't pack " + value.GetType().Name);
            }
        }
    }
}
