using System.Collections.Generic;

namespace VersionControl
{
    /// <summary>
    /// One file of Version.xml: its path under the resource folder and its MD5.
    /// </summary>
    public class FileMD5
    {
        public string relativePath;
        public string MD5str;

        public FileMD5(string relativePath)
        {
            this.relativePath = relativePath;
        }

        public FileMD5(Dictionary<string, string> dic)
        {
            dic.TryGetValue("relativePath", out relativePath);
            dic.TryGetValue("MD5", out MD5str);
        }
    }
}
