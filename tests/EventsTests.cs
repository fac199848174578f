/*
 * Drives the game through scripted UI commands, then checks what the events screens showed and
 * what the server saved. Session copies the shared JSON state into the session's data folder, with
 * an optional per-test edit, before Play runs a script that Then builds from the Login or Enter
 * prefix. session.After returns the text captured for a command, and a count picks a later run of
 * the same command. Role and Info read role u1 back from the saved server state. Amounts are
 * traced from the starting 100 ingots, 5000 coins, 60 stamina and 30 luck.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>Events, daily sign-in, lucky wheel, quests, mail, announcements and leaderboards, played from the start.</summary>
    public class EventsTests
    {
        // The account of tests/Data/events-state.json: 吕布, level 10, tutorial done, 30 luck.
        static readonly string[] Login = { "click GameEnter", "type Account/Input lubu", "type Password/Input pw", "click Btn/Login", "wait 3" };
        // Entering the city shows the unread notice mail and the announcements; both closed.
        static readonly string[] Enter = Login.Concat(new[] { "click MailDetail/Btns/Close", "click NewNotice/Btns/Btn_Close" }).ToArray();

        // A session on the saved state, its roles created now (the 7-day tasks count from creation).
        static PlayerSession Session(Action<JsonNode> edit = null)
        {
            // The session is made first because its Data folder is where the server state has to
            // be written.
            PlayerSession session = new PlayerSession();
            // The template is read fresh for each test, so edits made by one test never reach
            // another.
            JsonNode state = JsonNode.Parse(File.ReadAllText(Path.Combine(PlayerSession.Root, "tests", "Data", "events-state.json")));
            // Both u1 and u2 get the current time, so the 7-day event reads as day 1, as the
            // gift-code test asserts.
            foreach (var role in state["Roles"].AsObject()) role.Value["CreateDate"] = DateTime.UtcNow.Ticks;
            // The edit runs after the CreateDate reset, so a test's edit wins over it.
            if (edit != null) edit(state);
            // Creates the server folder if it is absent; WriteAllText would throw on a missing
            // directory.
            Directory.CreateDirectory(Path.Combine(session.Data, "server"));
            // The server loads its roles from this file, so it must be in place before Play runs
            // any script.
            File.WriteAllText(Path.Combine(session.Data, "server", "state.json"), state.ToJsonString());
            return session;
        }

        /// <summary>
        /// Concat builds a new array, so a test's extra commands never change the shared Login and
        /// Enter prefixes.
        /// </summary>
        static string[] Then(string[] start, params string[] commands)
        {
            return start.Concat(commands).ToArray();
        }

        static JsonElement Role(PlayerSession session)
        {
            // u1 is the logged-in player. The state is read after Play, so it holds what the
            // server saved. A missing role throws KeyNotFoundException.
            return session.ServerState().GetProperty("Roles").GetProperty("u1");
        }

        static int Info(PlayerSession session, string name)
        {
            // GetInt32 throws if the field is absent or is not a whole number that fits in an int.
            return Role(session).GetProperty("RoleInfo").GetProperty(name).GetInt32();
        }

        /// <summary>
        /// Claims the welcome mail from its pop-up and the update mail from the mail list, then
        /// logs in again to see that nothing repeats.
        /// </summary>
        [Fact]
        public void EnteringTheCityShowsTheNoticeMailAndTheAnnouncements_AttachmentsAreClaimedOnce()
        {
            // The update mail, delivered before, also holds a card.
            PlayerSession session = Session(state =>
            {
                // With the update mail already marked delivered, the server does not deliver it
                // again, so its notice is supplied here as unread.
                state["Roles"]["u1"]["Events"] = new JsonObject { ["MailDelivered"] = new JsonArray("update") };
                // 体力(20) raises stamina from 60 to 80 and 卡牌(张飞,1,2) adds a quality-2 card; both
                // are checked after the claim.
                state["Roles"]["u1"]["Notices"] = JsonNode.Parse("[{\"$type\": \"notice\", \"_id\": \"m2\", \"Title\": \"更新补偿\", \"Name\": \"系统\", \"GitSt\": \"体力(20);卡牌(张飞,1,2)\", \"Type\": 1}]");
            });
            session.Play(Then(Login,
                "show MailDetail", "show NewNotice/Content", "show NewNotice/Btns/ItemsBtn",
                "click MailDetail/Btns/GetReward", "show MainUI/Data",
                "click NewNotice/Btns/RightBtn", "click NewNotice/Btns/Btn_Close",
                "click Map/Mail", "show Mail/Main",
                "click Mail/Main/ClipView/Panel/ItemRoot/Item(Clone)", "show MailDetail",
                "click MailDetail/Btns/GetReward", "show Mail/Main"));

            Assert.Contains("欢迎来到三国", session.After("show MailDetail"));
            Assert.Contains("[label: 开服公告]", session.After("show NewNotice/Content"));
            Assert.Contains("新服开启", session.After("show NewNotice/Content"));
            string board = session.After("show NewNotice/Btns/ItemsBtn");
            Assert.Contains("防骗提示", board);
            // Splitting on the marker gives one more piece than there are occurrences: five items
            // give six pieces, so five is expected.
            Assert.Equal(5, board.Split("Item(Clone)").Length - 1);
            // The welcome mail's 50 ingots and 10000 coins.
            Assert.Contains("[label: 150]", session.After("show MainUI/Data"));
            // 5000 starting coins plus 10000 make 15000; the ingots likewise go from 100 to 150.
            Assert.Contains("[label: 15000]", session.After("show MainUI/Data"));

            // The mail list holds the one not claimed yet; the claimed one has left it.
            string list = session.After("show Mail/Main");
            Assert.Contains("更新补偿", list);
            Assert.Contains("未读", list);
            Assert.DoesNotContain("欢迎来到三国", list);
            // The second MailDetail shown is the one opened from the list.
            Assert.Contains("更新补偿", session.After("show MailDetail", 2));
            // After the second claim the list holds no rows at all.
            Assert.DoesNotContain("Item(Clone)", session.After("show Mail/Main", 2));

            JsonElement role = Role(session);
            // Every notice ends up read, including the one claimed from the list.
            Assert.All(role.GetProperty("Notices").EnumerateArray(), n => Assert.True(n.GetProperty("IsRead").GetBoolean()));
            Assert.Equal(80, role.GetProperty("RoleInfo").GetProperty("Fatigue").GetInt32());
            Assert.Contains(role.GetProperty("Bag").EnumerateArray(), c => c.GetProperty("Name").GetString() == "张飞" && c.GetProperty("Quality").GetInt32() == 2);

            // The next start delivers nothing twice and pops up no claimed mail.
            session.Play(Then(Login, "show MailDetail", "show MainUI/Data"));
            // On the second login no mail detail pops up, so showing it reports no active object.
            Assert.Contains("no active object", session.After("show MailDetail"));
            // Still two notices: the welcome mail was not delivered again.
            Assert.Equal(2, Role(session).GetProperty("Notices").GetArrayLength());
            // Coins stay at 15000, so the claimed mail paid nothing twice.
            Assert.Contains("[label: 15000]", session.After("show MainUI/Data"));
        }
        [Fact]
        public void SignInOnceADay_ANewMonthStartsTheCalendarAgain()
        {
            // Last signed yesterday, five days into last month's calendar.
            DateTime now = DateTime.Now;
            DateTime lastMonth = now.AddMonths(-1);
            PlayerSession session = Session(state =>
            {
                JsonNode role = state["Roles"]["u1"];
                // SignMonth packs the month as year*100+month. Last month's value differs from
                // this month's, which makes the server restart the calendar. SignTicks one day
                // back lets today's sign-in through.
                role["Events"] = new JsonObject { ["SignMonth"] = lastMonth.Year * 100 + lastMonth.Month, ["SignDays"] = 5, ["SignTicks"] = DateTime.UtcNow.AddDays(-1).Ticks };
            });
            session.Play(Then(Enter,
                "click SignIn", "click LoginAward/ClipView/Panel/ItemRoot/Item(Clone)", "show SignInTips",
                "click Btn_SignIn", "show MainUI/Data", "show LoginAward/ClipView",
                "click LoginAward/ClipView/Panel/ItemRoot/Item(Clone)", "show SignInTips"));

            string tips = session.After("show SignInTips");
            // Before signing, the tip offers the sign-in button and a 5000-coin reward.
            Assert.Contains("Btn_SignIn", tips);
            Assert.Contains("[label: 5000金币]", tips);
            // 5000 starting coins plus the day's 5000.
            Assert.Contains("[label: 10000]", session.After("show MainUI/Data"));
            Assert.Contains("Get", session.After("show LoginAward/ClipView"));
            // Signed today: the day is ticked and offers no second sign-in.
            tips = session.After("show SignInTips", 2);
            Assert.DoesNotContain("Btn_SignIn", tips);
            Assert.Contains("已经获得奖励", tips);

            JsonElement role = Role(session);
            JsonElement events = role.GetProperty("Events");
            // The count restarted at 1 instead of going from 5 to 6.
            Assert.Equal(1, events.GetProperty("SignDays").GetInt32());
            Assert.Equal(now.Year * 100 + now.Month, events.GetProperty("SignMonth").GetInt32());
            // SignTicks holds UTC ticks. Converting them to local time before taking the date
            // compares them with the local today held in now.
            Assert.Equal(now.Date, new DateTime(events.GetProperty("SignTicks").GetInt64(), DateTimeKind.Utc).ToLocalTime().Date);
            // The VIP0 sign-in experience (10) reaches VIP1.
            Assert.Equal(10, Info(session, "TotalVIPExp"));
            Assert.Equal(1, Info(session, "VIP"));
        }

        [Fact]
        public void TheWheelCostsLuckAndGivesItsPrize_TheWinnersAreListed()
        {
            // u2's win from an hour ago supplies the other player's entry in the winners list.
            PlayerSession session = Session(state =>
                state["Roles"]["u2"]["Events"] = new JsonObject
                {
                    ["WheelWins"] = new JsonArray(new JsonObject { ["Prize"] = "元宝500", ["Ticks"] = DateTime.UtcNow.AddHours(-1).Ticks })
                });
            session.Play(Then(Enter,
                "click BigWheel", "show BigWheel/Sprite_Bg/LuckyNum", "show BigWheel/Sprite_Bg/panel",
                "click Button_One", "wait 8", "show BigWheel/Sprite_Bg/LuckyNum", "show BigWheel/Sprite_Bg/panel",
                "click Button_One", "show TipsMsg", "click Button_Five", "show TipsMsg"));

            Assert.Contains("幸运值:30", session.After("show BigWheel/Sprite_Bg/LuckyNum"));
            Assert.Contains("曹操[fff3b5]抽奖得到[-][64ff00]元宝500", session.After("show BigWheel/Sprite_Bg/panel"));
            // One spin at 20 luck takes the 30 down to 10.
            Assert.Contains("幸运值:10", session.After("show BigWheel/Sprite_Bg/LuckyNum", 2));

            JsonElement role = Role(session);
            // ConsumeDiamond fell from 30 to 10 along with the shown luck.
            Assert.Equal(10, Info(session, "ConsumeDiamond"));
            // WheelWins[0] is u1's own new prize, whatever the random spin drew; the checks below
            // adapt to it.
            string prize = role.GetProperty("Events").GetProperty("WheelWins")[0].GetProperty("Prize").GetString();
            Assert.Contains("吕布[-][fff3b5]抽奖得到[-][64ff00]" + prize, session.After("show BigWheel/Sprite_Bg/panel", 2));
            // The prize is added: 元宝20 to the ingots, 金币5000 to the coins, 体力30 to the stamina...
            int amount = int.Parse(new string(prize.Where(char.IsDigit).ToArray()));
            string field = prize.StartsWith("元宝") ? "Diamond" : prize.StartsWith("金币") ? "Coin" : "Fatigue";
            // The starting values in the saved state: 100 ingots, 5000 coins, 60 stamina.
            int before = field == "Diamond" ? 100 : field == "Coin" ? 5000 : 60;
            Assert.Equal(before + amount, Info(session, field));
            // 10 luck left buys neither another spin (20) nor five (100).
            Assert.Contains("幸运值不足", session.After("show TipsMsg"));
            Assert.Contains("幸运值不足", session.After("show TipsMsg", 2));
            // Only one win is recorded, so the two refused spins stored nothing.
            Assert.Single(role.GetProperty("Events").GetProperty("WheelWins").EnumerateArray());
        }

        [Fact]
        public void FinishedQuestsAreClaimedOnce_EachQuestLinksToItsScreen_ProgressShowsInTheSameSession()
        {
            PlayerSession session = Session();
            session.Play(Then(Enter,
                "click Menu/Item1", "show Task/Tab/0",
                "click Btn_Get", "show MainUI/Data", "show Task/Tab/0",
                "click Task/Tab/0/Panel/ItemRoot/Item(Clone)/Goto", "show Battle",
                "click Battle/Btn_Close", "click Menu/Item1",
                "click TabBtns/1", "show Task/Tab/1", "click Task/Tab/1/Panel/ItemRoot/Item(Clone)/Goto", "show MsgBox",
                "click MsgBox/Btn_Confirm", "click Task/Btn_Close", "click Menu/Item1", "click TabBtns/1", "show Task/Tab/1",
                "click Task/Btn_Close", "click BigWheel", "show BigWheel/Sprite_Bg/LuckyNum"));

            string quests = session.After("show Task/Tab/0");
            Assert.Contains("初出茅庐:主角等级达到3级", quests);
            Assert.Contains("[label: 10/30]", quests);
            Assert.Contains("[label: 1/3]", quests);
            // Two finished quests each show a Get button before any claim.
            Assert.Equal(2, quests.Split("Btn_Get").Length - 1);
            // 初出茅庐 gives 2000 coins and 10 ingots, and no longer offers its reward.
            Assert.Contains("[label: 7000]", session.After("show MainUI/Data"));
            Assert.Contains("[label: 110]", session.After("show MainUI/Data"));
            // After the claim only one button remains.
            Assert.Equal(1, session.After("show Task/Tab/0", 2).Split("Btn_Get").Length - 1);
            // The claimed quest's id is stored as a string.
            Assert.Equal(new[] { "1" }, Role(session).GetProperty("Events").GetProperty("TasksRewarded").EnumerateArray().Select(e => e.GetString()));
            // A level quest leads to the campaign, the daily stamina quest to buying stamina.
            Assert.DoesNotContain("no active object", session.After("show Battle"));
            Assert.Contains("每日体力:购买体力1次", session.After("show Task/Tab/1"));
            // The stamina has not been bought yet today, so the quest stands at 0 of 1.
            Assert.Contains("[label: 0/1]", session.After("show Task/Tab/1"));
            Assert.Contains("体力吗", session.After("show MsgBox"));
            // Bought in the same session, the stamina shows on the quest screen opened again, finished;
            // the 50 ingots spent add to the wheel's luck (30).
            string daily = session.After("show Task/Tab/1", 2);
            Assert.Contains("[label: 1/1]", daily);
            Assert.Contains("Btn_Get", daily);
            // 30 luck plus the 50 ingots spent makes 80.
            Assert.Contains("幸运值:80", session.After("show BigWheel/Sprite_Bg/LuckyNum"));
            Assert.Equal(80, Info(session, "ConsumeDiamond"));
            // 110 ingots after the quest reward, less 50 for stamina, leaves 60.
            Assert.Equal(60, Info(session, "Diamond"));
        }

        [Fact]
        public void EventRewardsAreClaimedOnce_GiftCodesAreCheckedAndUsedOnce()
        {
            PlayerSession session = Session();
            session.Play(Then(Enter,
                "click Menu/Item2", "click Button_firstPunch", "show vip", "click Menu/Item2", "click Btn_level", "show NewActivity/levelbg",
                "click Item(Clone)/Button", "click Item(Clone)/Button", "click Item(Clone)/Button", "show TipsMsg", "show NewActivity/levelbg",
                "click Btn_jihuoma", "type Activation/Input LIBAO2026", "click Button_Receive", "show TipsMsg",
                "click Button_Receive", "show MsgBox", "click MsgBox/Btn_Confirm",
                "type Activation/Input NOPE", "click Button_Receive", "show MsgBox", "click MsgBox/Btn_Confirm",
                "click Btn_qiri", "show NewActivity/qiri", "click qiri/ClipView/Panel/ItemRoot/Item(Clone)/Button",
                "click Item(Clone)/Button", "show NewActivity/qiri/ClipView",
                "show MainUI/Data"));

            // Nothing charged: the first top-up gift sends the player to recharge.
            Assert.DoesNotContain("no active object", session.After("show vip"));
            Assert.Contains("[label: 等级20]", session.After("show NewActivity/levelbg"));
            // Level 10 claims the level 5 and 10 gifts; the level 20 one is refused.
            Assert.Contains("等级不够", session.After("show TipsMsg"));
            // After two claims, only the level-20 gift keeps its button.
            Assert.Equal(1, session.After("show NewActivity/levelbg", 2).Split("Button").Length - 1);
            Assert.Contains("金币x5000,元宝x50", session.After("show TipsMsg", 2));
            // Entering the same code a second time is refused as used.
            Assert.Contains("兑换码已使用", session.After("show MsgBox"));
            Assert.Contains("兑换码无效", session.After("show MsgBox", 2));
            // Day 1 of the 7-day tasks: signing in and level 5, both done.
            Assert.Contains("活动时间：角色建立后第1天", session.After("show NewActivity/qiri"));
            Assert.DoesNotContain("Button", session.After("show NewActivity/qiri/ClipView"));

            JsonElement events = Role(session).GetProperty("Events");
            // Claims are keyed by activity id. The names are sorted so the check does not depend
            // on object order.
            Assert.Equal(new[] { "5", "6" }, events.GetProperty("ActivityClaims").EnumerateObject().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(new[] { "LIBAO2026" }, events.GetProperty("GiftCodes").EnumerateArray().Select(e => e.GetString()));
            // Both day-1 tasks are recorded, one entry for each claimed task.
            Assert.Equal(new[] { "1:0", "1:1" }, events.GetProperty("SevenRewarded").EnumerateArray().Select(e => e.GetString()));
            // Gifts 5000+10000 coins, 20+50 ingots; the code 5000 and 50; the 7-day 20 ingots and 10000 coins.
            Assert.Equal(5000 + 15000 + 5000 + 10000, Info(session, "Coin"));
            Assert.Equal(100 + 70 + 50 + 20, Info(session, "Diamond"));
        }

        [Fact]
        public void TopUpGiftsFollowTheRecordedCharges()
        {
            // A paid charge of 100 (TotalCharge counts tenths: 10 yuan), as the recharge records it.
            PlayerSession session = Session(state =>
            {
                // TotalCharge 100 reaches the 10 yuan cumulative gift but not the 100 yuan one.
                state["Roles"]["u1"]["RoleInfo"]["TotalCharge"] = 100;
                // IsCharge marks a recorded charge, which the first top-up gift requires.
                state["Roles"]["u1"]["Shop"] = new JsonObject { ["Charges"] = new JsonObject { ["IsCharge"] = true } };
            });
            session.Play(Then(Enter,
                "click Menu/Item2", "click Button_firstPunch", "show TipsMsg", "show NewActivity/firstPunch",
                "click Btn_leiji", "click Item(Clone)/Button", "click Item(Clone)/Button", "show TipsMsg", "show MainUI/Data"));

            Assert.Contains("首充礼包领取成功", session.After("show TipsMsg"));
            // Once claimed, the first top-up button is gone from the screen.
            Assert.DoesNotContain("Button_firstPunch", session.After("show NewActivity/firstPunch"));
            // The 10 yuan gift is claimed; the 100 yuan one is out of reach.
            Assert.Contains("未达到要求", session.After("show TipsMsg", 2));
            // 100 + 50 ingots, 20000 coins.
            Assert.Contains("[label: 250]", session.After("show MainUI/Data"));
            // 5000 starting coins plus 20000.
            Assert.Contains("[label: 25000]", session.After("show MainUI/Data"));
            JsonElement role = Role(session);
            // The two claims, the first top-up and the 10 yuan gift, are recorded by activity id.
            Assert.Equal(new[] { "1", "8" }, role.GetProperty("Events").GetProperty("ActivityClaims").EnumerateObject().Select(p => p.Name).OrderBy(n => n));
            // The first top-up is also flagged on the shop's charge record.
            Assert.True(role.GetProperty("Shop").GetProperty("Charges").GetProperty("IsGainFirstChargeReward").GetBoolean());
        }

        [Fact]
        public void LeaderboardsRankByPowerLevelAndArena_WithThePlayersOwnRow()
        {
            // 吕布 holds the arena's first place, 曹操 the second.
            PlayerSession session = Session(state =>
            {
                // jjcRank sets the arena places directly in the saved state.
                state["Roles"]["u1"]["jjcRank"] = 1;
                state["Roles"]["u2"]["jjcRank"] = 2;
            });
            session.Play(Then(Enter,
                "click Rank", "show Rank/Tab/Fight", "click TabBtn/Level", "show Rank/Tab/Level",
                "click TabBtn/Arena", "show Rank/Tab/Arena"));

            string fight = session.After("show Rank/Tab/Fight");
            // 曹操 (赵云 level 20, quality 3: power 2150) above 吕布 (关羽 level 5, quality 2: 600).
            Assert.True(fight.IndexOf("曹操") < fight.LastIndexOf("吕布"));
            Assert.Contains("[label: 2150]", fight);
            Assert.Contains("[label: 600]", fight);
            // The text from MyRank up to ClipView is the player's own row, and it shows rank 2.
            string own = fight.Substring(fight.IndexOf("MyRank"), fight.IndexOf("ClipView") - fight.IndexOf("MyRank"));
            Assert.Contains("[label: 2]", own);
            string level = session.After("show Rank/Tab/Level");
            // The higher level, 15, is listed before the player's 10.
            Assert.True(level.IndexOf("[label: 15]") < level.LastIndexOf("[label: 10]"));
            Assert.Contains("[sprite: rank1]", level);
            string arena = session.After("show Rank/Tab/Arena");
            // Arena rank 1 is listed before rank 2, so the player's list entry comes first.
            Assert.True(arena.LastIndexOf("吕布") < arena.LastIndexOf("曹操"));
        }
    }
}
