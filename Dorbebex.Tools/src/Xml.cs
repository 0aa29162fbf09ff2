/*
 * Reads and writes XML node data with fallbacks. Element getters select one node by XPath and
 * convert its InnerText; attribute getters read a named attribute of the given node. A missing
 * node or attribute, or numeric text that SMath.IsNumeric rejects, gives 0, false, "" or the
 * caller's default instead of throwing. Find scans selected elements for an attribute name and
 * value, and SetAttribute creates the attribute if needed before setting it.
 */
using System;
using System.Xml;

namespace Dorbebex.Tools
{
    public static class Xml
    {
        /// <summary>
        /// 該当ノードから、属性に合致するノードを探す
        /// </summary>
        public static XmlNode Find(XmlNode Node, string TagName, string AttributesName, string AttributesValue)
        {
            // TagName is used as an XPath expression. The first matching node in document order
            // whose attribute name and value both match exactly, case-sensitively, is returned;
            // otherwise the result is null.
            XmlNodeList NodeList = Node.SelectNodes(TagName);
            if (NodeList == null) return null;
            foreach (XmlNode N in NodeList)
            {
                foreach (XmlAttribute attr in N.Attributes)
                {
                    //検索対象ありますはい
                    if (attr.Name == AttributesName
                     && attr.Value == AttributesValue)
                    {
                        return N;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// ｘｍｌ値を取得するための処理
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static double GetValueDouble(XmlNode node, string xpath)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return 0;
            if (SMath.IsNumeric(N.InnerText))
                return Convert.ToDouble(N.InnerText);
            else
                return 0;
        }
        public static double GetValueDouble(XmlNode node, string xpath, double defaultValue)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return defaultValue;
            if (SMath.IsNumeric(N.InnerText))
                return Convert.ToDouble(N.InnerText);
            else
                return defaultValue;
        }
        public static int GetValueInt(XmlNode node, string xpath)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null || !SMath.IsNumeric(N.InnerText)) return 0;
            // Text that passes IsNumeric but is not an integer, such as "1.5", is rounded to an
            // integer.
            return Convert.ToInt32(Convert.ToDouble(N.InnerText));
        }
        public static int GetValueInt(XmlNode node, string xpath,int defaultValue)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return defaultValue;
            // Convert.ToInt32 on a double rounds half to even, so "2.5" gives 2 and "3.5" gives 4.
            if (SMath.IsNumeric(N.InnerText))
                return Convert.ToInt32(Convert.ToDouble(N.InnerText));
            else
                return defaultValue;
        }
        public static bool GetValueBool(XmlNode node, string xpath)
        {
            // Only this bool overload accepts a null node and returns false for it.
            if (node == null) return false;
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return false;
            // Only the exact text "False" gives false; "false", an empty string or any other text
            // gives true.
            if (N.InnerText == "False") return false;
            else return true;
        }
        public static bool GetValueBool(XmlNode node, string xpath,bool defaultValue)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return defaultValue;
            // The default is used only when the node is missing. Present text never yields the
            // default: anything but "False" is true.
            if (N.InnerText == "False") return false;
            else return true;
        }
        public static string GetValueString(XmlNode node, string xpath)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return "";
            return N.InnerText;
        }
        public static string GetValueString(XmlNode node, string xpath,string defaultValue)
        {
            XmlNode N = node.SelectSingleNode(xpath);
            if (N == null) return defaultValue;
            return N.InnerText;
        }
        public static int GetAttributeInt(XmlNode node, string name)
        {
            if (node.Attributes[name] == null) return 0;
            if (SMath.IsNumeric(node.Attributes[name].Value))
                return Convert.ToInt32(Convert.ToDouble(node.Attributes[name].Value));
            else
                return 0;
        }
        public static double GetAttributeDouble(XmlNode node, string name)
        {
            if (node.Attributes[name] == null) return 0;
            if (SMath.IsNumeric(node.Attributes[name].Value))
                return Convert.ToDouble(node.Attributes[name].Value);
            else
                return 0;
        }
        public static string GetAttributeString(XmlNode node, string name)
        {
            if (node.Attributes[name] == null) return "";
            return node.Attributes[name].Value;
        }
        /// <summary>
        /// 属性値を型を指定して取得する（属性がない場合、文字列は""、数値は0）
        /// </summary>
        public static T GetAttribute<T>(XmlNode node, string name)
        {
            // For string T, the string getter is used, so a missing attribute gives "" rather than
            // null.
            if (typeof(T) == typeof(string))
                return (T)(object)GetAttributeString(node, name);
            if (node.Attributes[name] == null || !SMath.IsNumeric(node.Attributes[name].Value))
                return default(T);
            // Numeric text is parsed to double and then converted. For example, "3.7" requested as
            // int gives 4. A missing attribute or non-numeric text gives default(T), which is 0
            // for numeric types.
            return (T)Convert.ChangeType(Convert.ToDouble(node.Attributes[name].Value), typeof(T));
        }
        /// <summary>
        /// 属性値を設定する（属性がない場合は追加する）
        /// </summary>
        public static void SetAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attr = node.Attributes[name];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute(name);
                node.Attributes.Append(attr);
            }
            // An existing attribute's value is overwritten; a newly created one is first appended
            // to the node.
            attr.Value = value;
        }
    }
}
