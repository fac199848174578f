using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    // The other fight modes, played from tests/Data/modes-state.json: 小明 (account "modes", level 30,
    // 50000 coins, 1000 ingots, one level-1 gold plot long unharvested) and 小红 (account "rival",
    // arena rank 1, one level-1 gold plot long unharvested, two strong enemies found); 小红 beat 小明
    // in the arena once.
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
                "click " + Mine + "/Btns/Button_buychance", "click MsgBox/Btn_Confirm",
                "click " + Mine + "/Btns/Button_buychance", "click MsgBox/Btn_Confirm",
                "show " + Mine + "/Chance",
                "click " + Mine + "/Btns/Button_buychance", "click MsgBox/Btn_Confirm",
                "show MsgBox/Text",
                "click Challenge/Center/Record/Button_Close",
                "click " + Mine + "/Btns/Button_Record",
                "show Challenge/Center/Record"));
            string rival = session.After("show Challenge/Center/MainView/Challenge/Role");
            Assert.Contains("Label_Name [label: 小红]", rival);
            Assert.Contains("排名: 1", rival);
            // A new player enters below the last one.
            Assert.Contains("[label: 2]", session.After("show " + Mine + "/Ranking"));
            Assert.Contains("7[-] / 5", session.After("show " + Mine + "/Chance"));
            // Two tries a day can be bought at VIP 0; the third purchase is refused.
            Assert.Contains("购买次数不足", session.After("show MsgBox/Text"));
            // The record lists the fight in which 小红 beat 小明.
            string record = session.After("show Challenge/Center/Record");
            Assert.Contains("Label_Tip0 [label: 小红 在 ", record);
            Assert.Contains("挑战你, 你失败了", record);
            JsonElement info = Info(session, "u1");
            Assert.Equal(960, info.GetProperty("Diamond").GetInt32());
            Assert.Equal(-2, info.GetProperty("BuyTimesRecordsDic").GetProperty("JJCNum").GetProperty("CurrentTime").GetInt32());
            Assert.Equal(2, Role(session, "u1").GetProperty("jjcRank").GetInt32());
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
                "wait 3"));
            // Only the next stage can be entered; the one after it is still closed.
            Assert.Contains("its collider is off", session.After("click Experience/ClipView/Panel/Chapter1/Sections/item1"));
            Assert.Contains("NameLab [label: 黄巾兵]", session.After("show Experience/Detail/Info"));
            // The first stage's fight was accepted by the server and is awaited.
            Assert.Equal(1, Role(session, "u1").GetProperty("Modes").GetProperty("LiLianPending").GetInt32());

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
            Assert.Equal(0, Role(session, "u1").GetProperty("Modes").GetProperty("LiLianPending").GetInt32());
        }

        [Fact]
        public void TerritoryHarvestUpgradePlunderMinesAndRevenge()
        {
            const string My = "NationalWar/MyTerritory";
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
                "click NationalWar/Plunder/Button_Revenge",
                "show TipsMsg",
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
            // A raid takes a fifth of the other's unharvested 2000.
            Assert.Contains("掠夺成功，获得400金币", session.After("show TipsMsg", 2));
            Assert.Contains("Lv.1 中立金矿", session.After("show NationalWar/NeutralTerritory/Sections/item0"));
            Assert.Contains("只能占领一个中立封地", session.After("show TipsMsg", 3));
            JsonElement info = Info(session, "u1");
            // 50000 + 2000 harvested - 1000 for the search + 400 plundered; the upgrade was paid in ingots.
            Assert.Equal(51400, info.GetProperty("Coin").GetInt32());
            Assert.Equal(990, info.GetProperty("Diamond").GetInt32());
            Assert.True(Role(session, "u1").GetProperty("Modes").GetProperty("Mines").TryGetProperty("1", out _));

            // The plundered player sees the raid in the revenge list and is protected for an hour.
            session.Play(As("rival",
                "click Map/Fief",
                "click Btn_Confirm",
                "click " + My + "/Button_Revencge",
                "show NationalWar/Revenge"));
            string revenge = session.After("show NationalWar/Revenge");
            Assert.Contains("Label_Name [label: 小明]", revenge);
            Assert.Contains("损失400金币", revenge);
            Assert.True(DateTime.Parse(Role(session, "u2").GetProperty("Modes").GetProperty("LastPlunder").GetString()) > DateTime.Now);
        }

        [Fact]
        public void DungeonsFightTheTowerAndOpenTheTimedStages()
        {
            const string Timed = "Dup/Tab/TimeLimitDup";
            PlayerSession session = PlayerSession.From("modes-state.json");
            session.Play(As("modes",
                "click Map/Tower/Icon",
                "click Btn_Confirm",
                "show Dup/Tab/PataDup",
                "click Dup/Tab/PataDup/Btn_Challenge",
                "show MapMessage/Title",
                "click MapMessage/EnterBtn",
                "click AidSelect/Btn_Cancel",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 3"));
            string tower = session.After("show Dup/Tab/PataDup");
            Assert.Contains("FloorLab [label: 第1层]", tower);
            Assert.Contains("LeftLab [label: 2]", tower);
            Assert.Contains("爬塔", session.After("show MapMessage/Title"));
            // The floor's fight took its stamina and is awaited (chapter 100, floor 1).
            Assert.Equal(54, Info(session, "u1").GetProperty("Fatigue").GetInt32());
            Assert.Equal(10001, Role(session, "u1").GetProperty("Modes").GetProperty("DungeonPending").GetInt32());
            session.Play(As("modes",
                "click Map/TimedStage",
                "click Btn_Confirm",
                "click " + Timed + "/Panel/item1/Button",
                "show " + Timed + "/LimitDupLvChoice/LeftNum",
                "click " + Timed + "/LimitDupLvChoice/Panel/item1/Button",
                "show MapMessage"));
            Assert.Contains("2次", session.After("show " + Timed + "/LimitDupLvChoice/LeftNum"));
            string stage = session.After("show MapMessage");
            Assert.Contains("金币副本·初级", stage);
            Assert.Contains("Coin [label: 5000]", stage);
            Assert.DoesNotContain("关卡不存在", session.Output);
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
                "show TipsMsg",
                "click Boss/BossList/Panel/ItemRoot/Item(Clone)/Btns/Detail",
                "show Boss/BossDetail/BossInfo/Label"));
            string list = session.After("show Boss/BossList");
            Assert.Contains("Boss [label: Lv.32吕布]", list);
            Assert.DoesNotContain("张角", list);
            Assert.Contains("Finder [label: 小红]", list);
            // 小明 has used his three attacks on the first one.
            Assert.Contains("一个强敌最大只能攻击3次", session.After("show TipsMsg"));
            Assert.Contains("剩余血量：20000/32000", session.After("show Boss/BossDetail/BossInfo/Label"));
        }
    }
}
