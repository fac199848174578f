// Stand-in for the game's server: the start and login requests (accounts, a new role, naming,
// the tutorial step, the starter card, mail and the client's error log).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public static class LoginHandlers
    {
        // A role not named yet carries this nickname (LoginMediator sends it to the naming tab).
        public const string Unnamed = "未命名";
        // TutorialStep.FIRSTGETLIST: the starter card is picked before this step.
        public const int FirstGetList = 3;

        private static readonly Random random = new Random();

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/user/LoginByDevice"] = LoginByDevice;
            handlers["api/user/UseLoginActivationCode"] = UseLoginActivationCode;
            handlers["api/user/GetRandomName"] = GetRandomName;
            handlers["api/user/HandleErrorLog"] = HandleErrorLog;
            handlers["api/role/GetRoleInfo"] = GetRoleInfo;
            handlers["api/role/GetNewRoleInfo"] = call => call.Role.RoleInfo;
            handlers["api/role/MakeNick"] = MakeNick;
            handlers["api/role/SetTutorialStep"] = SetTutorialStep;
            handlers["api/role/GetFirstGetNewCardList"] = call => call.Tables.StarterCards;
            handlers["api/role/SelectInitCard"] = SelectInitCard;
            handlers["api/notice/GetNoticeList"] = call => call.Role.Notices;
        }

        private static object LoginByDevice(Call call)
        {
            string name = call.Arg<string>(0);
            int num = call.Arg<int>(1);
            if (string.IsNullOrEmpty(name)) throw new Refusal("请输入账号");
            User user = call.Store.Users.Find(u => u.deviceID == name && u.num == num);
            if (user == null)
            {
                user = new User { _id = Guid.NewGuid().ToString("N"), name = name, deviceID = name, num = num };
                call.Store.Users.Add(user);
            }
            user.lastLogin = DateTime.Now;
            RoleData role = call.Store.FindRole(user._id);
            if (role != null) role.LoginNum++;
            call.NewSession = user._id;
            return user;
        }

        private static object UseLoginActivationCode(Call call)
        {
            // Activation is the operator's access check: no code service stands behind this stand-in,
            // so it holds no codes and refuses every one; an account activated before stays so.
            if (call.User.IsActivation) return true;
            throw new Refusal("激活码无效");
        }

        // RandomName reads a comma-separated list of names and hands them out one by one.
        private static object GetRandomName(Call call)
        {
            bool male = call.Arg<bool>(0);
            Tables.NameTable names = call.Tables.Names;
            List<string> given = male ? names.Male : names.Female;
            List<string> picked = new List<string>();
            for (int tries = 0; tries < 200 && picked.Count < 10; tries++)
            {
                string nick = names.Surnames[random.Next(names.Surnames.Count)] + given[random.Next(given.Count)];
                if (random.Next(2) == 0) nick += given[random.Next(given.Count)];
                if (!picked.Contains(nick) && !NickTaken(call.Store, nick)) picked.Add(nick);
            }
            if (picked.Count == 0) throw new Refusal("没有可用的名字");
            return string.Join(",", picked);
        }

        private static object HandleErrorLog(Call call)
        {
            File.AppendAllText(Path.Combine(call.Store.Folder, "client-errors.log"),
                DateTime.Now.ToString("s") + " " + call.Session + "\n" + call.Arg<string>(0) + "\n");
            return true;
        }

        private static object GetRoleInfo(Call call)
        {
            User user = call.User;
            string userId = call.Arg<string>(0);
            if (userId != user._id) throw new Refusal("账号不符");
            RoleData role = call.Store.FindRole(user._id);
            if (role == null)
            {
                RoleInfoData start = call.Tables.NewRole;
                role = new RoleData
                {
                    _id = Guid.NewGuid().ToString("N"),
                    OwnerId = user._id,
                    Nick = Unnamed,
                    CreateDate = DateTime.UtcNow.Ticks,
                    LoginNum = 1,
                    RoleInfo = new RoleInfoData
                    {
                        Coin = start.Coin, Diamond = start.Diamond, Fatigue = start.Fatigue, MaxFatigue = start.MaxFatigue,
                        Level = start.Level, MaxBag = start.MaxBag, Leadership = start.Leadership, MaxFriend = start.MaxFriend,
                        TutorialStep = 0, RecordFatigueTime = DateTime.UtcNow.Ticks
                    }
                };
                call.Store.Roles[user._id] = role;
            }
            ShopHandlers.Refresh(role);
            // HeartChek refreshes the role (and drops the day's lists) while the day of this fetch lies before today.
            role.RoleInfo.LastSiginTimeSpam = DateTime.UtcNow.Ticks;
            return role;
        }

        private static object MakeNick(Call call)
        {
            RoleData role = call.Role;
            string nick = call.Arg<string>(0);
            string sex = call.Arg<string>(1);
            if (role.Nick != Unnamed) throw new Refusal("角色已命名");
            if (string.IsNullOrEmpty(nick) || string.IsNullOrEmpty(nick.Trim()) || nick == Unnamed) throw new Refusal("请输入名称");
            if (nick.Length > 4) throw new Refusal("名字长度不能超过4");
            if (NickTaken(call.Store, nick)) throw new Refusal("该名字已被使用");
            role.Nick = nick;
            role.Sex = sex == "1";
            return nick;
        }

        private static object SetTutorialStep(Call call)
        {
            RoleData role = call.Role;
            int step = call.Arg<int>(0);
            // The tutorial only moves forward.
            if (step > role.RoleInfo.TutorialStep) role.RoleInfo.TutorialStep = step;
            return role.RoleInfo.TutorialStep;
        }

        private static object SelectInitCard(Call call)
        {
            RoleData role = call.Role;
            int index = call.Arg<int>(0);
            List<StarterCard> cards = call.Tables.StarterCards;
            if (role.RoleInfo.TutorialStep >= FirstGetList || role.Bag.Exists(c => c is HeroCard))
                throw new Refusal("已经选择过初始卡牌");
            if (index < 0 || index >= cards.Count) throw new Refusal("没有这张卡牌");
            StarterCard pick = cards[index];
            HeroCard card = new HeroCard
            {
                _id = Guid.NewGuid().ToString("N"),
                Name = pick.HeroName,
                Level = 1,
                Quality = pick.MinQuality
            };
            role.Bag.Add(card);
            role.RoleInfo.HeadCardId = card._id;
            // the client takes this role as its own: it carries its quests as at login
            EventsHandlers.Refresh(call, role);
            return role;
        }

        private static bool NickTaken(Store store, string nick)
        {
            foreach (RoleData role in store.Roles.Values)
                if (role.Nick == nick) return true;
            return false;
        }
    }
}
