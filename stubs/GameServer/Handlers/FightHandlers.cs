// Stand-in for the game's server: the campaign requests (stage map, stage info, star chests,
// fight and its result, sweeps, helpers, line-ups, NPC dialogs). Stages come from ResControl's
// Stage.json, star chests from StarPass.json, levels from RoleLevel.json, unlocks from Limit.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using ProtoBuf;

namespace GameServer
{
    public static class FightHandlers
    {
        // Attempts a day: a normal stage, a hard one (chapter ids 51 and up).
        public const int NormalTimes = 10;
        public const int HardTimes = 3;
        // Each sweep beyond the day's free ones (ShaoDanNum) costs DiamondSaoDan's price.
        public const int DiamondSweepPrice = 2;
        public const int SectionMax = 8;
        const BuyShopItemType ShaoDanNum = (BuyShopItemType)6;
        const int HardStageLimit = 5030;

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/role/GetMapStarList"] = GetMapStarList;
            handlers["api/role/GetRoleStarRewRec"] = call => Prepare(call).StarRewards;
            handlers["api/role/GetStarPass"] = GetStarPass;
            handlers["api/fight/GetStageInfo"] = GetStageInfo;
            handlers["api/fight/Fight"] = Fight;
            handlers["api/fight/Win"] = Win;
            handlers["api/fight/WinTenTime"] = WinTenTime;
            handlers["api/fight/SetDefaultZhen"] = SetDefaultZhen;
            handlers["api/fight/GetNpcDialogList"] = call => new Dictionary<string, ConfigItem>();
            handlers["api/friend/GetHelperList"] = GetHelperList;
            // Bought hard-stage tries: more attempts today at the stage the purchase names (BuyData's chapter and stage).
            ShopHandlers.Effects[BuyShopItemType.BuyHardStageNum] = (call, role, count) =>
            {
                BuyData buy = call.Arg<BuyData>(0);
                FightState state = Prepare(call);
                state.Used[Key(buy.chapter, buy.stage)] = Used(state, buy.chapter, buy.stage) - count;
            };
            // The role sent at login carries the values its level gives (seats, unlocks, day counters).
            Handler login;
            if (handlers.TryGetValue("api/role/GetRoleInfo", out login))
                handlers["api/role/GetRoleInfo"] = call => { object role = login(call); Prepare(call); return role; };
        }

        // The role's level-given values and its day counters, brought up to date.
        static FightState Prepare(Call call)
        {
            RoleData role = call.Role;
            FightState state = role.Fight ?? (role.Fight = new FightState());
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // Every purchase's record, with the day's counts started anew on a new day.
            ShopHandlers.Refresh(role);
            if (state.Day != today)
            {
                state.Day = today;
                state.Used.Clear();
            }
            LevelUp(call, role, 0);
            return state;
        }

        static object GetMapStarList(Call call)
        {
            FightState state = Prepare(call);
            StageRecord record = new StageRecord();
            foreach (KeyValuePair<int, int> star in state.Stars) record.Records[star.Key] = star.Value;
            foreach (Zhen zhen in Stages(call)) record.TimeRecords[Key(zhen.Chapter, zhen.Stage)] = TimesLeft(state, zhen.Chapter, zhen.Stage);
            return record;
        }

        static object GetStageInfo(Call call)
        {
            Prepare(call);
            // Any stage is looked up (an item's sources list stages not reached yet); only a fight needs it open.
            return Existing(call, call.Arg<int>(0), call.Arg<int>(1));
        }

        static object GetStarPass(Call call)
        {
            FightState state = Prepare(call);
            RoleData role = call.Role;
            int chapter = call.Arg<int>(0);
            int index = call.Arg<int>(1);
            JsonElement pass = Rows(call, "StarPass.json").FirstOrDefault(r => r.GetProperty("Chapter").GetInt32() == chapter);
            if (pass.ValueKind == JsonValueKind.Undefined) throw new Refusal("本章没有星级奖励");
            JsonElement[] rewards = pass.GetProperty("Rewards").EnumerateArray().ToArray();
            if (index < 0 || index >= rewards.Length) throw new Refusal("没有这个奖励");
            int stars = state.Stars.Where(s => s.Key / 100 == chapter).Sum(s => s.Value);
            if (stars < pass.GetProperty("Condition").GetInt32()) throw new Refusal("星数不足");
            if (role.RoleInfo.VIP < rewards[index].GetProperty("VipLevel").GetInt32()) throw new Refusal("VIP等级不足");
            if (state.StarRewards.Contains(chapter * 10 + index)) throw new Refusal("已经领取");
            state.StarRewards.Add(chapter * 10 + index);
            RewardData reward = new RewardData { roleInfo = role.RoleInfo };
            Grant(call, role, rewards[index].GetProperty("Rewardst").GetString(), reward);
            return reward;
        }

        static object Fight(Call call)
        {
            FightState state = Prepare(call);
            RoleData role = call.Role;
            int chapter = call.Arg<int>(0);
            int stage = call.Arg<int>(1);
            Zhen zhen = Stage(call, chapter, stage);
            if (role.RoleInfo.Level < zhen.LevelLimit) throw new Refusal(zhen.LevelLimit + "级开启关卡");
            if (TimesLeft(state, chapter, stage) <= 0) throw new Refusal("挑战次数已经用完");
            SpendFatigue(role.RoleInfo, zhen.Fatigue);
            state.Pending = Key(chapter, stage);
            // What a win would make of the role: the result screen shows the level it reaches.
            RoleInfoData after = JsonSerializer.Deserialize<RoleInfoData>(JsonSerializer.Serialize(role.RoleInfo, Json), Json);
            after.Exp += zhen.Exp;
            while (after.Level < MaxLevel(call) && after.Exp >= LevelExp(call, after.Level)) { after.Exp -= LevelExp(call, after.Level); after.Level++; }
            after.LvExp = LevelExp(call, after.Level);
            return new FightReply { DropMessage = zhen.Drop == null ? null : zhen.Drop.DropStForShow, RoleInfo = after };
        }

        static object Win(Call call)
        {
            FightState state = Prepare(call);
            RoleData role = call.Role;
            WinRequest win = call.Arg<WinRequest>(0);
            if (win == null || state.Pending != Key(win.Chapter, win.Stage)) throw new Refusal("没有进行中的战斗");
            Zhen zhen = Stage(call, win.Chapter, win.Stage);
            int star = Math.Clamp(win.Star, 1, 3);
            state.Pending = 0;
            state.Used[Key(win.Chapter, win.Stage)] = Used(state, win.Chapter, win.Stage) + 1;
            int old;
            state.Stars.TryGetValue(Key(win.Chapter, win.Stage), out old);
            if (star > old) state.Stars[Key(win.Chapter, win.Stage)] = star;
            Advance(role.RoleInfo, win.Chapter, win.Stage);
            RewardData reward = new RewardData { roleInfo = role.RoleInfo };
            Grant(call, role, zhen.Drop == null ? null : zhen.Drop.DropStForShow, reward);
            reward.LimitDic = LevelUp(call, role, zhen.Exp);
            HelperPoints(call, role, win.TeamerId);
            return reward;
        }

        // A win with a helper (WinInfo.TeamerId) earns friendship points as the game counts them
        // (UiEmbattle.AidHero_Get): 10 for a friend's hero, 5 for another's.
        internal static void HelperPoints(Call call, RoleData role, string teamerId)
        {
            if (!string.IsNullOrEmpty(teamerId)) role.RoleInfo.Point += SocialHandlers.Friends(call).Friends.Contains(teamerId) ? 10 : 5;
        }

        static object WinTenTime(Call call)
        {
            FightState state = Prepare(call);
            RoleData role = call.Role;
            RoleInfoData info = role.RoleInfo;
            WinRequest win = call.Arg<WinRequest>(0);
            if (win == null) throw new Refusal("参数错误");
            Zhen zhen = Stage(call, win.Chapter, win.Stage);
            int count = win.Count;
            if (count < 1 || count > (win.Chapter > 50 ? 3 : 10)) throw new Refusal("扫荡次数不正确");
            int stars;
            state.Stars.TryGetValue(Key(win.Chapter, win.Stage), out stars);
            if (stars < 3) throw new Refusal("三星通关后才可以扫荡");
            if (TimesLeft(state, win.Chapter, win.Stage) < count) throw new Refusal("该副本挑战次数不足");
            BuyTimesData sweeps = info.BuyTimesRecordsDic[ShaoDanNum];
            int paid = Math.Max(0, count - (sweeps.MaxTime - sweeps.CurrentTime));
            if (info.Diamond < paid * DiamondSweepPrice) throw new Refusal("元宝不足");
            SpendFatigue(info, zhen.Fatigue * count);
            EventsHandlers.SpendDiamond(info, paid * DiamondSweepPrice);
            sweeps.CurrentTime = Math.Min(sweeps.MaxTime, sweeps.CurrentTime + count);
            state.Used[Key(win.Chapter, win.Stage)] = Used(state, win.Chapter, win.Stage) + count;
            SweepReply reply = new SweepReply { Rewards = new RewardData { roleInfo = info }, rewadlist = new List<string>() };
            for (int i = 0; i < count; i++)
            {
                string drop = zhen.Drop == null ? null : zhen.Drop.DropStForShow;
                Grant(call, role, drop, reply.Rewards);
                reply.rewadlist.Add("经验(" + zhen.Exp + ")" + (string.IsNullOrEmpty(drop) ? "" : ";" + drop));
            }
            reply.Rewards.LimitDic = LevelUp(call, role, zhen.Exp * count);
            return reply;
        }

        static object SetDefaultZhen(Call call)
        {
            FightState state = Prepare(call);
            RoleData role = call.Role;
            string zhen = call.Arg<string>(0);
            int leader = call.Arg<int>(1);
            Dictionary<int, string> seats = new Dictionary<int, string>();
            foreach (string pair in (zhen ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                int seat;
                if (parts.Length != 2 || !int.TryParse(parts[0], out seat) || seat < 1 || seat > 6) throw new Refusal("阵型错误");
                if (!role.Bag.Exists(c => c is HeroCard && c._id == parts[1])) throw new Refusal("没有这张卡牌");
                seats[seat] = parts[1];
            }
            if (seats.Count == 0) throw new Refusal("至少上阵一名武将");
            if (!seats.ContainsKey(leader)) throw new Refusal("统帅不在阵上");
            state.DefaultZhen = seats;
            state.DefaultLeader = leader;
            return true;
        }

        // Other roles lend their head card: friends under key 1, the rest under key 0.
        static object GetHelperList(Call call)
        {
            RoleData me = call.Role;
            List<string> friends = SocialHandlers.Friends(call).Friends;
            Dictionary<int, List<Helper>> helpers = new Dictionary<int, List<Helper>> { { 0, new List<Helper>() }, { 1, new List<Helper>() } };
            foreach (RoleData other in call.Store.Roles.Values)
            {
                if (other == me || other.Nick == LoginHandlers.Unnamed) continue;
                HeroCard head = other.Bag.Find(c => c._id == other.RoleInfo.HeadCardId) as HeroCard;
                if (head == null) continue;
                helpers[friends.Contains(other._id) ? 1 : 0].Add(new Helper { PlayID = other._id, Nick = other.Nick, Level = other.RoleInfo.Level, HeadHero = head });
                if (helpers[0].Count + helpers[1].Count >= 10) break;
            }
            return helpers;
        }

        // Normal stages open one after another, eight a chapter; hard ones (chapter + 50) the same
        // way once the hard-stage unlock is reached.
        static Zhen Stage(Call call, int chapter, int stage)
        {
            Zhen zhen = Existing(call, chapter, stage);
            RoleData role = call.Role;
            if (chapter > 50 && (role.LimitDic == null || !role.LimitDic.ContainsKey(HardStageLimit))) throw new Refusal("精英关卡未开启");
            RoleInfoData info = role.RoleInfo;
            int lastChapter = chapter > 50 ? info.HardLastChapter : info.LastChapter;
            int lastStage = chapter > 50 ? info.HardLastStage : info.LastStage;
            int first = chapter > 50 ? 51 : 1;
            int next = lastChapter < first ? Key(first, 1) : lastStage >= SectionMax ? Key(lastChapter + 1, 1) : Key(lastChapter, lastStage + 1);
            if (Key(chapter, stage) > next) throw new Refusal("关卡未开启");
            return zhen;
        }

        static Zhen Existing(Call call, int chapter, int stage)
        {
            return Stages(call).Find(z => z.Chapter == chapter && z.Stage == stage) ?? throw new Refusal("关卡不存在");
        }

        static void Advance(RoleInfoData info, int chapter, int stage)
        {
            if (chapter > 50)
            {
                if (Key(chapter, stage) > Key(info.HardLastChapter, info.HardLastStage)) { info.HardLastChapter = chapter; info.HardLastStage = stage; }
            }
            else if (Key(chapter, stage) > Key(info.LastChapter, info.LastStage)) { info.LastChapter = chapter; info.LastStage = stage; }
        }

        // Stamina comes back one point every four minutes up to the maximum (as FatigueTimer counts).
        static void SpendFatigue(RoleInfoData info, int cost)
        {
            long now = DateTime.UtcNow.Ticks;
            if (info.Fatigue < info.MaxFatigue && info.RecordFatigueTime > 0)
                info.Fatigue = Math.Min(info.MaxFatigue, info.Fatigue + (int)(TimeSpan.FromTicks(now - info.RecordFatigueTime).TotalMinutes / 4));
            if (info.Fatigue < cost) throw new Refusal("体力不足");
            info.Fatigue -= cost;
            info.RecordFatigueTime = now;
        }

        // A stage's reward or drop text; a stage's drop text carries its coins.
        static void Grant(Call call, RoleData role, string text, RewardData reward)
        {
            if (!string.IsNullOrEmpty(text)) ShopHandlers.Grant(call, role, text, reward);
        }

        // Adds experience; each level reached gives its seats, and level-given unlocks are added
        // ("5级开启助战" in Limit.json). Returns the unlocks when one is new, else null.
        internal static Dictionary<int, int> LevelUp(Call call, RoleData role, int exp)
        {
            RoleInfoData info = role.RoleInfo;
            info.Exp += exp;
            while (info.Level < MaxLevel(call) && info.Exp >= LevelExp(call, info.Level)) { info.Exp -= LevelExp(call, info.Level); info.Level++; }
            JsonElement level = Rows(call, "RoleLevel.json").FirstOrDefault(r => r.GetProperty("Level").GetInt32() == info.Level);
            if (level.ValueKind != JsonValueKind.Undefined) { info.MaxPosition = level.GetProperty("InPosition").GetInt32(); info.LvExp = level.GetProperty("Exp").GetInt32(); }
            if (role.LimitDic == null) role.LimitDic = new Dictionary<int, int>();
            bool added = false;
            foreach (JsonElement limit in Rows(call, "Limit.json"))
            {
                string text = limit.GetProperty("Discribe").GetString();
                int at = text.IndexOf('级'), need;
                int id = int.Parse(limit.GetProperty("_id").GetString());
                if (at > 0 && int.TryParse(text.Substring(0, at), out need) && info.Level >= need && !role.LimitDic.ContainsKey(id))
                {
                    role.LimitDic[id] = 1;
                    added = true;
                }
            }
            return added ? role.LimitDic : null;
        }

        static int LevelExp(Call call, int level)
        {
            JsonElement row = Rows(call, "RoleLevel.json").FirstOrDefault(r => r.GetProperty("Level").GetInt32() == level);
            return row.ValueKind == JsonValueKind.Undefined ? int.MaxValue : row.GetProperty("Exp").GetInt32();
        }

        static int MaxLevel(Call call)
        {
            return Rows(call, "RoleLevel.json").Max(r => r.GetProperty("Level").GetInt32());
        }

        static int TimesLeft(FightState state, int chapter, int stage)
        {
            return Math.Max(0, (chapter > 50 ? HardTimes : NormalTimes) - Used(state, chapter, stage));
        }

        static int Used(FightState state, int chapter, int stage)
        {
            int used;
            state.Used.TryGetValue(Key(chapter, stage), out used);
            return used;
        }

        static int Key(int chapter, int stage) { return chapter * 100 + stage; }

        static readonly Dictionary<string, JsonElement[]> rows = new Dictionary<string, JsonElement[]>();
        static List<Zhen> stages;
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        static JsonElement[] Rows(Call call, string table)
        {
            JsonElement[] found;
            if (!rows.TryGetValue(table, out found))
                rows[table] = found = JsonDocument.Parse(call.Tables.ReadRes("Data/" + table) ?? "[]").RootElement.EnumerateArray().ToArray();
            return found;
        }

        static List<Zhen> Stages(Call call)
        {
            if (stages == null)
                stages = JsonSerializer.Deserialize<List<Zhen>>(call.Tables.ReadRes("Data/Stage.json") ?? "[]", Json);
            return stages;
        }
    }

    /// <summary>A role's campaign record (kept with the role, not sent).</summary>
    public class FightState
    {
        // stars and today's attempts, keyed chapter*100+stage
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public Dictionary<int, int> Used = new Dictionary<int, int>();
        public string Day;
        // claimed star chests, chapter*10+index
        public List<int> StarRewards = new List<int>();
        // the stage of the fight begun and not reported yet
        public int Pending;
        public Dictionary<int, string> DefaultZhen = new Dictionary<int, string>();
        public int DefaultLeader;
    }

    /// <summary>StageClearRecordConfig (ConfigBaseItem does not include it, so it travels as its own root)</summary>
    [ProtoContract]
    public class StageRecord
    {
        [ProtoMember(2)] public Dictionary<int, int> Records = new Dictionary<int, int>();
        [ProtoMember(3)] public Dictionary<int, int> TimeRecords = new Dictionary<int, int>();
    }

    /// <summary>ZhenConfig</summary>
    [ProtoContract]
    public class Zhen : ConfigItem
    {
        [ProtoMember(2)] public int Chapter;
        [ProtoMember(3)] public int Stage;
        [ProtoMember(4)] public List<Wave> Waves;
        [ProtoMember(5)] public int Exp;
        [ProtoMember(6)] public int Coin;
        [ProtoMember(7)] public int Fatigue;
        [ProtoMember(8)] public int Star;
        [ProtoMember(9)] public string NPCid;
        [ProtoMember(10)] public string Name;
        [ProtoMember(11)] public int QualityIndex;
        [ProtoMember(12)] public string Describest;
        [ProtoMember(13)] public string Cyclest;
        [ProtoMember(14)] public int Diamond;
        [ProtoMember(15)] public int Lilian;
        [ProtoMember(16)] public int LastTime;
        [ProtoMember(17)] public StageDrop Drop;
        [ProtoMember(18)] public int LastNum;
        [ProtoMember(19)] public int AllNum;
        [ProtoMember(20)] public int LevelLimit;
        [ProtoMember(21)] public StageDrop AllDropStr;
        [ProtoMember(22)] public int ZhenType;
        [ProtoMember(23)] public int ZhenTimeSpan;
    }

    /// <summary>HeroWaveConfig</summary>
    [ProtoContract]
    public class Wave
    {
        [ProtoMember(1)] public Dictionary<string, Enemy> Heros;
    }

    /// <summary>EnemyConfig</summary>
    [ProtoContract]
    public class Enemy : ConfigItem
    {
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int Level;
        [ProtoMember(4)] public int Quality;
        [ProtoMember(5)] public int SkillKillLevel;
    }

    /// <summary>DropConfig (not included by ConfigBaseItem: its own root)</summary>
    [ProtoContract]
    public class StageDrop
    {
        [ProtoMember(2)] public string DropStForShow;
    }

    /// <summary>FightCallBackConfig</summary>
    [ProtoContract]
    public class FightReply
    {
        [ProtoMember(1)] public string DropMessage;
        [ProtoMember(2)] public RoleInfoData RoleInfo;
    }

    /// <summary>WinInfo</summary>
    [ProtoContract]
    public class WinRequest
    {
        [ProtoMember(1)] public int Chapter;
        [ProtoMember(2)] public int Stage;
        [ProtoMember(3)] public int Star;
        [ProtoMember(4)] public int Count;
        [ProtoMember(6)] public string TeamerId;
    }

    /// <summary>GetShaoDanReward1Config</summary>
    [ProtoContract]
    public class SweepReply
    {
        [ProtoMember(2)] public RewardData Rewards;
        [ProtoMember(3)] public List<string> rewadlist;
    }

    /// <summary>FriendInfo</summary>
    [ProtoContract]
    public class Helper
    {
        [ProtoMember(1)] public string PlayID;
        [ProtoMember(2)] public string Nick;
        [ProtoMember(3)] public int Level;
        [ProtoMember(4)] public int JjcRank;
        [ProtoMember(5)] public HeroCard HeadHero;
        [ProtoMember(6)] public int TalentLevel;
    }
}
