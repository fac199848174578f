// Stand-in for the game's server: the tables its rules read. The game's config tables come from
// the repository's ResControl/Data folder; the server's own (random names, a new role's values)
// from Data/ beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class Tables
    {
        public class NameTable
        {
            public List<string> Surnames = new List<string>();
            public List<string> Male = new List<string>();
            public List<string> Female = new List<string>();
        }

        public string ResControl;
        public List<StarterCard> StarterCards;
        public NameTable Names;
        public RoleInfoData NewRole;

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public Tables(string resControl)
        {
            ResControl = resControl;
            string data = Path.Combine(AppContext.BaseDirectory, "Data");
            StarterCards = Read<List<StarterCard>>(Path.Combine(resControl, "Data"), "FirstGetNewCard.json");
            Names = Read<NameTable>(data, "RandomName.json");
            NewRole = Read<RoleInfoData>(data, "NewRole.json");
        }

        private static T Read<T>(string folder, string name)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(folder, name)), Options);
        }

        /// <summary>A table file of ResControl/ as text, or null when it is not there.</summary>
        public string ReadRes(string relativePath)
        {
            string file = ResControl == null ? null : Path.Combine(ResControl, relativePath);
            return file != null && File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>The ResControl/ folder above the current or the program's folder.</summary>
        public static string FindResControl()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "ResControl");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            return null;
        }
    }
}
