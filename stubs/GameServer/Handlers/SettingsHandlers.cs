// Stand-in for the game's resource server (the content update): ResControl/'s files by path and its
// version list (Version.xml: each file's path and MD5, and the list's own MD5 under "Version.xml").
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public static class SettingsHandlers
    {
        public const string VersionList = "Version.xml";

        public static void Register(Dictionary<string, Handler> handlers)
        {
        }

        // A GET of "ResControl/<path>" (or "<path>", the server list's ResURL form): the file's bytes,
        // the version list computed from the folder, or null when there is no such file.
        public static byte[] Resource(Tables tables, string path)
        {
            if (tables.ResControl == null) return null;
            if (path.StartsWith("ResControl/", StringComparison.Ordinal)) path = path.Substring("ResControl/".Length);
            if (path == VersionList) return Encoding.UTF8.GetBytes(Versions(tables.ResControl));
            string root = Path.GetFullPath(tables.ResControl) + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(root, path));
            if (!file.StartsWith(root, StringComparison.Ordinal) || !File.Exists(file)) return null;
            return File.ReadAllBytes(file);
        }

        static string Versions(string folder)
        {
            StringBuilder list = new StringBuilder();
            List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
                if (relative == VersionList) continue;
                list.Append("  <object relativePath=\"").Append(relative).Append("\" MD5=\"").Append(Md5(File.ReadAllBytes(file))).Append("\" />\n");
            }
            string own = Md5(Encoding.UTF8.GetBytes(list.ToString()));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Version>\n" + list
                + "  <object relativePath=\"" + VersionList + "\" MD5=\"" + own + "\" />\n</Version>\n";
        }

        static string Md5(byte[] data)
        {
            return Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();
        }
    }
}
