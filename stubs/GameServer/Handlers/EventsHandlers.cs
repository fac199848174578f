// Stand-in for the game's server: events (first top-up, cumulative top-up, level gifts, free
// stamina, the 7-day tasks, gift codes), the daily sign-in, the lucky wheel, quests, mail,
// announcements and leaderboards, by the rules of the ResControl tables and the server's own
// tables in Data/ (Activity, GiftCode, Mail, PublicNotice).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using ProtoBuf;
using ProtoBuf.Meta;

namespace GameServer
{
    /// <summary>
    /// Serves the event, sign-in, lucky-wheel, quest, mail, announcement and leaderboard paths:
    /// Register maps each path to a handler in the shared dictionary, and SendTasks, run after
    /// every area has registered, wraps each handler present at that moment so that a reply holding
    /// a role or rewards carries the quests as they stand after the call. Tables are read once per
    /// ResControl and file name, then kept in a static cache for the life of the process. What a
    /// role has claimed lives in its EventsState, created on first use. Grant parses the whole
    /// reward string before adding anything, so a bad part refuses the request with a Refusal and
    /// leaves the role unchanged.
    /// </summary>
    public static class EventsHandlers
    {
        // ActivityConfig.Type
        public const int LevelGift = 2, FreeStamina = 3, FirstCharge = 7, TotalChargeGift = 8;
        // DailyRewardType
        public const int UnReward = 1, Rewarded = 2;
        // TaskTypeEnuem
        public const int Normal = 0, NoFinish = 1, Finish = 3, TaskRewarded = 4;

        private static readonly Random random = new Random();
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        private static readonly Dictionary<string, object> tables = new Dictionary<string, object>();

        public static void Register(Dictionary<string, Handler> handlers)
        {
            // ConfigBaseItem's ProtoInclude tags of the classes these handlers send.
            MetaType configItem = RuntimeTypeModel.Default[typeof(ConfigItem)];
            configItem.AddSubType(113, typeof(ActivityData));
            configItem.AddSubType(131, typeof(SevenListData));
            configItem.AddSubType(132, typeof(TaskData));
            configItem.AddSubType(139, typeof(PublicNoticeData));

            handlers["api/activity/GetActivityList"] = GetActivityList;
            handlers["api/activity/AcitivtyReward"] = AcitivtyReward;
            handlers["api/activity/GetSevenActiveList"] = call => SevenList(call);
            handlers["api/activity/GetSevenAcitivtyReward"] = GetSevenAcitivtyReward;
            handlers["api/activity/UseActivationCode"] = UseActivationCode;
            handlers["api/role/GetRoleDailyRewRec"] = GetRoleDailyRewRec;
            handlers["api/role/GainDailyLoginRewards"] = GainDailyLoginRewards;
            handlers["api/activity/HandleGetTurntableResult"] = HandleGetTurntableResult;
            handlers["api/activity/HandleGetTurntableUserList"] = HandleGetTurntableUserList;
            handlers["api/role/GainTaskReward"] = GainTaskReward;
            handlers["api/notice/GetNoticeList"] = GetNoticeList;
            handlers["api/notice/ReadedNotice"] = ReadedNotice;
            handlers["api/notice/GetPublicNoticeList"] = call => Table<List<PublicNoticeData>>(call, "PublicNotice.json", false);
            handlers["api/pvp/GetPvPTop10"] = GetPvPTop10;
        }

        /// <summary>
        /// Called once every area has registered: each reply that the game takes as its role
        /// (Role) or passes to AddRewardData (RewardConfig, alone, in a list or in a sweep's reply)
        /// carries the quests as they stand after the request, which is how the quest screen learns them.
        /// </summary>
        public static void SendTasks(Dictionary<string, Handler> handlers)
        {
            foreach (string path in handlers.Keys.ToList())
            {
                Handler handler = handlers[path];
                handlers[path] = call => WithTasks(call, handler(call));
            }
        }

        private static object WithTasks(Call call, object reply)
        {
            if (reply is RoleData role) { Refresh(call, role); return reply; }
            IEnumerable<RewardData> rewards = reply is SweepReply sweep ? new[] { sweep.Rewards }
                : reply is RewardData one ? new[] { one } : reply as IEnumerable<RewardData>;
            if (rewards == null || !rewards.Any()) return reply;
            TaskListData tasks = Tasks(call, call.Role);
            foreach (RewardData reward in rewards) if (reward != null) reward.CurrTasks = tasks;
            return reply;
        }

        // ---- tables ----

        private static T Table<T>(Call call, string file, bool resControl)
        {
            string key = (resControl ? call.Tables.ResControl : "") + "|" + file;
            object table;
            if (!tables.TryGetValue(key, out table))
            {
                string text = resControl
                    ? call.Tables.ReadRes(Path.Combine("Data", file))
                    : File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file));
                if (text == null) throw new Refusal("缺少配置表: " + file);
                tables[key] = table = JsonSerializer.Deserialize<T>(text, Options);
            }
            return (T)table;
        }

        private static EventsState State(RoleData role)
        {
            if (role.Events == null) role.Events = new EventsState();
            return role.Events;
        }

        // ---- rewards ----

        /// <summary>Adds a reward string ("金币(100);元宝(10)") to the role, times over.</summary>
        public static void Grant(RoleData role, string rewards, int times = 1)
        {
            RoleInfoData info = role.RoleInfo;
            foreach (KeyValuePair<string, int> part in Parse(rewards, times))
            {
                if (part.Key == "金币") info.Coin += part.Value;
                else if (part.Key == "元宝") info.Diamond += part.Value;
                else if (part.Key == "体力") info.Fatigue += part.Value;
                else info.Exp += part.Value;
            }
        }

        // The parts of a reward string; refuses one that cannot be given, before anything is added.
        private static List<KeyValuePair<string, int>> Parse(string rewards, int times = 1)
        {
            List<KeyValuePair<string, int>> parts = new List<KeyValuePair<string, int>>();
            foreach (string part in (rewards ?? "").Split(new[] { ";", "；" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] val = part.Split(new[] { "(", ")", "（", "）" }, StringSplitOptions.RemoveEmptyEntries);
                int count;
                if (val.Length != 2 || !int.TryParse(val[1], out count) || Array.IndexOf(Granted, val[0]) < 0)
                    throw new Refusal("无法发放的奖励: " + part);
                parts.Add(new KeyValuePair<string, int>(val[0], count * times));
            }
            return parts;
        }

        private static readonly string[] Granted = { "金币", "元宝", "体力", "经验" };

        /// <summary>Spends ingots; what is spent adds to the role's luck for the lucky wheel (ConsumeDiamond).</summary>
        public static void SpendDiamond(RoleInfoData info, int price)
        {
            if (info.Diamond < price) throw new Refusal("元宝不足");
            info.Diamond -= price;
            info.ConsumeDiamond += price;
        }

        private static RewardData Reward(RoleData role)
        {
            return new RewardData { Time = DateTime.UtcNow, roleInfo = role.RoleInfo };
        }

        private static long LocalDay(DateTime local)
        {
            return local.Year * 10000 + local.Month * 100 + local.Day;
        }

        // ---- events ----

        private static object GetActivityList(Call call)
        {
            RoleData role = call.Role;
            List<ActivityData> list = new List<ActivityData>();
            foreach (ActivityData a in Table<List<ActivityData>>(call, "Activity.json", false))
            {
                long claimed;
                State(role).ActivityClaims.TryGetValue(a._id, out claimed);
                ActivityData copy = (ActivityData)a.MemberwiseCopy();
                copy.LastGainRewardTime = claimed;
                list.Add(copy);
            }
            return list;
        }

        private static int Target(string getFor)
        {
            Match m = Regex.Match(getFor ?? "", @"\d+");
            return m.Success ? int.Parse(m.Value) : 0;
        }

        private static object AcitivtyReward(Call call)
        {
            RoleData role = call.Role;
            string id = call.Arg<string>(0);
            ActivityData a = Table<List<ActivityData>>(call, "Activity.json", false).Find(t => t._id == id);
            if (a == null) throw new Refusal("活动不存在");
            EventsState state = State(role);
            long claimed;
            state.ActivityClaims.TryGetValue(id, out claimed);
            DateTime now = DateTime.Now;
            switch (a.Type)
            {
                case FirstCharge:
                    if (TotalCharge(role) <= 0) throw new Refusal("尚未充值");
                    if (claimed != 0) throw new Refusal("奖励已领取");
                    break;
                case TotalChargeGift:
                    if (TotalCharge(role) / 10 < Target(a.GetForStr)) throw new Refusal("累计充值不足");
                    if (claimed != 0) throw new Refusal("奖励已领取");
                    break;
                case LevelGift:
                    if (role.RoleInfo.Level < Target(a.GetForStr)) throw new Refusal("等级不够");
                    if (claimed != 0) throw new Refusal("奖励已领取");
                    break;
                case FreeStamina:
                    if (!InWindow(a.GetTime, now)) throw new Refusal("未到领取时间");
                    if (claimed != 0 && new DateTime(claimed, DateTimeKind.Utc).ToLocalTime().Date == now.Date)
                        throw new Refusal("奖励已领取");
                    break;
                default:
                    throw new Refusal("活动不存在");
            }
            Grant(role, a.Rewards);
            state.ActivityClaims[id] = DateTime.UtcNow.Ticks;
            if (a.Type == FirstCharge) role.Shop.Charges.IsGainFirstChargeReward = true;
            return Reward(role);
        }

        // GetTime: "11:30-13:30", windows separated by semicolons.
        private static bool InWindow(string getTime, DateTime now)
        {
            foreach (string window in (getTime ?? "").Split(new[] { ";", "；" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = window.Split('-');
                if (ends.Length == 2 && now.TimeOfDay >= TimeSpan.Parse(ends[0]) && now.TimeOfDay <= TimeSpan.Parse(ends[1]))
                    return true;
            }
            return false;
        }

        // Paid charges are recorded by the recharge handlers (ShopHandlers); nothing here marks one paid.
        private static int TotalCharge(RoleData role)
        {
            return role.RoleInfo.TotalCharge;
        }

        private static object UseActivationCode(Call call)
        {
            RoleData role = call.Role;
            string code = (call.Arg<string>(0) ?? "").Trim();
            if (code.Length == 0) throw new Refusal("请输入兑换码");
            string rewards;
            if (!Table<Dictionary<string, string>>(call, "GiftCode.json", false).TryGetValue(code, out rewards))
                throw new Refusal("兑换码无效");
            EventsState state = State(role);
            if (state.GiftCodes.Contains(code)) throw new Refusal("兑换码已使用");
            Grant(role, rewards);
            state.GiftCodes.Add(code);
            return Reward(role);
        }

        // ---- 7-day tasks ----

        private static List<SevenListData> SevenList(Call call)
        {
            return Table<List<SevenListData>>(call, "SevenActivityList.json", true);
        }

        private static int TaskDay(RoleData role)
        {
            DateTime created = new DateTime(role.CreateDate, DateTimeKind.Utc).ToLocalTime();
            return (DateTime.Now.Date - created.Date).Days + 1;
        }

        // "登录游戏" is done by signing in; "角色达到N级" when the role has that level.
        private static bool SevenDone(RoleData role, SevenItemData item)
        {
            Match level = Regex.Match(item.Title ?? "", @"达到(\d+)级");
            return !level.Success || role.RoleInfo.Level >= int.Parse(level.Groups[1].Value);
        }

        private static SevenTaskData SevenTask(Call call, RoleData role)
        {
            int day = TaskDay(role);
            SevenTaskData seven = new SevenTaskData { TaskDay = day, SevenTaskList = new List<TaskData>() };
            SevenListData today = SevenList(call).Find(s => s.CreateDay == day);
            if (today == null) return seven;
            foreach (SevenItemData item in today.ActivityList.OrderBy(i => i.Index))
            {
                string id = day + ":" + item.Index;
                bool done = SevenDone(role, item);
                seven.SevenTaskList.Add(new TaskData
                {
                    _id = id,
                    CurrentCount = done ? 1 : 0,
                    IsFinish = State(role).SevenRewarded.Contains(id) ? TaskRewarded : done ? Finish : NoFinish
                });
            }
            return seven;
        }

        private static object GetSevenAcitivtyReward(Call call)
        {
            RoleData role = call.Role;
            int day = call.Arg<int>(0), index = call.Arg<int>(1);
            int today = TaskDay(role);
            if (day < today) throw new Refusal("任务已过期");
            if (day > today) throw new Refusal("未到领取时间");
            SevenListData list = SevenList(call).Find(s => s.CreateDay == day);
            SevenItemData item = list == null ? null : list.ActivityList.Find(i => i.Index == index);
            if (item == null) throw new Refusal("任务不存在");
            if (!SevenDone(role, item)) throw new Refusal("任务未完成");
            string id = day + ":" + index;
            if (State(role).SevenRewarded.Contains(id)) throw new Refusal("奖励已领取");
            Grant(role, item.rewardStr);
            State(role).SevenRewarded.Add(id);
            role.SevenTask = SevenTask(call, role);
            RewardData reward = Reward(role);
            reward.SevenTask = role.SevenTask;
            return reward;
        }

        // ---- daily sign-in ----

        // Starts the month's count afresh when the month has changed.
        private static EventsState SignState(RoleData role)
        {
            EventsState state = State(role);
            DateTime now = DateTime.Now;
            int month = now.Year * 100 + now.Month;
            if (state.SignMonth != month)
            {
                state.SignMonth = month;
                state.SignDays = 0;
            }
            return state;
        }

        private static bool SignedToday(RoleData role)
        {
            long last = State(role).SignTicks;
            return last != 0 && new DateTime(last, DateTimeKind.Utc).ToLocalTime().Date == DateTime.Now.Date;
        }

        private static object GetRoleDailyRewRec(Call call)
        {
            RoleData role = call.Role;
            EventsState state = SignState(role);
            int days = Table<List<DailyRewardData>>(call, "DailyLoginRewards.json", true).Count;
            DailyRecordData record = new DailyRecordData();
            for (int day = 1; day <= state.SignDays; day++) record.DailiyRewRecordsDic[day] = Rewarded;
            if (!SignedToday(role) && state.SignDays < days) record.DailiyRewRecordsDic[state.SignDays + 1] = UnReward;
            DateTime now = DateTime.Now;
            record.RecordRewardDays = now.Month * 10000 + now.Day * 100 + state.SignDays;
            return record;
        }

        private static object GainDailyLoginRewards(Call call)
        {
            RoleData role = call.Role;
            EventsState state = SignState(role);
            if (SignedToday(role)) throw new Refusal("今天已经签到过了");
            DailyRewardData row = Table<List<DailyRewardData>>(call, "DailyLoginRewards.json", true)
                .Find(r => r._id == (state.SignDays + 1).ToString());
            if (row == null) throw new Refusal("本月的签到奖励已经领完");
            // A day marked with a VIP level gives double to a role of that VIP level or above.
            Grant(role, row.RewardSt, row.VipLevel > 0 && role.RoleInfo.VIP >= row.VipLevel ? 2 : 1);
            state.SignDays++;
            state.SignTicks = DateTime.UtcNow.Ticks;
            // Signing in gives the VIP experience of the role's VIP level, which may raise the level.
            RoleInfoData info = role.RoleInfo;
            List<VipRowData> vips = Table<List<VipRowData>>(call, "VIP.json", true);
            VipRowData vip = vips.Find(v => v._id == info.VIP.ToString());
            info.TotalVIPExp += vip == null ? 0 : vip.AddVipExp;
            foreach (VipRowData level in vips)
                if (info.TotalVIPExp >= level.TotalVIPExp && int.Parse(level._id) > info.VIP) info.VIP = int.Parse(level._id);
            return Reward(role);
        }

        // ---- lucky wheel ----

        private static object HandleGetTurntableResult(Call call)
        {
            RoleData role = call.Role;
            int num = call.Arg<int>(0);
            if (num != 1 && num != 5) throw new Refusal("抽奖次数不对");
            TurntableData wheel = Table<TurntableData>(call, "Turntable.json", true);
            int price = wheel.Price * num;
            if (role.RoleInfo.ConsumeDiamond < price) throw new Refusal("幸运值不足");
            DateTime today = DateTime.Now.Date;
            List<TurntableItemData> open = wheel.TurntableList.FindAll(t =>
                DateTime.Parse(t.OpenTime) <= today && today <= DateTime.Parse(t.EndTime));
            int total = open.Sum(t => t.Chance);
            if (total <= 0) throw new Refusal("转盘未开放");
            foreach (TurntableItemData t in open) Parse(t.ItemDesc);
            role.RoleInfo.ConsumeDiamond -= price;
            List<RewardData> results = new List<RewardData>();
            DateTime time = DateTime.UtcNow;
            for (int i = 0; i < num; i++)
            {
                int roll = random.Next(total);
                TurntableItemData prize = open.First(t => (roll -= t.Chance) < 0);
                Grant(role, prize.ItemDesc);
                results.Add(new RewardData { Time = time.AddMilliseconds(i), roleInfo = role.RoleInfo, Win5Str = prize.Name });
                List<WheelWin> wins = State(role).WheelWins;
                wins.Add(new WheelWin { Prize = prize.Name, Ticks = time.Ticks + i });
                if (wins.Count > 10) wins.RemoveAt(0);
            }
            return results;
        }

        // The latest ten prizes won by anyone, oldest first.
        private static object HandleGetTurntableUserList(Call call)
        {
            _ = call.Role; // signed in only
            return call.Store.Roles.Values
                .Where(r => r.Events != null)
                .SelectMany(r => r.Events.WheelWins.Select(w => new { r.Nick, w }))
                .OrderByDescending(x => x.w.Ticks).Take(10).Reverse()
                .Select(x => new TurntableUserData { RoleName = x.Nick, TurntableName = x.w.Prize })
                .ToList();
        }

        // ---- quests ----

        /// <summary>The role's quests as its state stands now (other areas may send them with their rewards).</summary>
        public static TaskListData Tasks(Call call, RoleData role)
        {
            EventsState state = State(role);
            long today = LocalDay(DateTime.Now);
            TaskListData tasks = new TaskListData();
            foreach (TaskTableData row in Table<List<TaskTableData>>(call, "TaskTable.json", true))
            {
                int type = row.TypeSt == "每日任务" ? 1 : 0;
                int target;
                int count = Progress(role, row.Premisest, out target);
                bool rewarded = type == 1
                    ? state.DailyTasksRewarded.ContainsKey(row._id) && state.DailyTasksRewarded[row._id] == today
                    : state.TasksRewarded.Contains(row._id);
                List<TaskData> list;
                if (!tasks.CurrTaskList.TryGetValue(type, out list)) tasks.CurrTaskList[type] = list = new List<TaskData>();
                list.Add(new TaskData { _id = row._id, CurrentCount = count, IsFinish = rewarded ? TaskRewarded : count >= target ? Finish : Normal });
            }
            return tasks;
        }

        // Today's uses of a counted purchase or try (the shops' and the arena's daily records).
        private static int UsedToday(RoleData role, BuyShopItemType type)
        {
            BuyTimesData record;
            return role.RoleInfo.BuyTimesRecordsDic != null && role.RoleInfo.BuyTimesRecordsDic.TryGetValue(type, out record) ? record.CurrentTime : 0;
        }

        // A quest's progress from the role's state: "主角(N)" its level, "武将(...,N)" its cards,
        // "购买体力(N)" and "竞技场(挑战,N)" today's stamina purchases and arena tries.
        private static int Progress(RoleData role, string premisest, out int target)
        {
            string[] parts = (premisest ?? "").Split(new[] { "(", ")", ",", "（", "）", "，" }, StringSplitOptions.RemoveEmptyEntries);
            target = int.MaxValue;
            if (parts.Length < 2) return 0;
            switch (parts[0])
            {
                case "主角":
                    target = int.Parse(parts[1]);
                    return role.RoleInfo.Level;
                case "武将":
                    target = int.Parse(parts[parts.Length - 1]);
                    return role.Bag.Count(c => c is HeroCard);
                case "购买体力":
                    target = int.Parse(parts[1]);
                    return UsedToday(role, BuyShopItemType.BuyFatigue);
                case "竞技场":
                    target = int.Parse(parts[parts.Length - 1]);
                    return UsedToday(role, BuyShopItemType.JJCNum);
                default:
                    target = int.Parse(parts[parts.Length - 1]);
                    return 0;
            }
        }

        private static object GainTaskReward(Call call)
        {
            RoleData role = call.Role;
            string id = call.Arg<string>(0);
            TaskTableData row = Table<List<TaskTableData>>(call, "TaskTable.json", true).Find(t => t._id == id);
            if (row == null) throw new Refusal("任务不存在");
            TaskData task = Tasks(call, role).CurrTaskList.Values.SelectMany(l => l).First(t => t._id == id);
            if (task.IsFinish == TaskRewarded) throw new Refusal("奖励已领取");
            if (task.IsFinish != Finish) throw new Refusal("任务未完成");
            Grant(role, row.Reward);
            if (row.TypeSt == "每日任务") State(role).DailyTasksRewarded[id] = LocalDay(DateTime.Now);
            else State(role).TasksRewarded.Add(id);
            role.CurrTasks = Tasks(call, role);
            RewardData reward = Reward(role);
            reward.CurrTasks = role.CurrTasks;
            return reward;
        }

        /// <summary>The role's quests and 7-day tasks as its state stands now.</summary>
        public static void Refresh(Call call, RoleData role)
        {
            role.CurrTasks = Tasks(call, role);
            role.SevenTask = SevenTask(call, role);
        }

        // ---- mail ----

        // Each mail of the server's outbox reaches every role once, dated the day it arrives.
        private static object GetNoticeList(Call call)
        {
            RoleData role = call.Role;
            EventsState state = State(role);
            foreach (NoticeData mail in Table<List<NoticeData>>(call, "Mail.json", false))
            {
                if (state.MailDelivered.Contains(mail._id)) continue;
                state.MailDelivered.Add(mail._id);
                role.Notices.Add(new NoticeData
                {
                    _id = Guid.NewGuid().ToString("N"),
                    Title = mail.Title, Content = mail.Content, Name = mail.Name, GitSt = mail.GitSt, Type = mail.Type,
                    ShowDay = DateTime.Now.ToString("yyyy-MM-dd")
                });
            }
            return role.Notices;
        }

        private static object ReadedNotice(Call call)
        {
            RoleData role = call.Role;
            string id = call.Arg<string>(0);
            NoticeData mail = role.Notices.OfType<NoticeData>().FirstOrDefault(n => n._id == id);
            if (mail == null) throw new Refusal("邮件不存在");
            if (mail.IsRead) throw new Refusal("附件已领取");
            RewardData reward = ShopHandlers.Grant(call, role, mail.GitSt, Reward(role));
            mail.IsRead = true;
            return reward;
        }

        // ---- leaderboards ----

        // A role's power: its five strongest cards, each by level and quality as the arena counts them.
        public static int Power(RoleData role)
        {
            return role.Bag.OfType<HeroCard>().Select(c => c.Level * 100 + c.Quality * 50)
                .OrderByDescending(p => p).Take(5).Sum();
        }

        private static object GetPvPTop10(Call call)
        {
            RoleData me = call.Role;
            int listType = call.Arg<int>(0);
            List<RoleData> roles = call.Store.Roles.Values
                .Where(r => r.RoleInfo != null && r.Nick != LoginHandlers.Unnamed).ToList();
            // ListTypes: Level, Fighting, jjcRank
            if (listType == 0) roles = roles.OrderByDescending(r => r.RoleInfo.Level).ThenBy(r => r.CreateDate).ToList();
            else if (listType == 1) roles = roles.OrderByDescending(Power).ThenBy(r => r.CreateDate).ToList();
            // the arena's ranks, given to a role when the arena is first opened
            else roles = roles.Where(r => r.jjcRank > 0).OrderBy(r => r.jjcRank).ToList();
            RankData rank = new RankData();
            for (int i = 0; i < roles.Count && i < 10; i++)
            {
                RoleData r = roles[i];
                rank.RoleAndRank[i + 1] = new RankRoleData
                {
                    _id = r._id, Nick = r.Nick, Level = r.RoleInfo.Level, jjcRank = r.jjcRank, Fighting = Power(r),
                    headCard = r.Bag.OfType<HeroCard>().FirstOrDefault(c => c._id == r.RoleInfo.HeadCardId)
                };
            }
            int own = roles.FindIndex(r => r._id == me._id) + 1;
            if (listType == 0) rank.OwnLevelRank = own;
            if (listType == 1) rank.OwnFightingRank = own;
            return rank;
        }
    }

    /// <summary>Not sent: what a role has claimed from events, sign-in, quests, mail and the wheel.</summary>
    public class EventsState
    {
        public Dictionary<string, long> ActivityClaims = new Dictionary<string, long>();
        public List<string> GiftCodes = new List<string>();
        public int SignMonth;
        public int SignDays;
        // the time of the last daily sign-in (RoleInfo.LastSiginTimeSpam is the day the game last fetched the role)
        public long SignTicks;
        public List<string> SevenRewarded = new List<string>();
        public List<string> TasksRewarded = new List<string>();
        public Dictionary<string, long> DailyTasksRewarded = new Dictionary<string, long>();
        public List<string> MailDelivered = new List<string>();
        public List<WheelWin> WheelWins = new List<WheelWin>();
    }

    public class WheelWin
    {
        public string Prize;
        public long Ticks;
    }

    /// <summary>ActivityConfig (also a row of Data/Activity.json)</summary>
    [ProtoContract]
    public class ActivityData : ConfigItem
    {
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public string Title;
        [ProtoMember(4)] public string Content;
        [ProtoMember(5)] public string OpenTime;
        [ProtoMember(6)] public int EffectiveDay;
        [ProtoMember(7)] public string GetTime;
        [ProtoMember(8)] public string Rewards;
        [ProtoMember(9)] public int UiType;
        [ProtoMember(10)] public long LastGainRewardTime;
        [ProtoMember(11)] public string GetForStr;
        [ProtoMember(12)] public int Type;

        public object MemberwiseCopy() { return MemberwiseClone(); }
    }

    /// <summary>SevenActivityListConfig</summary>
    [ProtoContract]
    public class SevenListData : ConfigItem
    {
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public string Desc;
        [ProtoMember(4)] public int CreateDay;
        [ProtoMember(5)] public List<SevenItemData> ActivityList = new List<SevenItemData>();
    }

    /// <summary>SevenActivity</summary>
    [ProtoContract]
    public class SevenItemData
    {
        [ProtoMember(1)] public int Index;
        [ProtoMember(2)] public string Title;
        [ProtoMember(3)] public string rewardStr;
    }

    /// <summary>RoleSevenTask</summary>
    [ProtoContract]
    public class SevenTaskData
    {
        [ProtoMember(3)] public List<TaskData> SevenTaskList;
        [ProtoMember(4)] public int TaskDay;
    }

    /// <summary>RoleTaskConfig: the quests by TaskType</summary>
    [ProtoContract]
    public class TaskListData
    {
        [ProtoMember(3)] public Dictionary<int, List<TaskData>> CurrTaskList = new Dictionary<int, List<TaskData>>();
    }

    /// <summary>TaskSimpleConfig</summary>
    [ProtoContract]
    public class TaskData : ConfigItem
    {
        [ProtoMember(2)] public int CurrentCount;
        [ProtoMember(3)] public int IsFinish;
    }

    /// <summary>A row of TaskTable.json</summary>
    public class TaskTableData
    {
        public string _id;
        public string Name;
        public string Premisest;
        public string Reward;
        public string TypeSt;
    }

    /// <summary>RoleDailyLoginRewRecordConfig: day of the month's sign-ins -> DailyRewardType</summary>
    [ProtoContract]
    public class DailyRecordData
    {
        [ProtoMember(2)] public Dictionary<int, int> DailiyRewRecordsDic = new Dictionary<int, int>();
        [ProtoMember(19)] public int RecordRewardDays;
    }

    /// <summary>A row of DailyLoginRewards.json</summary>
    public class DailyRewardData
    {
        public string _id;
        public int VipLevel;
        public string RewardSt;
    }

    /// <summary>A row of VIP.json</summary>
    public class VipRowData
    {
        public string _id;
        public int TotalVIPExp;
        public int AddVipExp;
    }

    /// <summary>TurntableBack (Turntable.json)</summary>
    public class TurntableData
    {
        public int Price;
        public List<TurntableItemData> TurntableList = new List<TurntableItemData>();
    }

    public class TurntableItemData
    {
        public string _id;
        public string Name;
        public int Chance;
        public string ItemDesc;
        public string OpenTime;
        public string EndTime;
    }

    /// <summary>TurntableUserConfig</summary>
    [ProtoContract]
    public class TurntableUserData
    {
        [ProtoMember(2)] public string RoleName;
        [ProtoMember(3)] public string TurntableName;
    }

    /// <summary>PublicNoticeConfig</summary>
    [ProtoContract]
    public class PublicNoticeData : ConfigItem
    {
        [ProtoMember(2)] public string Title;
        [ProtoMember(3)] public string CoinName;
        [ProtoMember(4)] public string Content;
    }

    /// <summary>JjcRoleAndRank</summary>
    [ProtoContract]
    public class RankData
    {
        [ProtoMember(1)] public Dictionary<int, RankRoleData> RoleAndRank = new Dictionary<int, RankRoleData>();
        [ProtoMember(2)] public int OwnLevelRank;
        [ProtoMember(3)] public int OwnFightingRank;
    }

    /// <summary>JjcRole</summary>
    [ProtoContract]
    public class RankRoleData
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(2)] public string Nick;
        [ProtoMember(3)] public int Level;
        [ProtoMember(4)] public int jjcRank;
        [ProtoMember(5)] public int Fighting;
        [ProtoMember(7)] public string SociatyName;
        [ProtoMember(8)] public HeroCard headCard;
    }
}
