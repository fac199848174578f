// Stand-in for the game's resource server (the content update): ResControl/'s files by path and its
// version list (Version.xml: each file's path and MD5, and the list's own MD5 under "Version.xml");
// the tutorial's saved steps (one action per guide group, from NewbiGuide.json; group 109 = skipped);
// and the debug panel's GM reward (GUIDebug: "名称(数量);..." added to the role).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using ProtoBuf;

namespace GameServer
{
    public static class SettingsHandlers
    {
        public const string VersionList = "Version.xml";

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/debug/DebugGetReward"] = DebugGetReward;
            handlers["api/role/SaveNewbiGuide"] = SaveNewbiGuide;
        }

        // NewGuildManager.OverGuild saves this action of this group when the tutorial is skipped.
        const string SkipGroup = "109", SkipAction = "10901";

        // A step of a group is saved when the table holds it; a group never moves back, and nothing
        // is saved after the tutorial was skipped.
        static object SaveNewbiGuide(Call call)
        {
            RoleData role = call.Role;
            SaveGuide step = call.Arg<SaveGuide>(0);
            if (step == null || string.IsNullOrEmpty(step.GuideNum) || string.IsNullOrEmpty(step.GuideAction)) throw new Refusal("引导步骤为空");
            Dictionary<string, string> saved = role.RoleInfo.SaveNewBiGuide;
            if (saved.ContainsKey(SkipGroup)) return saved;
            if (step.GuideNum == SkipGroup)
            {
                if (step.GuideAction != SkipAction) throw new Refusal("引导步骤不存在");
            }
            else
            {
                bool known = false;
                foreach (JsonElement row in JsonDocument.Parse(call.Tables.ReadRes("Data/NewbiGuide.json") ?? "[]").RootElement.EnumerateArray())
                    if (row.GetProperty("GuideAction").GetString() == step.GuideAction && row.GetProperty("GuideNum").GetString() == step.GuideNum) known = true;
                if (!known) throw new Refusal("引导步骤不存在");
                string before;
                if (saved.TryGetValue(step.GuideNum, out before) && int.Parse(before) >= int.Parse(step.GuideAction)) return saved;
            }
            saved[step.GuideNum] = step.GuideAction;
            return saved;
        }

        // Each part is a name and an amount in brackets (half or full width), parts split by ';'.
        static object DebugGetReward(Call call)
        {
            RoleData role = call.Role;
            string text = call.Arg<string>(0);
            if (string.IsNullOrWhiteSpace(text)) throw new Refusal("GM命令为空");
            RoleInfoData info = role.RoleInfo;
            foreach (string part in text.Replace('（', '(').Replace('）', ')').Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int open = part.IndexOf('('), close = part.IndexOf(')');
                int amount;
                if (open <= 0 || close < open || !int.TryParse(part.Substring(open + 1, close - open - 1), out amount) || amount < 0)
                    throw new Refusal("GM命令格式错误: " + part);
                switch (part.Substring(0, open).Trim())
                {
                    case "体力": info.Fatigue = Add(info.Fatigue, amount); break;
                    case "天赋点": info.SP = Add(info.SP, amount); break;
                    case "金币": info.Coin = Add(info.Coin, amount); break;
                    case "元宝": info.Diamond = Add(info.Diamond, amount); break;
                    case "历练": info.Lilian = Add(info.Lilian, amount); break;
                    case "VIP": info.VIP = amount; break;
                    default: throw new Refusal("未知的奖励: " + part);
                }
            }
            return new DebugReward { roleInfo = info };
        }

        static int Add(int value, int amount)
        {
            return (int)Math.Min(int.MaxValue, (long)value + amount);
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

    /// <summary>SaveGuideNum: one tutorial step.</summary>
    [ProtoContract]
    public class SaveGuide
    {
        [ProtoMember(1)] public string GuideAction;
        [ProtoMember(2)] public string GuideNum;
    }

    /// <summary>RewardConfig: the role's values after a GM reward.</summary>
    [ProtoContract]
    public class DebugReward
    {
        [ProtoMember(2)] public RoleInfoData roleInfo;
    }
}
