/*
 * Caches XML tables by path. Regsiter must run first for a path, storing its key field and row
 * parser. GetXmlData then loads the file through ResManager, parses it with XmlUtil, and keeps the
 * rows for later calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// XML tables under ResControl/: Regsiter names a file, its key field and row parser;
/// GetXmlData loads it through ResManager and hands back the rows by key.
/// </summary>
public class XmlManager
{
    private class XmlInfo
    {
        public string keyName;
        public Delegate analysis;
        public object data;
    }

    private static XmlManager instance;
    public static XmlManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XmlManager();
            }
            return instance;
        }
    }

    private Dictionary<string, XmlInfo> xmlDic = new Dictionary<string, XmlInfo>();

    public void Regsiter<T>(string path, string keyName, Func<Dictionary<string, string>, T> analysis)
    {
        xmlDic[path] = new XmlInfo { keyName = keyName, analysis = analysis };
    }

    public void GetXmlData<T>(string path, Action<Dictionary<string, T>> callback)
    {
        // A path that was never registered throws KeyNotFoundException here.
        XmlInfo info = xmlDic[path];
        if (info.data != null)
        {
            callback((Dictionary<string, T>)info.data);
            return;
        }
        ResManager.Instance.GetRes(path, delegate(ResLoader loader)
        {
            Dictionary<string, T> data = null;
            if (!loader.loadError)
            {
                // The cast throws InvalidCastException if the T of GetXmlData differs from the T
                // given to Regsiter.
                data = XmlUtil.Instance.AnalysisXmlString(loader.www.text, null, info.keyName, (Func<Dictionary<string, string>, T>)info.analysis);
            }
            // A failed load or unparsable text stores null, so the next call loads again; the
            // callback still receives an empty dictionary.
            info.data = data;
            callback(data ?? new Dictionary<string, T>());
        });
    }
}
