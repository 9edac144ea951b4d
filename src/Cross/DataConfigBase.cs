/*
 * Turns configuration XML bytes into a Variant tree and offers lookups over it. XmlToVariant loads
 * the bytes, logging and returning null if the XML is malformed, and then ElementToVariant
 * recurses from the root element. MapBy, Children and FindBy read the arrays that this conversion
 * builds for repeated child tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// 配置文件基类：XML 读成 Variant 树。
    /// 元素是一个字典：属性成为同名的字符串值，子元素按标签名归成数组（conf["标签"]._arr[i]）；
    /// 只有文字的元素是字符串值。
    /// </summary>
    public class DataConfigBase
    {
        public Variant conf;

        /// <summary>
        /// 解析整份 XML，返回根元素；数据为空或不是 XML 时返回 null
        /// </summary>
        public static Variant XmlToVariant(byte[] data)
        {
            // Null or empty input returns null before any parse, so no error is logged for it.
            if (data == null || data.Length == 0)
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                {
                    doc.Load(stream);
                }
            }
            catch (XmlException ex)
            {
                Debug.LogError("config xml error: " + ex.Message);
                return null;
            }
            return ElementToVariant(doc.DocumentElement);
        }

        protected static Variant ElementToVariant(XmlElement element)
        {
            // 只有文字的元素就是一个字符串值
            if (element.Attributes.Count == 0 && element.SelectSingleNode("*") == null && element.InnerText.Trim().Length > 0)
            {
                // An element with no attributes, no child elements and non-blank text becomes its
                // trimmed text, so <name> Sword </name> gives "Sword"; a blank element falls
                // through and becomes an empty dictionary.
                return element.InnerText.Trim();
            }
            Variant node = new Variant();
            node.setToDct();
            // Attributes become string values keyed by name, and any text that sits next to
            // attributes or child elements is dropped.
            foreach (XmlAttribute att in element.Attributes)
            {
                node[att.Name] = att.Value;
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                XmlElement e = child as XmlElement;
                if (e == null)
                {
                    continue;
                }
                // Repeated tags collect in one array in document order, and a tag that appears
                // only once still gets a one-element array.
                Variant group = node[e.Name];
                if (group == null)
                {
                    group = new Variant();
                    node[e.Name] = group;
                }
                group.pushBack(ElementToVariant(e));
            }
            return node;
        }

        /// <summary>
        /// 把一组元素改成以某个属性为键的字典（按编号查找的节点用）
        /// </summary>
        protected static Variant MapBy(Variant arr, string key)
        {
            // Missing input gives an empty dictionary rather than null, and a later item with the
            // same key value replaces an earlier one.
            Variant map = new Variant();
            map.setToDct();
            if (arr == null)
            {
                return map;
            }
            foreach (Variant item in arr._dct)
            {
                if (item != null && item.ContainsKey(key))
                {
                    map[item[key]._str] = item;
                }
            }
            return map;
        }

        /// <summary>
        /// 某个元素下名为 name 的子元素，没有时为空表
        /// </summary>
        protected static List<Variant> Children(Variant node, string name)
        {
            // A missing node or tag yields a new empty list, so callers can loop without checking
            // for null.
            if (node == null || !node.ContainsKey(name))
            {
                return new List<Variant>();
            }
            return node[name]._arr;
        }

        /// <summary>
        /// 在一组元素里找属性 key 等于 val 的那个
        /// </summary>
        protected static Variant FindBy(Variant arr, string key, string val)
        {
            if (arr == null)
            {
                return null;
            }
            // Only the first matching item is returned.
            foreach (Variant item in arr._dct)
            {
                if (item != null && item[key] == val)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
