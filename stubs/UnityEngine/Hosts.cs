// Stands in for the machine's host table as the Unity player sees it: a fixed outside address that the
// game names is answered by this machine when a setting of the Player maps it (WWW and .NET web requests).
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine
{
    public static class Hosts
    {
        static readonly Dictionary<string, string> map = new Dictionary<string, string>();
        // .NET web requests report no end to the engine: the player counts as busy for a real second
        // after each one starts, so frames keep running while a download completes.
        static DateTime lastRequest = DateTime.MinValue;

        // Every URL that starts with from is fetched from to instead.
        public static void Map(string from, string to)
        {
            lock (map)
            {
                if (map.Count == 0) Engine.Busy += () => DateTime.UtcNow - lastRequest < TimeSpan.FromSeconds(1);
                map[from] = to;
            }
            WebRequest.RegisterPrefix(from, new Creator());
        }

        public static string Resolve(string url)
        {
            lock (map)
                foreach (KeyValuePair<string, string> m in map)
                    if (url.StartsWith(m.Key, StringComparison.OrdinalIgnoreCase)) return m.Value + url.Substring(m.Key.Length);
            return url;
        }

        class Creator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                lastRequest = DateTime.UtcNow;
                return WebRequest.CreateHttp(Resolve(uri.AbsoluteUri));
            }
        }
    }
}
