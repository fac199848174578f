/*
 * Parses XML text into keyed objects. The attributes and child-element texts of each chosen
 * element go into a string dictionary, the parser turns that dictionary into a T, and its keyName
 * entry becomes the key. Empty text or malformed XML gives null rather than an empty result.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class XmlUtil
{
    private static XmlUtil instance;
    public static XmlUtil Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XmlUtil();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each element named nodeName (any element below the root when nodeName is null) becomes a
    /// dictionary of its attributes and child element texts, parsed into a T keyed by keyName.
    /// </summary>
    public Dictionary<string, T> AnalysisXmlString<T>(string text, string nodeName, string keyName, Func<Dictionary<string, string>, T> analysis)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        XmlDocument doc = new XmlDocument();
        try
        {
            // Trimming a leading byte-order mark and whitespace lets LoadXml accept text that
            // begins with them.
            doc.LoadXml(text.Trim('\uFEFF', ' ', '\r', '\n', '\t'));
        }
        catch (XmlException)
        {
            return null;
        }
        Dictionary<string, T> result = new Dictionary<string, T>();
        // With nodeName null, only the direct children of the root count; GetElementsByTagName
        // instead searches the whole tree.
        XmlNodeList nodes = nodeName == null ? doc.DocumentElement.ChildNodes : doc.GetElementsByTagName(nodeName);
        foreach (XmlNode node in nodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (XmlAttribute attr in node.Attributes)
            {
                dic[attr.Name] = attr.Value;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    // A child element named like an attribute overwrites that attribute's value,
                    // and repeated children keep the last text.
                    dic[child.Name] = child.InnerText;
                }
            }
            string key;
            // Elements without the key are skipped, and a duplicate key replaces the earlier
            // entry.
            if (dic.TryGetValue(keyName, out key))
            {
                result[key] = analysis(dic);
            }
        }
        return result;
    }
}
