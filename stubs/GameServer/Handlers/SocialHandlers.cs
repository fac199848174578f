// Stand-in for the game's server: friends (api/friend) and guilds (api/sociaty). Their state is kept
// per account in social.json beside state.json; the guild rules read ResControl's Sociaty* tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ProtoBuf;

namespace GameServer
{
    /// <summary>
    /// Keeps friend lists, pending friend invites, guilds (members, applications, news, science
    /// levels) and each role's daily donation flag in one SocialState per store folder, loaded
    /// lazily from social.json and then cached in a static dictionary. Register maps request paths
    /// to handlers; each handler reads its arguments by position from the call, enforces its rules
    /// by throwing Refusal, and works on that shared state. Most handlers that change it return
    /// through Saved, which writes the whole state back to the file before the reply goes out.
    /// Member caps, donation rows and science costs come from JSON tables read through call.Tables
    /// on every request. Replies use the protobuf wire classes at the end, where GuildWire and
    /// MemberWire travel as subtypes of SocialItem.
    /// </summary>
    public static class SocialHandlers
    {
        // CreatGuildView.costCoin: creating a guild costs this many ingots (Diamond).
        public const int CreatePrice = 100;
        public const int MaxGuildName = 6;
        public const int MaxGuildDesc = 15;
        public const int MaxStrangers = 10;
        public const int MaxApplies = 3;

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/friend/GetFriendList"] = call => Bag(call, Friends(call));
            handlers["api/friend/SendInvite"] = SendInvite;
            handlers["api/friend/SendInviteByNick"] = SendInviteByNick;
            handlers["api/friend/AcceptInvite"] = AcceptInvite;
            handlers["api/friend/RefuseInvite"] = RefuseInvite;
            handlers["api/friend/RemoveFriend"] = RemoveFriend;
            handlers["api/friend/RandomHelpRoles"] = RandomHelpRoles;

            handlers["api/sociaty/GetMySociaty"] = call => { Guild g = MyGuild(call); return g == null ? new GuildWire() : ToWire(call, g); };
            handlers["api/sociaty/GetSociatyList"] = call => State(call).Guilds.ConvertAll(g => ToWire(call, g));
            handlers["api/sociaty/GetSociatysByName"] = GetSociatysByName;
            handlers["api/sociaty/CreateSociaty"] = CreateSociaty;
            handlers["api/sociaty/ModifySociatyInfo"] = ModifySociatyInfo;
            handlers["api/sociaty/DissolveSociaty"] = DissolveSociaty;
            handlers["api/sociaty/LeaveSociaty"] = LeaveSociaty;
            handlers["api/sociaty/AddSociatyByScId"] = AddSociatyByScId;
            handlers["api/sociaty/CancelAddSociaty"] = CancelAddSociaty;
            handlers["api/sociaty/GetRoleApplyList"] = call => RoleApplies(call, call.Role._id);
            handlers["api/sociaty/GetAddSociatyList"] = GetAddSociatyList;
            handlers["api/sociaty/AgreeAddSociaty"] = AgreeAddSociaty;
            handlers["api/sociaty/HandleSociatyMemberList"] = HandleSociatyMemberList;
            handlers["api/sociaty/EnhanceSociatyMember"] = EnhanceSociatyMember;
            handlers["api/sociaty/RemoveSociatyMember"] = RemoveSociatyMember;
            handlers["api/sociaty/SociatyDonation"] = SociatyDonation;
            handlers["api/sociaty/SociatyUpdateScience"] = SociatyUpdateScience;
            handlers["api/sociaty/GetSociatyShowList"] = call => new ShowListWire { ShowStr = MyGuildOrRefuse(call).News };
            // The guild screen marks its unlock as seen; the rule is the same for every unlock.
            if (!handlers.ContainsKey("api/role/SetLimitOpen")) handlers["api/role/SetLimitOpen"] = SetLimitOpen;
        }

        // ---- saved state ----

        public class FriendState
        {
            public List<string> Friends = new List<string>();
            // role ids that asked this role to be their friend
            public List<string> Invites = new List<string>();
        }

        public class Member
        {
            public string RoleId;
            public SociatyMemberJob Job;
            public int Contribution;
            public long JoinTime;
        }

        // A role's counts for the day.
        public class Daily
        {
            public string Day;
            public bool Donated;
        }

        public class Apply
        {
            public string RoleId;
            public long Time;
        }

        public class Guild
        {
            public string Id;
            public string Name;
            public string Slogan;
            public string Desc;
            public string Icon;
            public string CreaterId;
            public long CreateTime;
            public int Level = 1;
            public double Exp;
            public Dictionary<string, int> Science = new Dictionary<string, int>();
            public List<Member> Members = new List<Member>();
            public List<Apply> Applies = new List<Apply>();
            public List<string> News = new List<string>();
        }

        public class SocialState
        {
            public Dictionary<string, FriendState> Friends = new Dictionary<string, FriendState>();
            public List<Guild> Guilds = new List<Guild>();
            public Dictionary<string, Daily> Days = new Dictionary<string, Daily>();
        }

        public enum SociatyMemberJob { Normal, Members, Eliter, Vice_Chairman, Chairman }

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        private static readonly Dictionary<string, SocialState> states = new Dictionary<string, SocialState>();
        private static readonly Random random = new Random();

        private static SocialState State(Call call)
        {
            SocialState state;
            if (!states.TryGetValue(call.Store.Folder, out state))
            {
                string file = Path.Combine(call.Store.Folder, "social.json");
                state = File.Exists(file) ? JsonSerializer.Deserialize<SocialState>(File.ReadAllText(file), Options) : new SocialState();
                states[call.Store.Folder] = state;
            }
            return state;
        }

        private static object Saved(Call call, object reply)
        {
            File.WriteAllText(Path.Combine(call.Store.Folder, "social.json"), JsonSerializer.Serialize(State(call), Options));
            return reply;
        }

        private static RoleData RoleById(Call call, string roleId)
        {
            foreach (RoleData role in call.Store.Roles.Values)
                if (role._id == roleId) return role;
            return null;
        }

        // A player others can see: named, with a head card.
        private static bool Playing(RoleData role)
        {
            return role != null && role.Nick != LoginHandlers.Unnamed && HeadCard(role) != null;
        }

        private static HeroCard HeadCard(RoleData role)
        {
            return role.Bag.Find(c => c is HeroCard && c._id == role.RoleInfo.HeadCardId) as HeroCard;
        }

        private static Daily Today(Call call, RoleData role)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            Daily daily;
            if (!State(call).Days.TryGetValue(role._id, out daily) || daily.Day != today) State(call).Days[role._id] = daily = new Daily { Day = today };
            return daily;
        }

        // An unlock the role has (1: new) becomes seen (2).
        private static object SetLimitOpen(Call call)
        {
            RoleData role = call.Role;
            int id = call.Arg<int>(0), state;
            if (role.LimitDic == null || !role.LimitDic.TryGetValue(id, out state) || state <= 0) throw new Refusal("功能未开启");
            role.LimitDic[id] = 2;
            return true;
        }

        // ---- friends ----

        internal static FriendState Friends(Call call, string roleId = null)
        {
            roleId = roleId ?? call.Role._id;
            FriendState friends;
            if (!State(call).Friends.TryGetValue(roleId, out friends)) State(call).Friends[roleId] = friends = new FriendState();
            return friends;
        }

        private static FriendInfoWire Info(RoleData role)
        {
            return new FriendInfoWire { PlayID = role._id, Nick = role.Nick, Level = role.RoleInfo.Level, HeadHero = HeadCard(role) };
        }

        private static FriendBagWire Bag(Call call, FriendState friends)
        {
            FriendBagWire bag = new FriendBagWire();
            foreach (string id in friends.Friends) { RoleData r = RoleById(call, id); if (r != null) bag.Friends.Add(Info(r)); }
            foreach (string id in friends.Invites) { RoleData r = RoleById(call, id); if (r != null) bag.Invites.Add(Info(r)); }
            return bag;
        }

        private static void Invite(Call call, RoleData target)
        {
            RoleData me = call.Role;
            if (!Playing(target)) throw new Refusal("该玩家不存在");
            if (target._id == me._id) throw new Refusal("不能添加自己为好友");
            FriendState mine = Friends(call), theirs = Friends(call, target._id);
            if (mine.Friends.Contains(target._id)) throw new Refusal("对方已经是你的好友");
            if (mine.Friends.Count >= me.RoleInfo.MaxFriend) throw new Refusal("好友数量已达上限");
            if (theirs.Invites.Contains(me._id)) throw new Refusal("已经发送过请求");
            // Both asked: they become friends at once.
            if (mine.Invites.Contains(target._id)) { MakeFriends(call, me, target); return; }
            theirs.Invites.Add(me._id);
        }

        private static void MakeFriends(Call call, RoleData me, RoleData other)
        {
            FriendState mine = Friends(call, me._id), theirs = Friends(call, other._id);
            if (mine.Friends.Count >= me.RoleInfo.MaxFriend) throw new Refusal("好友数量已达上限");
            if (theirs.Friends.Count >= other.RoleInfo.MaxFriend) throw new Refusal("对方好友数量已达上限");
            mine.Invites.Remove(other._id);
            theirs.Invites.Remove(me._id);
            if (!mine.Friends.Contains(other._id)) mine.Friends.Add(other._id);
            if (!theirs.Friends.Contains(me._id)) theirs.Friends.Add(me._id);
        }

        private static object SendInvite(Call call)
        {
            Invite(call, RoleById(call, call.Arg<string>(0)));
            return Saved(call, Bag(call, Friends(call)));
        }

        private static object SendInviteByNick(Call call)
        {
            string nick = (call.Arg<string>(0) ?? string.Empty).Trim();
            if (nick.Length == 0) throw new Refusal("请输入玩家昵称");
            RoleData target = null;
            foreach (RoleData role in call.Store.Roles.Values)
                if (role.Nick == nick) target = role;
            Invite(call, target);
            FriendState mine = Friends(call);
            return Saved(call, new FriendConfigWire { Friends = mine.Friends, Invites = mine.Invites });
        }

        private static object AcceptInvite(Call call)
        {
            string id = call.Arg<string>(0);
            if (!Friends(call).Invites.Contains(id)) throw new Refusal("没有该好友请求");
            RoleData other = RoleById(call, id);
            if (other == null) { Friends(call).Invites.Remove(id); throw new Refusal("该玩家不存在"); }
            MakeFriends(call, call.Role, other);
            return Saved(call, Bag(call, Friends(call)));
        }

        private static object RefuseInvite(Call call)
        {
            if (!Friends(call).Invites.Remove(call.Arg<string>(0))) throw new Refusal("没有该好友请求");
            return Saved(call, Bag(call, Friends(call)));
        }

        private static object RemoveFriend(Call call)
        {
            string id = call.Arg<string>(0);
            if (!Friends(call).Friends.Remove(id)) throw new Refusal("对方不是你的好友");
            Friends(call, id).Friends.Remove(call.Role._id);
            return Saved(call, Bag(call, Friends(call)));
        }

        // Other players who are not friends yet, picked at random.
        private static object RandomHelpRoles(Call call)
        {
            RoleData me = call.Role;
            FriendState mine = Friends(call);
            List<RoleData> others = new List<RoleData>();
            foreach (RoleData role in call.Store.Roles.Values)
                if (role._id != me._id && Playing(role) && !mine.Friends.Contains(role._id)) others.Add(role);
            List<FriendInfoWire> picked = new List<FriendInfoWire>();
            while (others.Count > 0 && picked.Count < MaxStrangers)
            {
                int i = random.Next(others.Count);
                picked.Add(Info(others[i]));
                others.RemoveAt(i);
            }
            return picked;
        }

        // ---- guilds ----

        private class LevelRow { public int Level; public double NeedExp; public int MaxMermberCount; }
        private class DonationRow { public string _id; public int Type; public int UseCount; public int GetContributionExp; public int GetSociatyExp; }
        private class ScienceRow { public string _id; public string Name; public List<ScienceLevel> ParameList; }
        private class ScienceLevel { public int Level; public double Per; public int NeedContribution; }

        private static List<T> Table<T>(Call call, string name)
        {
            string text = call.Tables.ReadRes(Path.Combine("Data", name));
            if (text == null) throw new Refusal("配置缺失: " + name);
            return JsonSerializer.Deserialize<List<T>>(text, Options);
        }

        private static Guild GuildOf(Call call, string roleId)
        {
            return State(call).Guilds.Find(g => g.Members.Exists(m => m.RoleId == roleId));
        }

        private static Guild MyGuild(Call call)
        {
            return GuildOf(call, call.Role._id);
        }

        private static Guild MyGuildOrRefuse(Call call)
        {
            Guild guild = MyGuild(call);
            if (guild == null) throw new Refusal("你没有公会");
            return guild;
        }

        private static Member Me(Call call, Guild guild)
        {
            return guild.Members.Find(m => m.RoleId == call.Role._id);
        }

        private static Member Chairman(Call call, out Guild guild)
        {
            guild = MyGuildOrRefuse(call);
            Member me = Me(call, guild);
            if (me.Job != SociatyMemberJob.Chairman) throw new Refusal("只有会长可以操作");
            return me;
        }

        private static int MaxMember(Call call, Guild guild)
        {
            LevelRow row = Table<LevelRow>(call, "SociatyLevel.json").Find(r => r.Level == guild.Level);
            return row == null ? 0 : row.MaxMermberCount;
        }

        private static GuildWire ToWire(Call call, Guild guild)
        {
            List<Guild> ranked = new List<Guild>(State(call).Guilds);
            ranked.Sort((a, b) => a.Level != b.Level ? b.Level.CompareTo(a.Level) : b.Exp.CompareTo(a.Exp));
            RoleData creater = RoleById(call, guild.CreaterId);
            return new GuildWire
            {
                _id = guild.Id,
                CreaterId = guild.CreaterId, Name = guild.Name, Slogan = guild.Slogan, MaxMember = MaxMember(call, guild),
                    CreateTime = guild.CreateTime, Desc = guild.Desc, Level = guild.Level, IcoInfo = guild.Icon,
                    CreaterNick = creater == null ? null : creater.Nick, Exp = guild.Exp,
                    SociatyScience = new Dictionary<string, int>(guild.Science), Rank = ranked.IndexOf(guild) + 1,
                CurCount = guild.Members.Count, RoomId = guild.Id
            };
        }

        private static List<MemberWire> Members(Call call, Guild guild)
        {
            return guild.Members.ConvertAll(m =>
            {
                RoleData role = RoleById(call, m.RoleId);
                User user = role == null ? null : call.Store.FindUser(role.OwnerId);
                return new MemberWire
                {
                    _id = m.RoleId,
                    Level = role == null ? 0 : role.RoleInfo.Level, Contribution = m.Contribution, JoinTime = m.JoinTime, Job = m.Job,
                        Name = role == null ? null : role.Nick, LastLoginTime = user == null ? 0 : user.lastLogin.Ticks, SociatyId = guild.Id
                };
            });
        }

        private static ApplyWire ToWire(Call call, Guild guild, Apply apply)
        {
            RoleData role = RoleById(call, apply.RoleId);
            return new ApplyWire { Level = role.RoleInfo.Level, ApplyTime = apply.Time, Name = role.Nick, PlayId = role._id, ApplySociatyId = guild.Id };
        }

        private static List<ApplyWire> RoleApplies(Call call, string roleId)
        {
            List<ApplyWire> list = new List<ApplyWire>();
            foreach (Guild guild in State(call).Guilds)
                foreach (Apply apply in guild.Applies)
                    if (apply.RoleId == roleId) list.Add(ToWire(call, guild, apply));
            return list;
        }

        private static void Join(Call call, Guild guild, string roleId, SociatyMemberJob job)
        {
            foreach (Guild g in State(call).Guilds) g.Applies.RemoveAll(a => a.RoleId == roleId);
            guild.Members.Add(new Member { RoleId = roleId, Job = job, JoinTime = DateTime.UtcNow.Ticks });
        }

        private static object GetSociatysByName(Call call)
        {
            string name = (call.Arg<string>(0) ?? string.Empty).Trim();
            if (name.Length == 0) throw new Refusal("请输入公会名称");
            Guild guild = State(call).Guilds.Find(g => g.Name == name) ?? State(call).Guilds.Find(g => g.Name.Contains(name));
            // SearchGuildView reads no guild as "nothing found".
            return guild == null ? null : ToWire(call, guild);
        }

        // The game sends (name, slogan, description, icon "icon,shade,colour").
        private static object CreateSociaty(Call call)
        {
            RoleData role = call.Role;
            string name = (call.Arg<string>(0) ?? string.Empty).Trim();
            string desc = (call.Arg<string>(2) ?? string.Empty).Trim();
            string icon = call.Arg<string>(3);
            if (MyGuild(call) != null) throw new Refusal("你已经有公会了");
            if (name.Length == 0) throw new Refusal("请输入公会名称");
            if (name.Length > MaxGuildName) throw new Refusal("公会名称不能超过" + MaxGuildName + "个字");
            if (desc.Length > MaxGuildDesc) throw new Refusal("公会描述不超过" + MaxGuildDesc + "个字");
            if (!ValidIcon(icon)) throw new Refusal("请选择公会图标");
            if (State(call).Guilds.Exists(g => g.Name == name)) throw new Refusal("该公会名称已被使用");
            EventsHandlers.SpendDiamond(role.RoleInfo, CreatePrice);
            Guild guild = new Guild
            {
                Id = Guid.NewGuid().ToString("N"), Name = name, Slogan = call.Arg<string>(1), Desc = desc, Icon = icon,
                CreaterId = role._id, CreateTime = DateTime.UtcNow.Ticks
            };
            State(call).Guilds.Add(guild);
            Join(call, guild, role._id, SociatyMemberJob.Chairman);
            guild.News.Add(role.Nick + "创建了公会");
            return Saved(call, new KeyValuePair<GuildWire, RewardWire>(ToWire(call, guild), new RewardWire { roleInfo = role.RoleInfo }));
        }

        private static bool ValidIcon(string icon)
        {
            string[] parts = (icon ?? string.Empty).Split(',');
            int n;
            return parts.Length == 3 && Array.TrueForAll(parts, p => int.TryParse(p, out n) && n >= 0 && n < 16);
        }

        // The game sends (name, description, icon); an empty name keeps the guild's name.
        private static object ModifySociatyInfo(Call call)
        {
            Guild guild;
            Chairman(call, out guild);
            string name = (call.Arg<string>(0) ?? string.Empty).Trim();
            string desc = (call.Arg<string>(1) ?? string.Empty).Trim();
            string icon = call.Arg<string>(2);
            if (name.Length > MaxGuildName) throw new Refusal("公会名称不能超过" + MaxGuildName + "个字");
            if (name.Length > 0 && name != guild.Name && State(call).Guilds.Exists(g => g.Name == name)) throw new Refusal("该公会名称已被使用");
            if (desc.Length > MaxGuildDesc) throw new Refusal("公会描述不超过" + MaxGuildDesc + "个字");
            if (!ValidIcon(icon)) throw new Refusal("请选择公会图标");
            if (name.Length > 0) guild.Name = name;
            guild.Desc = desc;
            guild.Icon = icon;
            return Saved(call, ToWire(call, guild));
        }

        private static object DissolveSociaty(Call call)
        {
            Guild guild;
            Chairman(call, out guild);
            State(call).Guilds.Remove(guild);
            return Saved(call, true);
        }

        private static object LeaveSociaty(Call call)
        {
            Guild guild = MyGuildOrRefuse(call);
            Member me = Me(call, guild);
            if (me.Job == SociatyMemberJob.Chairman && guild.Members.Count > 1) throw new Refusal("请先移交会长或解散公会");
            guild.Members.Remove(me);
            if (guild.Members.Count == 0) State(call).Guilds.Remove(guild);
            else guild.News.Add(call.Role.Nick + "离开了公会");
            return Saved(call, true);
        }

        private static object AddSociatyByScId(Call call)
        {
            RoleData role = call.Role;
            Guild guild = State(call).Guilds.Find(g => g.Id == call.Arg<string>(0));
            if (guild == null) throw new Refusal("该公会不存在");
            if (MyGuild(call) != null) throw new Refusal("你已经有公会了");
            if (guild.Applies.Exists(a => a.RoleId == role._id)) throw new Refusal("已经申请过该公会");
            if (RoleApplies(call, role._id).Count >= MaxApplies) throw new Refusal("最多同时申请" + MaxApplies + "个公会");
            if (guild.Members.Count >= MaxMember(call, guild)) throw new Refusal("该公会人数已满");
            guild.Applies.Add(new Apply { RoleId = role._id, Time = DateTime.UtcNow.Ticks });
            return Saved(call, RoleApplies(call, role._id));
        }

        private static object CancelAddSociaty(Call call)
        {
            string roleId = call.Role._id;
            Guild guild = State(call).Guilds.Find(g => g.Id == call.Arg<string>(0));
            if (guild == null || guild.Applies.RemoveAll(a => a.RoleId == roleId) == 0) throw new Refusal("没有该申请");
            return Saved(call, RoleApplies(call, roleId));
        }

        private static object GetAddSociatyList(Call call)
        {
            Guild guild = MyGuildOrRefuse(call);
            if (guild.Id != call.Arg<string>(0)) throw new Refusal("不是你的公会");
            return guild.Applies.ConvertAll(a => ToWire(call, guild, a));
        }

        // Leaders (chairman, vice-chairman) take in or turn away an applicant; the reply is the
        // applications left.
        private static object AgreeAddSociaty(Call call)
        {
            Guild guild = MyGuildOrRefuse(call);
            if (Me(call, guild).Job < SociatyMemberJob.Vice_Chairman) throw new Refusal("没有审核权限");
            string roleId = call.Arg<string>(0);
            bool agree = call.Arg<bool>(1);
            Apply apply = guild.Applies.Find(a => a.RoleId == roleId);
            if (apply == null) throw new Refusal("没有该申请");
            if (agree)
            {
                if (GuildOf(call, roleId) != null) { guild.Applies.Remove(apply); Saved(call, null); throw new Refusal("对方已加入其他公会"); }
                if (guild.Members.Count >= MaxMember(call, guild)) throw new Refusal("公会人数已满");
                Join(call, guild, roleId, SociatyMemberJob.Normal);
                guild.News.Add(RoleById(call, roleId).Nick + "加入了公会");
            }
            else guild.Applies.Remove(apply);
            return Saved(call, guild.Applies.ConvertAll(a => ToWire(call, guild, a)));
        }

        private static object HandleSociatyMemberList(Call call)
        {
            Guild guild = State(call).Guilds.Find(g => g.Id == call.Arg<string>(0));
            if (guild == null) throw new Refusal("该公会不存在");
            return Members(call, guild);
        }

        // The chairman hands the chair to another member.
        private static object EnhanceSociatyMember(Call call)
        {
            Guild guild;
            Member me = Chairman(call, out guild);
            Member target = guild.Members.Find(m => m.RoleId == call.Arg<string>(0));
            if (target == null) throw new Refusal("对方不是公会成员");
            if (target == me) throw new Refusal("不能操作自己");
            target.Job = SociatyMemberJob.Chairman;
            me.Job = SociatyMemberJob.Normal;
            return Saved(call, Members(call, guild));
        }

        // Leaders (chairman, vice-chairman) put out members of a lower job.
        private static object RemoveSociatyMember(Call call)
        {
            Guild guild = MyGuildOrRefuse(call);
            Member me = Me(call, guild);
            Member target = guild.Members.Find(m => m.RoleId == call.Arg<string>(0));
            if (target == null) throw new Refusal("对方不是公会成员");
            if (target == me) throw new Refusal("不能操作自己");
            if (me.Job < SociatyMemberJob.Vice_Chairman || target.Job >= me.Job) throw new Refusal("没有权限");
            guild.Members.Remove(target);
            return Saved(call, Members(call, guild));
        }

        // One donation a day: coin or ingots for contribution and guild experience.
        private static object SociatyDonation(Call call)
        {
            RoleData role = call.Role;
            Guild guild = MyGuildOrRefuse(call);
            Member me = Me(call, guild);
            DonationRow row = Table<DonationRow>(call, "SociatyDonation.json").Find(r => r._id == call.Arg<string>(0));
            if (row == null) throw new Refusal("没有该捐献");
            Daily today = Today(call, role);
            if (today.Donated) throw new Refusal("今天已经捐献过了");
            if (row.Type == 0)
            {
                if (role.RoleInfo.Coin < row.UseCount) throw new Refusal("铜币不足");
                role.RoleInfo.Coin -= row.UseCount;
            }
            else
            {
                EventsHandlers.SpendDiamond(role.RoleInfo, row.UseCount);
            }
            today.Donated = true;
            me.Contribution += row.GetContributionExp;
            guild.Exp += row.GetSociatyExp;
            List<LevelRow> levels = Table<LevelRow>(call, "SociatyLevel.json");
            for (LevelRow lv = levels.Find(r => r.Level == guild.Level); lv != null && guild.Exp >= lv.NeedExp && levels.Exists(r => r.Level == guild.Level + 1); lv = levels.Find(r => r.Level == guild.Level))
            {
                guild.Exp -= lv.NeedExp;
                guild.Level++;
            }
            return Saved(call, new KeyValuePair<GuildWire, RewardWire>(ToWire(call, guild), new RewardWire { roleInfo = role.RoleInfo }));
        }

        // A guild science goes up one level for the contribution its next level needs.
        private static object SociatyUpdateScience(Call call)
        {
            Guild guild = MyGuildOrRefuse(call);
            Member me = Me(call, guild);
            string id = call.Arg<string>(0);
            ScienceRow row = Table<ScienceRow>(call, "SociatyScience.json").Find(r => r._id == id);
            if (row == null) throw new Refusal("没有该科技");
            int level;
            guild.Science.TryGetValue(id, out level);
            ScienceLevel next = row.ParameList.Find(p => p.Level == level + 1);
            if (next == null) throw new Refusal("已经是最高等级");
            if (me.Contribution < next.NeedContribution) throw new Refusal("贡献值不足");
            me.Contribution -= next.NeedContribution;
            guild.Science[id] = next.Level;
            return Saved(call, next.Level);
        }

        // ---- the game's wire classes, same member numbers ----

        /// <summary>ConfigBaseItem: _id, then SociatyConfig (117) or SociatyMemberConfig (118).</summary>
        [ProtoContract]
        [ProtoInclude(117, typeof(GuildWire))]
        [ProtoInclude(118, typeof(MemberWire))]
        public class SocialItem
        {
            [ProtoMember(1)] public string _id;
        }

        /// <summary>SociatyConfig</summary>
        [ProtoContract]
        public class GuildWire : SocialItem
        {
            [ProtoMember(2)] public string CreaterId;
            [ProtoMember(3)] public string Name;
            [ProtoMember(4)] public string Slogan;
            [ProtoMember(5)] public int MaxMember;
            [ProtoMember(6)] public long CreateTime;
            [ProtoMember(7)] public string Desc;
            [ProtoMember(8)] public int Level;
            [ProtoMember(9)] public string IcoInfo;
            [ProtoMember(10)] public string CreaterNick;
            [ProtoMember(13)] public double Exp;
            [ProtoMember(15)] public Dictionary<string, int> SociatyScience;
            [ProtoMember(16)] public int Rank;
            [ProtoMember(17)] public int CurCount;
            [ProtoMember(18)] public string RoomId;
        }

        /// <summary>SociatyMemberConfig</summary>
        [ProtoContract]
        public class MemberWire : SocialItem
        {
            [ProtoMember(2)] public int Level;
            [ProtoMember(3)] public int Contribution;
            [ProtoMember(4)] public long JoinTime;
            [ProtoMember(5)] public SociatyMemberJob Job;
            [ProtoMember(6)] public string Name;
            [ProtoMember(7)] public long LastLoginTime;
            [ProtoMember(8)] public string SociatyId;
        }

        /// <summary>SociatyApplyConfig: not among ConfigBaseItem's sub-types, so its _id is not sent.</summary>
        [ProtoContract]
        public class ApplyWire
        {
            [ProtoMember(2)] public int Level;
            [ProtoMember(3)] public long ApplyTime;
            [ProtoMember(4)] public string Name;
            [ProtoMember(5)] public string PlayId;
            [ProtoMember(6)] public string ApplySociatyId;
        }

        /// <summary>FriendConfig: not among ConfigBaseItem's sub-types either.</summary>
        [ProtoContract]
        public class FriendConfigWire
        {
            [ProtoMember(2)] public List<string> Friends;
            [ProtoMember(3)] public List<string> Invites;
        }

        [ProtoContract]
        public class FriendInfoWire
        {
            [ProtoMember(1)] public string PlayID;
            [ProtoMember(2)] public string Nick;
            [ProtoMember(3)] public int Level;
            [ProtoMember(4)] public int JjcRank;
            [ProtoMember(5)] public HeroCard HeadHero;
            [ProtoMember(6)] public int TalentLevel;
        }

        [ProtoContract]
        public class FriendBagWire
        {
            [ProtoMember(1)] public List<FriendInfoWire> Friends = new List<FriendInfoWire>();
            [ProtoMember(2)] public List<FriendInfoWire> Invites = new List<FriendInfoWire>();
        }

        /// <summary>RewardConfig: roleInfo.</summary>
        [ProtoContract]
        public class RewardWire
        {
            [ProtoMember(2)] public RoleInfoData roleInfo;
        }

        [ProtoContract]
        public class ShowListWire
        {
            [ProtoMember(1)] public List<string> ShowStr;
        }
    }
}
