using System.Text.Json;
using Xunit;

namespace Tests
{
    public class FightTests
    {
        static readonly string[] Login =
        {
            "click GameEnter",
            "type AccountLogin/Account/Input fighter",
            "click AccountLogin/Btn/Login",
            "wait 3",
            "click Map/Battle",
        };

        static string[] Then(params string[] commands)
        {
            string[] all = new string[Login.Length + commands.Length];
            Login.CopyTo(all, 0);
            commands.CopyTo(all, Login.Length);
            return all;
        }

        static JsonElement Role(PlayerSession session)
        {
            return session.ServerState().GetProperty("Roles").GetProperty("u1");
        }

        // Jobs 3, 4 and 5: the first stage is open and the next locked; its page shows the stage
        // and its drops; a sweep needs three stars; the team is set up and the fight begins on the
        // server (stamina spent, the stage's fight pending).
        [Fact]
        public void PickAStageSetUpTheTeamAndFight()
        {
            PlayerSession session = PlayerSession.From("fight-state.json");
            session.Play(Then(
                "click Chapter0/Sections/item1",
                "click Chapter0/Sections/item0",
                "show MapMessage",
                "click MapMessage/Detial/SaoDang/OneTimesBtn",
                "show MsgBox",
                "click MapMessage/EnterBtn",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "show Embattle/Seats",
                "click Embattle/Btn_Close",
                "click Chapter0/Sections/item0",
                "click MapMessage/EnterBtn",
                "show Embattle/Row1",
                "click Embattle/Trigger_Commit",
                "wait 5",
                "show TeamAll/PlayerTeam",
                "wait 130",
                "show _GameManager/NewBattleWin/CoinNum"));

            Assert.Contains("its collider is off", session.After("click Chapter0/Sections/item1"));
            string stage = session.After("show MapMessage");
            Assert.Contains("Title [label: 黄巾初现]", stage);
            Assert.Contains("Coin [label: 500]", stage);
            Assert.Contains("三星通关后才可以扫荡", session.After("show MsgBox"));
            Assert.Contains("Seat1 [sprite: buzhandizuo1]", session.After("show Embattle/Seats"));
            // Closing puts the card back and keeps the team: reopened, the row holds it once.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(session.After("show Embattle/Row1"), "HeroImage"));
            Assert.Contains("Hero_10001(Clone)", session.After("show TeamAll/PlayerTeam"));

            JsonElement role = Role(session);
            Assert.Equal(54, role.GetProperty("RoleInfo").GetProperty("Fatigue").GetInt32());
            Assert.Equal(101, role.GetProperty("Fight").GetProperty("Pending").GetInt32());
            // A lone level-1 hero falls to the third wave: the loss reports nothing and moves nothing.
            Assert.DoesNotContain("[label: 500]", session.After("show _GameManager/NewBattleWin/CoinNum"));
            Assert.Equal(0, role.GetProperty("RoleInfo").GetProperty("LastStage").GetInt32());
            Assert.Equal(5000, role.GetProperty("RoleInfo").GetProperty("Coin").GetInt32());
        }

        // Job 5: a strong hero beats the three waves; the result screen shows the stage's coins,
        // experience and drops, and the server keeps the win (progress, stars, coins, fragment).
        [Fact]
        public void WinAStage()
        {
            PlayerSession session = PlayerSession.From("fight-strong.json");
            // The hero screen, opened first, loads the hero's prefab before any fight scene exists.
            session.Play(Then(
                "click Battle/Btn_Close", "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)", "click CardAttribute/Btn/Btn_Close", "click Map/Battle",
                "click Chapter0/Sections/item0",
                "click MapMessage/EnterBtn",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit",
                "wait 150",
                "show _GameManager/NewBattleWin"));

            string result = session.After("show _GameManager/NewBattleWin");
            Assert.Contains("CoinNum [label: 500]", result);
            Assert.Contains("ExpNum [label: 30]", result);
            Assert.Contains("Sprite [sprite: C100011]", result);
            // The leader's 全队攻击提高 is a skill SkillLeaderData runs, not its empty handler.
            Assert.DoesNotContain("统帅空空空", session.Log);

            JsonElement role = Role(session);
            JsonElement info = role.GetProperty("RoleInfo");
            Assert.Equal(5500, info.GetProperty("Coin").GetInt32());
            Assert.Equal(1, info.GetProperty("LastChapter").GetInt32());
            Assert.Equal(1, info.GetProperty("LastStage").GetInt32());
            Assert.Equal(3, role.GetProperty("Fight").GetProperty("Stars").GetProperty("101").GetInt32());
            Assert.Equal(0, role.GetProperty("Fight").GetProperty("Pending").GetInt32());
            Assert.Contains(role.GetProperty("Fragments").EnumerateArray(),
                f => f.GetProperty("Name").GetString() == "关羽碎片" && f.GetProperty("Count").GetInt32() == 1);
        }

        // Job 3's rules: ten sweeps of a three-star stage pay its drops ten times and use the day's
        // attempts and free sweeps, after which the stage refuses more; the chapter's star chest
        // pays once.
        [Fact]
        public void SweepTenTimesAndClaimTheStarChest()
        {
            PlayerSession session = PlayerSession.From("fight-cleared.json");
            session.Play(Then(
                "click Chapter0/Sections/item0",
                "click MapMessage/Detial/SaoDang/TenTimesBtn",
                "show MapMessage/Detial/SaoDang",
                "click MapMessage/Detial/SaoDang/TenTimesBtn",
                "show MsgBox",
                "click MapMessage/Btn_Close",
                "click ModeBtn/Reword/RewardSprite",
                "click PassReward/Rewards/Item0/GetBtn",
                "show PassReward/Rewards/Item0",
                "click PassReward/Rewards/Item0/GetBtn",
                "show PassReward/Rewards/Item1",
                "click PassReward/Rewards/Item1/GetBtn"));

            Assert.Contains("今日剩余副本次数:0", session.After("show MapMessage/Detial/SaoDang"));
            Assert.Contains("该副本挑战次数不足", session.After("show MsgBox"));
            string chest = session.After("show PassReward/Rewards/Item0");
            Assert.Contains("Name [label: 金币x5000]", chest);
            Assert.DoesNotContain("GetBtn", chest);
            Assert.Contains("no active object", session.After("click PassReward/Rewards/Item0/GetBtn", 2));
            // Each slot is a reward of its own: the second pays the ingots.
            Assert.Contains("Name [label: 元宝x20]", session.After("show PassReward/Rewards/Item1"));

            JsonElement role = Role(session);
            JsonElement info = role.GetProperty("RoleInfo");
            Assert.Equal(5000 + 10 * 500 + 5000, info.GetProperty("Coin").GetInt32());
            Assert.Equal(100 + 20, info.GetProperty("Diamond").GetInt32());
            Assert.Equal(0, info.GetProperty("Fatigue").GetInt32());
            Assert.Equal(2, info.GetProperty("Level").GetInt32());
            Assert.Equal(10, info.GetProperty("BuyTimesRecordsDic").GetProperty("ShaoDanNum").GetProperty("CurrentTime").GetInt32());
            Assert.Equal(10, role.GetProperty("Fight").GetProperty("Used").GetProperty("101").GetInt32());
            Assert.Equal("[10,11]", role.GetProperty("Fight").GetProperty("StarRewards").GetRawText().Replace(" ", "").Replace("\n", ""));
            Assert.Contains(role.GetProperty("Fragments").EnumerateArray(),
                f => f.GetProperty("Name").GetString() == "关羽碎片" && f.GetProperty("Count").GetInt32() == 10);
        }

        // A hard stage with no tries left today is bought back (50 ingots for 3 tries) and entered again; the day's one
        // buy is then spent, so another hard stage's buy is refused.
        [Fact]
        public void HardStageTriesAreBoughtOncePerDay()
        {
            PlayerSession session = PlayerSession.From("fight-cleared.json");
            string state = System.IO.Path.Combine(session.Data, "server", "state.json");
            System.Text.Json.Nodes.JsonNode saved = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(state));
            System.Text.Json.Nodes.JsonNode role = saved["Roles"]["u1"];
            role["RoleInfo"]["Level"] = 8; role["RoleInfo"]["Diamond"] = 190; role["RoleInfo"]["HardLastChapter"] = 51; role["RoleInfo"]["HardLastStage"] = 2;
            role["RoleInfo"]["LastChapter"] = 12; role["RoleInfo"]["LastStage"] = 3;
            role["Fight"]["Used"] = new System.Text.Json.Nodes.JsonObject { ["5101"] = 3, ["5102"] = 3 };
            role["Fight"]["Day"] = System.DateTime.Now.ToString("yyyy-MM-dd");
            System.IO.File.WriteAllText(state, saved.ToJsonString());
            session.Play(Then(
                "click Chapter11/Sections/item5",
                "click Battle/Level/ModeBtn/HardBtn",
                "click Chapter0/Sections/item0",
                "click MapMessage/EnterBtn",
                "show MsgBox/Text",
                "click MsgBox/Btn_Confirm",
                "show TipsMsg",
                "click MapMessage/Btn_Close",
                "click Chapter0/Sections/item1",
                "click MapMessage/EnterBtn",
                "click MsgBox/Btn_Confirm",
                "show MsgBox/Text",
                "click MsgBox/Btn_Confirm",
                "click MapMessage/Btn_Close",
                "click Chapter0/Sections/item0",
                "click MapMessage/EnterBtn",
                "click AidSelect/Btn_Cancel",
                "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/Trigger_Commit"));

            // In the last chapter, not yet cleared, the stages past the player's progress stay shut.
            Assert.Contains("its collider is off", session.After("click Chapter11/Sections/item5"));
            Assert.Contains("50 [-]元宝购买 [00ff00]3[-] 挑战次数", session.After("show MsgBox/Text"));
            Assert.Contains("购买成功", session.After("show TipsMsg"));
            Assert.Contains("今日购买次数已用完", session.After("show MsgBox/Text", 2));
            JsonElement after = Role(session);
            Assert.Equal(140, after.GetProperty("RoleInfo").GetProperty("Diamond").GetInt32());
            // The server took the new fight of 51-1 with its tries restored.
            Assert.Equal(5101, after.GetProperty("Fight").GetProperty("Pending").GetInt32());
            Assert.Equal(0, after.GetProperty("Fight").GetProperty("Used").GetProperty("5101").GetInt32());
            Assert.Equal(3, after.GetProperty("Fight").GetProperty("Used").GetProperty("5102").GetInt32());
        }

        // Job 5's result on the server, through the game's own debug tool (each stage fought and
        // reported won with three stars, in order): stages open one after another, each win pays
        // the stage's coins, experience and drops (1-2's card) and moves the progress, stamina is
        // spent per fight, and chapter 2 (level 8) is refused to a level-2 role.
        [Fact]
        public void WinsMoveTheProgressAndPayTheStage()
        {
            PlayerSession session = PlayerSession.From("fight-state.json");
            session.Play("click GameEnter", "type AccountLogin/Account/Input fighter", "click AccountLogin/Btn/Login", "wait 3",
                "gui fight 1-9", "wait 20");

            JsonElement role = Role(session);
            JsonElement info = role.GetProperty("RoleInfo");
            Assert.Equal(1, info.GetProperty("LastChapter").GetInt32());
            Assert.Equal(8, info.GetProperty("LastStage").GetInt32());
            Assert.Equal(5000 + 500 + 600 + 700 + 800 + 1000 + 1000 + 1100 + 2000, info.GetProperty("Coin").GetInt32());
            Assert.Equal(60 - 8 * 6, info.GetProperty("Fatigue").GetInt32());
            Assert.Equal(2, info.GetProperty("Level").GetInt32());
            JsonElement fight = role.GetProperty("Fight");
            Assert.Equal(0, fight.GetProperty("Pending").GetInt32());
            Assert.Equal(3, fight.GetProperty("Stars").GetProperty("108").GetInt32());
            Assert.False(fight.GetProperty("Stars").TryGetProperty("201", out _));
            Assert.Contains(role.GetProperty("AllEquipment").EnumerateArray(), e => e.GetProperty("Name").GetString() == "铁飞镖");
            Assert.Contains(role.GetProperty("Bag").EnumerateArray(), c => c.GetProperty("Name").GetString() == "黄巾兵" && c.GetProperty("Quality").GetInt32() == 1);
        }
    }
}
