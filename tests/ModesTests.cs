using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    // The other fight modes, played from tests/Data/modes-state.json: 小明 (account "modes", level 30,
    // 50000 coins, 1000 ingots, 60 stamina, one level-1 gold plot long unharvested) and 小红 (account "rival",
    // arena rank 1, one level-1 gold plot long unharvested, the second neutral mine, a strong second card, two strong enemies
    // found (小明 has attacked the first twice), may hunt strong enemies); 小红 beat 小明 in the arena once.
    public class ModesTests
    {
        static string[] As(string account, params string[] commands)
        {
            return new[] { "click GameEnter", "type AccountLogin/Account/Input " + account, "click AccountLogin/Btn/Login", "wait 3", "click Btn_Confirm" }
                .Concat(commands).ToArray();
        }

        static JsonElement Role(PlayerSession session, string user)
        {
            return session.ServerState().GetProperty("Roles").GetProperty(user);
        }

        static JsonElement Info(PlayerSession session, string user)
        {
            return Role(session, user).GetProperty("RoleInfo");
        }

        [Fact]
        public void ArenaShowsRivalsAndSellsTries()
        {
            const string Mine = "Challenge/Center/MainView/MyRoleInfo";
            PlayerSession session = PlayerSession.From("modes-state.json");
            session.Play(As("modes",
                "click Map/Arena/Icon",
                "show Challenge/Center/MainView/Challenge/Role",
                "show " + Mine + "/Ranking/Label_Ranking",
                "click Challenge/Center/MainView/Challenge/Role/Button_Challenge",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin",
                "click NewBattleWin/ExitButton4",
                "wait 3",
                "click Map/Arena/Icon",
                "show " + Mine + "/Ranking/Label_Ranking",
                "click " + Mine + "/Btns/Button_buychance", "show MsgBox/Text", "click MsgBox/Btn_Confirm",
                "click " + Mine + "/Btns/Button_buychance", "click MsgBox/Btn_Confirm",
                "show " + Mine + "/Chance",
                "click " + Mine + "/Btns/Button_buychance", "click MsgBox/Btn_Confirm",
                "show MsgBox/Text",
                "click " + Mine + "/Btns/Button_Record",
                "wait 1",
                "show Challenge/Center/Record"));
            string rival = session.After("show Challenge/Center/MainView/Challenge/Role");
            Assert.Contains("Label_Name [label: 小红]", rival);
            Assert.Contains("排名: 1", rival);
            // A new player enters below the last one; beating the one above swaps their ranks.
            Assert.Contains("[label: 2]", session.After("show " + Mine + "/Ranking"));
            string result = session.After("show NewBattleWin");
            Assert.Contains("CrankLabel [label: 2]", result);
            Assert.Contains("TrankLabel [label: 1]", result);
            Assert.Contains("[label: 1]", session.After("show " + Mine + "/Ranking", 2));
            // Five tries a day, one fought, two bought.
            Assert.Contains("6[-] / 5", session.After("show " + Mine + "/Chance"));
            Assert.Contains("元宝购买 [00ff00]1[-]个挑战次数？", session.After("show MsgBox/Text"));
            // Two tries a day can be bought at VIP 0; the third purchase is refused.
            Assert.Contains("购买次数不足", session.After("show MsgBox/Text", 2));
            // The record lists the fight in which 小红 beat 小明.
            string record = session.After("show Challenge/Center/Record");
            Assert.Contains("Label_Tip0 [label: 小红 在 ", record);
            Assert.Contains("挑战你, 你失败了", record);
            Assert.Contains("挑战了 小红,你胜利了", record);
            JsonElement info = Info(session, "u1");
            Assert.Equal(960, info.GetProperty("Diamond").GetInt32());
            Assert.Equal(51000, info.GetProperty("Coin").GetInt32());
            Assert.Equal(-1, info.GetProperty("BuyTimesRecordsDic").GetProperty("JJCNum").GetProperty("CurrentTime").GetInt32());
            Assert.Equal(1, Role(session, "u1").GetProperty("jjcRank").GetInt32());
            Assert.Equal(2, Role(session, "u2").GetProperty("jjcRank").GetInt32());
            // The beaten player's record lists the fight too.
            JsonElement log = Role(session, "u2").GetProperty("Modes").GetProperty("ArenaLog")[0];
            Assert.Equal("r1", log.GetProperty("FromPlayerId").GetString());
            Assert.Equal(1, log.GetProperty("winNum").GetInt32());

            // 小红 challenges him back with her weak card and loses; his record shows that fight as his win.
            session.Play(As("rival",
                "click Map/Arena/Icon",
                "click Challenge/Center/MainView/Challenge/Role/Button_Challenge",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)#2",
                "click Embattle/Trigger_Commit",
                "wait 90",
                "click NewBattleWin/ExitButton4"));
            session.Play(As("modes",
                "click Map/Arena/Icon",
                "click " + Mine + "/Btns/Button_Record",
                "wait 1",
                "show Challenge/Center/Record"));
            Assert.Matches(@"Label_Tip0 \[label: 小红 在 [^\]]*挑战你, 你胜利了\]\s+WinIcon \[sprite: win\]", session.After("show Challenge/Center/Record"));
        }

        [Fact]
        public void ArenaDefenceLineUpIsSavedAndComesBackAtLogin()
        {
            const string Defend = "Challenge/Center/MainView/Defend";
            PlayerSession session = PlayerSession.From("modes-state.json");
            session.Play(As("rival",
                "click Map/Arena/Icon",
                "click " + Defend + "/Button_SetCards",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit"));
            JsonElement zhen = Role(session, "u2").GetProperty("Fight").GetProperty("DefaultZhen");
            Assert.Equal("d2", zhen.EnumerateObject().Single().Value.GetString());
            // The next start shows the saved line-up (sent with the role).
            session.Play(As("rival", "click Map/Arena/Icon", "show " + Defend));
            string shown = session.After("show " + Defend);
            Assert.Contains("Name [label: 关羽]", shown);
            Assert.Contains("Level [label: 50]", shown);
        }

        [Fact]
        public void TrialRealmFightsItsStagesAndResetsOnceADay()
        {
            PlayerSession session = PlayerSession.From("modes-state.json");
            session.Play(As("modes",
                "click Map/Trial",
                "click Btn_Confirm",
                "click Experience/ClipView/Panel/Chapter1/Sections/item1",
                "click Experience/ClipView/Panel/Chapter1/Sections/item0",
                "show Experience/Detail/Info",
                "click Experience/Detail/GoBtn",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "show Experience/Reward"));
            // Only the next stage can be entered; the one after it is still closed.
            Assert.Contains("its collider is off", session.After("click Experience/ClipView/Panel/Chapter1/Sections/item1"));
            Assert.Contains("NameLab [label: 黄巾兵]", session.After("show Experience/Detail/Info"));
            // The first stage is won: passed, its trial coins and coins paid, the team's state kept.
            Assert.Contains("WinGameObject", session.After("show NewBattleWin"));
            // The win's reward names what the game's parser knows (历练币).
            Assert.DoesNotContain("未处理类型", session.Log);
            // Back on the trial screen the won stage's chest opens and shows its prize.
            Assert.Contains("CoinLabel [label: 500]", session.After("show Experience/Reward"));
            JsonElement won = Info(session, "u1");
            Assert.Equal(1, won.GetProperty("MaxLiLian").GetInt32());
            Assert.Equal(20, won.GetProperty("Lilian").GetInt32());
            Assert.Equal(50500, won.GetProperty("Coin").GetInt32());
            JsonElement modes = Role(session, "u1").GetProperty("Modes");
            Assert.Equal(0, modes.GetProperty("LiLianPending").GetInt32());
            Assert.Equal("c1", modes.GetProperty("LiLianCards").GetProperty("0")[0].GetProperty("_id").GetString());

            session.Play(As("modes",
                "click Map/Trial",
                "click Btn_Confirm",
                "click Experience/Reword/Button_Restart", "click MsgBox/Btn_Confirm",
                "show Experience/Reword/ExperienceNum",
                "click Experience/Reword/Button_Restart",
                "show TipsMsg"));
            Assert.Contains("value [label: 0]", session.After("show Experience/Reword/ExperienceNum"));
            Assert.Contains("历练秘境重置次数不足", session.After("show TipsMsg"));
            Assert.Equal(1, Info(session, "u1").GetProperty("BuyTimesRecordsDic").GetProperty("LiLian").GetProperty("CurrentTime").GetInt32());
            // The reset opens the chain from its first stage with a fresh team.
            Assert.Equal(0, Info(session, "u1").GetProperty("MaxLiLian").GetInt32());
            Assert.Empty(Role(session, "u1").GetProperty("Modes").GetProperty("LiLianCards").EnumerateObject());
        }

        [Fact]
        public void TerritoryHarvestUpgradePlunderMinesAndRevenge()
        {
            const string My = "NationalWar/MyTerritory", Pick = "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)";
            PlayerSession session = PlayerSession.From("modes-state.json");
            session.Play(As("modes",
                "click Map/Fief",
                "click Btn_Confirm",
                "click " + My + "/Sections/item0",
                "show TipsMsg",
                "click " + My + "/Sections/item3",
                "click NationalWar/Management/Button_Upgrade",
                "show " + My + "/Sections/item3",
                "click " + My + "/Button_Plunder",
                "show NationalWar/Plunder/Label_Name",
                "show NationalWar/Plunder/Defend",
                "click NationalWar/Plunder/Button_Revenge", Pick, "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin/CoinNum",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click Map/Fief",
                "click " + My + "/Sections/itemMy",
                "click NationalWar/NeutralTerritory/Sections/item0",
                "click NationalWar/NeutralMine/Button_Begin",
                "show NationalWar/NeutralTerritory/Sections/item0",
                "click NationalWar/NeutralTerritory/Sections/item1",
                "click NationalWar/NeutralMine/Button_Begin",
                "show TipsMsg"));
            // A level-1 gold plot left for days gives its limit.
            Assert.Contains("收获了2000金币", session.After("show TipsMsg"));
            Assert.Contains("Lv.1金矿", session.After("show " + My + "/Sections/item3"));
            Assert.Contains("小红的封地", session.After("show NationalWar/Plunder/Label_Name"));
            // She set no defence, so her head card defends; a raid takes a fifth of her unharvested 2000.
            Assert.Contains("Name [label: 吕布]", session.After("show NationalWar/Plunder/Defend"));
            Assert.Contains("CoinNum [label: 400]", session.After("show NewBattleWin/CoinNum"));
            Assert.Contains("Lv.30 小明", session.After("show NationalWar/NeutralTerritory/Sections/item0"));
            Assert.Contains("只能占领一个中立封地", session.After("show TipsMsg", 2));
            JsonElement info = Info(session, "u1");
            // 50000 + 2000 harvested - 1000 for the search + 400 plundered; the upgrade was paid in ingots.
            Assert.Equal(51400, info.GetProperty("Coin").GetInt32());
            Assert.Equal(990, info.GetProperty("Diamond").GetInt32());
            Assert.True(Role(session, "u1").GetProperty("Modes").GetProperty("Mines").TryGetProperty("1", out _));
            // The plundered player is protected for an hour.
            Assert.True(DateTime.Parse(Role(session, "u2").GetProperty("Modes").GetProperty("LastPlunder").GetString()) > DateTime.Now.AddMinutes(-5));

            // She sees the raid in the revenge list.
            session.Play(As("rival",
                "click Map/Fief",
                "click Btn_Confirm",
                "click " + My + "/Sections/item0",
                "show TipsMsg",
                "click " + My + "/Button_Revencge",
                "show NationalWar/Revenge",
                "click NationalWar/Revenge/ClipView/Panel/ItemRoot/Item(Clone)/ChangelBtn", Pick, "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin"));
            // The loot was taken from her plot: it gives 1600 of its 2000 (and what the minutes since made).
            Assert.Matches("收获了16[0-9][0-9]金币", session.After("show TipsMsg"));
            string revenge = session.After("show NationalWar/Revenge");
            Assert.Contains("Label_Name [label: 小明]", revenge);
            Assert.Contains("损失400金币", revenge);
            Assert.Contains("Name [label: 关羽]", revenge);
            // Her revenge on 小明, who set no defence either, is fought against his head card and spends her entry.
            Assert.Contains("CoinNum", session.After("show NewBattleWin"));
            Assert.Empty(Role(session, "u2").GetProperty("Modes").GetProperty("FiefLog").EnumerateArray());
        }

        [Fact]
        public void TerritoryFightsAgainstDefenders()
        {
            const string My = "NationalWar/MyTerritory", Pick = "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)";
            PlayerSession session = PlayerSession.From("modes-state.json");
            // 小红's plot and mine are defended by her 吕布 (the other territory test raids her undefended).
            string state = Path.Combine(session.Data, "server", "state.json");
            JsonNode saved = JsonNode.Parse(File.ReadAllText(state));
            saved["Roles"]["u2"]["Modes"]["FiefZhen"] = new JsonObject { ["2"] = "d1" };
            File.WriteAllText(state, saved.ToJsonString());
            session.Play(As("modes",
                "click Map/Fief",
                "click Btn_Confirm",
                "click NationalWar/Defend/Button_SetCards", Pick, "click Embattle/Trigger_Commit",
                "show NationalWar/Defend",
                "click " + My + "/Button_Plunder",
                "show NationalWar/Plunder/Defend",
                "click NationalWar/Plunder/Button_Revenge", Pick, "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin/CoinNum",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click Map/Fief",
                "click " + My + "/Sections/itemMy",
                "click NationalWar/NeutralTerritory/Sections/item1",
                "show NationalWar/NeutralMine/Label_Name",
                "click NationalWar/NeutralMine/Button_Begin", Pick, "click Embattle/Trigger_Commit",
                "wait 90",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click Map/Fief",
                "show NationalWar/NeutralTerritory/Sections/item1"));
            // 小明 sets his plot's defence, beats 小红's defender for a fifth of her 2000, then takes her mine by fight.
            Assert.Contains("Name [label: 关羽]", session.After("show NationalWar/Defend"));
            Assert.Contains("Name [label: 吕布]", session.After("show NationalWar/Plunder/Defend"));
            Assert.Contains("CoinNum [label: 400]", session.After("show NewBattleWin/CoinNum"));
            Assert.Contains("占领者:小红", session.After("show NationalWar/NeutralMine/Label_Name"));
            Assert.Contains("Lv.30 小明", session.After("show NationalWar/NeutralTerritory/Sections/item1"));
            Assert.Equal(49400, Info(session, "u1").GetProperty("Coin").GetInt32());
            JsonElement mine = Role(session, "u1").GetProperty("Modes"), hers = Role(session, "u2").GetProperty("Modes");
            Assert.Contains(mine.GetProperty("FiefZhen").EnumerateObject(), seat => seat.Value.GetString() == "c1");
            Assert.True(mine.GetProperty("Mines").TryGetProperty("2", out _));
            Assert.Empty(hers.GetProperty("Mines").EnumerateObject());
            JsonElement log = hers.GetProperty("FiefLog")[0];
            Assert.Equal(400, log.GetProperty("RobbedCoin").GetInt32());
            Assert.Equal("关羽", log.GetProperty("Bag")[0].GetProperty("Name").GetString());

            // 小红 takes revenge from her list: 小明's defender is beaten, his 2000 give her 400, and her entry is spent.
            session.Play(As("rival",
                "click Map/Fief",
                "click Btn_Confirm",
                "click " + My + "/Button_Revencge",
                "show NationalWar/Revenge",
                "click NationalWar/Revenge/ClipView/Panel/ItemRoot/Item(Clone)/ChangelBtn", Pick, "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin/CoinNum",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click Map/Fief",
                "click " + My + "/Button_Revencge",
                "show TipsMsg"));
            string revenge = session.After("show NationalWar/Revenge");
            Assert.Contains("Label_Name [label: 小明]", revenge);
            Assert.Contains("Name [label: 关羽]", revenge);
            Assert.Contains("CoinNum [label: 400]", session.After("show NewBattleWin/CoinNum"));
            Assert.Contains("您的复仇列表为空", session.After("show TipsMsg"));
            Assert.Equal(1400, Info(session, "u2").GetProperty("Coin").GetInt32());
            hers = Role(session, "u2").GetProperty("Modes");
            Assert.Empty(hers.GetProperty("FiefLog").EnumerateArray());
            // Attacking ended her own hour of protection; 小明, plundered now, is protected and sees her in his list.
            Assert.True(DateTime.Parse(hers.GetProperty("LastPlunder").GetString()) < DateTime.Now.AddHours(-1));
            mine = Role(session, "u1").GetProperty("Modes");
            Assert.True(DateTime.Parse(mine.GetProperty("LastPlunder").GetString()) > DateTime.Now.AddMinutes(-5));
            Assert.Equal("小红", mine.GetProperty("FiefLog")[0].GetProperty("Name").GetString());
        }

        [Fact]
        public void DungeonsFightTheTowerAndOpenTheTimedStages()
        {
            const string Timed = "Dup/Tab/TimeLimitDup";
            PlayerSession session = PlayerSession.From("modes-state.json");
            // 小明 and 小红 are friends: her 吕布 helps his climb.
            File.WriteAllText(Path.Combine(session.Data, "server", "social.json"),
                "{\"Friends\": {\"r1\": {\"Friends\": [\"r2\"]}, \"r2\": {\"Friends\": [\"r1\"]}}}");
            session.Play(As("modes",
                "click Map/Tower/Icon",
                "click Btn_Confirm",
                "show Dup/Tab/PataDup",
                "click Dup/Tab/PataDup/Btn_Challenge",
                "show MapMessage/Title",
                "click MapMessage/EnterBtn",
                "show AidSelect/ClipView",
                "click AidSelect/ClipView/Panel/ItemRoot/Item(Clone)",
                "click AidSelect/Btn_Confirm",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin"));
            string tower = session.After("show Dup/Tab/PataDup");
            Assert.Contains("FloorLab [label: 第1层]", tower);
            Assert.Contains("LeftLab [label: 2]", tower);
            Assert.Contains("爬塔", session.After("show MapMessage/Title"));
            // The climb goes on floor after floor in one fight; each won floor took its stamina, paid
            // its coins (1000, then 200 more a floor) and raised the highest floor.
            Assert.Contains("WinGameObject", session.After("show NewBattleWin"));
            JsonElement info = Info(session, "u1");
            int floors = info.GetProperty("MaxFloorNum").GetInt32();
            Assert.InRange(floors, 1, 5);
            Assert.Equal(60 - 6 * floors, info.GetProperty("Fatigue").GetInt32());
            Assert.Equal(50000 + Enumerable.Range(1, floors).Sum(f => 800 + 200 * f), info.GetProperty("Coin").GetInt32());
            Assert.Equal(0, Role(session, "u1").GetProperty("Modes").GetProperty("DungeonPending").GetInt32());
            // The run used one try, of the floor it started from.
            Assert.Equal("{\"10001\":1}", Role(session, "u1").GetProperty("Modes").GetProperty("DungeonUsed").GetRawText().Replace(" ", "").Replace("\n", "").Replace("\r", ""));
            // The friend's helper is tagged 好友 and earns 10 friendship points.
            Assert.Contains("Label_Guild [label: 好友]", session.After("show AidSelect/ClipView"));
            Assert.Equal(10, info.GetProperty("Point").GetInt32());
            session.Play(As("modes",
                "click Map/TimedStage",
                "click Btn_Confirm",
                "click " + Timed + "/Panel/item1/Button",
                "show " + Timed + "/LimitDupLvChoice/LeftNum",
                "click " + Timed + "/LimitDupLvChoice/Panel/item1/Button",
                "show MapMessage",
                "click MapMessage/EnterBtn",
                "click AidSelect/Btn_Cancel",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click " + Timed + "/Panel/item1/Button",
                "show " + Timed + "/LimitDupLvChoice/LeftNum"));
            Assert.Contains("2次", session.After("show " + Timed + "/LimitDupLvChoice/LeftNum"));
            string stage = session.After("show MapMessage");
            Assert.Contains("金币副本·初级", stage);
            Assert.Contains("Coin [label: 5000]", stage);
            Assert.DoesNotContain("关卡不存在", session.Output);
            // The timed stage's three waves beaten in time: the win is paid and the day's try used.
            Assert.Contains("WinGameObject", session.After("show NewBattleWin"));
            Assert.Contains("1次", session.After("show " + Timed + "/LimitDupLvChoice/LeftNum", 2));
            JsonElement after = Info(session, "u1");
            // The role fetched at login carries today as the day it was fetched (HeartChek refreshes before it).
            Assert.Equal(DateTime.Now.Date, new DateTime(after.GetProperty("LastSiginTimeSpam").GetInt64(), DateTimeKind.Utc).ToLocalTime().Date);
            Assert.Equal(info.GetProperty("Coin").GetInt32() + 5000, after.GetProperty("Coin").GetInt32());
            Assert.Equal(info.GetProperty("Fatigue").GetInt32() - 6, after.GetProperty("Fatigue").GetInt32());
            // The coin stages share the day's tries.
            JsonElement used = Role(session, "u1").GetProperty("Modes").GetProperty("DungeonUsed");
            Assert.Equal(1, used.GetProperty("15001").GetInt32());
            Assert.Equal(1, used.GetProperty("15002").GetInt32());
        }

        [Fact]
        public void StrongEnemiesListedWithTheirTries()
        {
            PlayerSession session = PlayerSession.From("modes-state.json");
            string state = Path.Combine(session.Data, "server", "state.json");
            // The first found enemy appeared just now; the second three hours ago, so it has run away.
            File.WriteAllText(state, File.ReadAllText(state).Replace("\"BirthTime\": 0", "\"BirthTime\": " + DateTime.UtcNow.Ticks)
                .Replace("\"BirthTime\": 1", "\"BirthTime\": " + DateTime.UtcNow.AddHours(-3).Ticks));
            session.Play(As("modes",
                "click MainUI/Btns_Right/Boss",
                "show Boss/BossList",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)/Btns/Fight",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 90",
                "show NewBattleWin",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click MainUI/Btns_Right/Boss",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)/Btns/Fight",
                "show TipsMsg",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)/Btns/Detail",
                "show Boss/BossDetail/BossInfo/Label",
                "type gui boss",
                "gui Send GM"));
            string list = session.After("show Boss/BossList");
            Assert.Contains("Boss [label: Lv.32吕布]", list);
            Assert.DoesNotContain("张角", list);
            Assert.Contains("Finder [label: 小红]", list);
            // 小明's third attack: the enemy, too strong to kill, beats his team; the damage done is
            // paid a coin for ten and taken off the enemy's health, and his tries are used up.
            Assert.Contains("一个强敌最大只能攻击3次", session.After("show TipsMsg"));
            JsonElement boss = Role(session, "u2").GetProperty("Modes").GetProperty("Bosses")[0];
            int health = (int)boss.GetProperty("CurrHealth").GetDouble(), damage = 200000 - health;
            Assert.True(damage > 0);
            Assert.Contains("Count [label: x" + damage / 10 + "]", session.After("show NewBattleWin"));
            Assert.Contains("剩余血量：" + health + "/320000", session.After("show Boss/BossDetail/BossInfo/Label"));
            JsonElement me = boss.GetProperty("Teamer")[0];
            Assert.Equal(3, me.GetProperty("AttackNum").GetInt32());
            Assert.Equal(12000 + damage, me.GetProperty("AttackHp").GetInt32());
            Assert.Equal(50000 + damage / 10, Info(session, "u1").GetProperty("Coin").GetInt32());
            // The debug panel's GM "boss" finds 小明 an enemy of his own, as a campaign win does.
            Assert.Equal("r1", Role(session, "u1").GetProperty("Modes").GetProperty("Bosses")[0].GetProperty("FinderId").GetString());

            // 小红's campaign win finds an enemy, which the list shows; her strong team kills it, the
            // killing blow pays its own reward as its detail shows it, and it leaves the list.
            session = PlayerSession.From("modes-state.json");
            session.Play(As("rival",
                "click Map/Battle",
                "click Chapter0/Sections/item0",
                "click MapMessage/EnterBtn",
                "click AidSelect/Btn_Cancel",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 150",
                "click _GameManager/NewBattleWin/ExitBotton",
                "wait 3",
                "click MainUI/Btns_Right/Boss",
                "show Boss/BossList",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)/Btns/Detail",
                "show Boss/BossDetail/BossInfo",
                "click Boss/BossDetail/BossInfo/Btn_Fight",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 300",
                "show NewBattleWin",
                "click NewBattleWin/ExitBotton",
                "wait 3",
                "click MainUI/Btns_Right/Boss",
                "show TipsMsg"));
            list = session.After("show Boss/BossList");
            Assert.Contains("Boss [label: Lv.32黄巾兵]", list);
            Assert.Contains("Finder [label: 小红]", list);
            string detail = session.After("show Boss/BossDetail/BossInfo");
            Assert.Contains("剩余血量：32000/32000", detail);
            Assert.Contains("Coin [label: 16000]", detail);
            Assert.Contains("Exp [label: 640]", detail);
            Assert.Contains("Count [label: x640]", session.After("show NewBattleWin"));
            Assert.Contains("尚未发现强敌", session.After("show TipsMsg"));
            boss = Role(session, "u2").GetProperty("Modes").GetProperty("Bosses")[0];
            Assert.Equal("r2", boss.GetProperty("FinderId").GetString());
            Assert.Equal(0, boss.GetProperty("CurrHealth").GetDouble());
            Assert.Equal(32000, boss.GetProperty("Teamer")[0].GetProperty("AttackHp").GetInt32());
            // 1000 coins, the stage's 500, a coin for ten damage and the enemy's 16000; the stage's 30 exp and its 640.
            JsonElement info = Info(session, "u2");
            Assert.Equal(1000 + 500 + 3200 + 16000, info.GetProperty("Coin").GetInt32());
            Assert.Equal(30 + 640, info.GetProperty("Exp").GetInt32());
        }

        [Fact]
        public void BossDetailShowsEachEnemysOwnTries()
        {
            PlayerSession session = PlayerSession.From("modes-state.json");
            string state = Path.Combine(session.Data, "server", "state.json");
            // Both found enemies appeared just now; 小明 has used his three tries on the first, none on the second.
            File.WriteAllText(state, File.ReadAllText(state).Replace("\"BirthTime\": 0", "\"BirthTime\": " + DateTime.UtcNow.Ticks)
                .Replace("\"BirthTime\": 1", "\"BirthTime\": " + DateTime.UtcNow.Ticks).Replace("\"AttackNum\": 2", "\"AttackNum\": 3"));
            session.Play(As("modes",
                "click MainUI/Btns_Right/Boss",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)#1/Btns/Detail",
                "show Boss/BossDetail/BossInfo/Label_Physical",
                "click Boss/Btn_Close",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)#2/Btns/Detail",
                "show Boss/BossDetail/BossInfo/Label_Physical",
                "click Boss/BossDetail/BossInfo/Btn_Fight",
                "show Embattle/Trigger_Commit"));
            Assert.Contains("可攻击的次数:0/3", session.After("show Boss/BossDetail/BossInfo/Label_Physical"));
            // The second enemy's detail counts its own tries, and its fight opens the line-up.
            Assert.Contains("可攻击的次数:3/3", session.After("show Boss/BossDetail/BossInfo/Label_Physical", 2));
            Assert.DoesNotContain("一个强敌最大只能攻击3次", session.Output);
            Assert.Contains("\nTrigger_Commit", session.After("show Embattle/Trigger_Commit"));
        }
    }
}
