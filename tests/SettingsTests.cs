using System.IO;
using System.Text.Json;
using Xunit;

namespace Tests
{
    // The content update at the start, and the debug panel (GUIDebug) played from a role behind the
    // activation check (tests/Data/settings-state.json).
    public class SettingsTests
    {
        static readonly string[] Login =
        {
            "click GameEnter", "type AccountLogin/Account/Input settings", "click AccountLogin/Btn/Login", "wait 3", "click Btn_Confirm"
        };

        [Fact]
        public void ContentUpdateDownloadsChangedFilesOnce()
        {
            PlayerSession session = new PlayerSession();
            session.Play("show Login(Clone)/Tab");
            Assert.Contains("GameEnter", session.After("show Login(Clone)/Tab"));
            // The version list and every file come from the resource server stand-in into the data folder.
            string local = Path.Combine(session.Data, "ResControl");
            string cards = Path.Combine(local, "Data", "Cards.json");
            Assert.Equal(File.ReadAllText(Path.Combine(PlayerSession.Root, "ResControl", "Data", "Cards.json")), File.ReadAllText(cards));
            Assert.Contains("relativePath=\"Data/Cards.json\"", File.ReadAllText(Path.Combine(local, "Version.xml")));

            // The next start downloads only what is missing or changed.
            System.DateTime written = File.GetLastWriteTimeUtc(cards);
            File.Delete(Path.Combine(local, "Data", "Stage.json"));
            session.Play("show Login(Clone)/Tab");
            Assert.True(File.Exists(Path.Combine(local, "Data", "Stage.json")));
            Assert.Equal(written, File.GetLastWriteTimeUtc(cards));

            // A start whose resource host cannot be reached still shows the login screen and keeps the local files.
            session.Options = new[] { "--res-server", "http://127.0.0.1:1/ResControl/" };
            session.Play("show Login(Clone)/Tab");
            Assert.Contains("GameEnter", session.After("show Login(Clone)/Tab"));
            Assert.Equal(written, File.GetLastWriteTimeUtc(cards));
        }

        [Fact]
        public void AnSdkBuildSignsInThroughItsSdkAndStopsAtActivation()
        {
            PlayerSession session = new PlayerSession { Options = new[] { "--sdk", "ANYSDK" } };
            session.Play("click GameEnter", "show Login(Clone)/Tab");
            Assert.Contains("ActivationCodBtn", session.After("show Login(Clone)/Tab"));
            // The SDK's device account reached the server as a new, not activated account.
            JsonElement user = session.ServerState().GetProperty("Users")[0];
            Assert.False(user.GetProperty("IsActivation").GetBoolean());
        }

        [Fact]
        public void SettingsAreKeptAcrossStarts()
        {
            PlayerSession session = PlayerSession.From("settings-state.json");
            string[] open = { "click PlayerInfo/Toggle", "click HeroMenu/Btn/Item2", "show System/Setting" };
            string[] commands = new string[Login.Length + open.Length + 5];
            Login.CopyTo(commands, 0);
            open.CopyTo(commands, Login.Length);
            new[] { "type Music/Slider 0.25", "type Sound/Slider 0.5", "click Notice/Toggle_OFF", "show System/Setting", "click System/Btn_Close" }.CopyTo(commands, Login.Length + open.Length);
            session.Play(commands);
            Assert.Contains("Music\n    Btn_Reset\n    Slider [slider: 0.7]", session.After("show System/Setting").Replace("\r", ""));
            string prefs = File.ReadAllText(Path.Combine(session.Data, "PlayerPrefs.json"));
            Assert.Contains("\"musicVolume\":\"f:0.25\"", prefs);
            Assert.Contains("\"soundVolume\":\"f:0.5\"", prefs);
            Assert.Contains("\"isEnbaleTip\":\"i:0\"", prefs);

            // The next start reads them back; a reset puts the music back to full.
            string[] again = new string[Login.Length + open.Length + 2];
            Login.CopyTo(again, 0);
            open.CopyTo(again, Login.Length);
            new[] { "click Music/Btn_Reset", "show System/Setting" }.CopyTo(again, Login.Length + open.Length);
            session.Play(again);
            string shown = session.After("show System/Setting").Replace("\r", "");
            Assert.Contains("Music\n    Btn_Reset\n    Slider [slider: 0.25]", shown);
            Assert.Contains("Sound\n    Btn_Reset\n    Slider [slider: 0.5]", shown);
            Assert.Contains("Music\n    Btn_Reset\n    Slider [slider: 1]", session.After("show System/Setting", 2).Replace("\r", ""));
            Assert.Contains("\"musicVolume\":\"f:1\"", File.ReadAllText(Path.Combine(session.Data, "PlayerPrefs.json")));
        }

        [Fact]
        public void TutorialStepsResumeAndSkip()
        {
            // A new role (no step saved) after its first fight: one group guides, the recruiting. It is
            // played through: the store, the first draw, the drawn card, back, the second draw, back;
            // the group is saved and the next one (the first fight) points at the battle building.
            PlayerSession session = PlayerSession.From("settings-tutorial.json");
            session.Play(With("show Map/Store/Icon", "click Map/Store/Icon", "show Store/Tab/GetCard/NewGuide(Clone)",
                "click Store/Tab/GetCard/Tab2/Button", "wait 5", "show ChouZhuangBei", "click ChouZhuangBei/BackBtn",
                "click Store/Tab/GetCard/Tab3/Button", "click Store/Tab/GetCard/Mask/CardBuy/Tab1/Button", "wait 5",
                "click ChouZhuangBei/BackBtn", "click Store/Btn_Close", "show Map/Battle"));
            Assert.Contains("来招募你的第一位武将吧！", session.After("show Map/Store/Icon"));
            Assert.Contains("Label [label: 点击这里继续。]", session.After("show Store/Tab/GetCard/NewGuide(Clone)"));
            Assert.Contains("NewGuide(Clone)", session.After("show ChouZhuangBei"));
            Assert.Contains("出征！攻打第一个关卡。", session.After("show Map/Battle"));
            Assert.Equal("10106", Guide(session).GetProperty("101").GetString());
            Assert.Equal(3, session.ServerState().GetProperty("Roles").GetProperty("u1").GetProperty("Bag").GetArrayLength());
            // A new role's heroes, the starter and the drawn ones, are heroes: quality 3 and up.
            foreach (JsonElement card in session.ServerState().GetProperty("Roles").GetProperty("u1").GetProperty("Bag").EnumerateArray())
                Assert.True(card.GetProperty("Quality").GetInt32() >= 3);
            // Steps with IsSubmit "0" are kept only on this device.
            Assert.Contains("\"r1loacalSavaGuildAction\":\"s:10201\"", File.ReadAllText(Path.Combine(session.Data, "PlayerPrefs.json")));

            // A restart resumes at the saved step; the skip button (after 15 s) ends the tutorial.
            session.Play(With("show Map/Battle", "wait 16", "click GuildBtn", "click MsgBox/Btn_Confirm"));
            Assert.Contains("出征！攻打第一个关卡。", session.After("show Map/Battle"));
            Assert.Equal("10901", Guide(session).GetProperty("109").GetString());
            Assert.Contains("\"r1loacalSavaGuildAction\":\"s:109\"", File.ReadAllText(Path.Combine(session.Data, "PlayerPrefs.json")));

            // Skipped for good: no step at the next start.
            session.Play(With("show Map/Battle", "show Map/Store/Icon"));
            Assert.DoesNotContain("NewGuide(Clone)", session.After("show Map/Battle"));
            Assert.DoesNotContain("NewGuide(Clone)", session.After("show Map/Store/Icon"));

            // The first fight's guide on a new role: the line-up asks for a hero, the added hero is
            // offered as leader, and the fight starts.
            PlayerSession fight = PlayerSession.From("settings-tutorial.json");
            fight.Play(With("click Map/Store/Icon", "click Store/Tab/GetCard/Tab2/Button", "wait 5", "click ChouZhuangBei/BackBtn",
                "click Store/Tab/GetCard/Tab3/Button", "click Store/Tab/GetCard/Mask/CardBuy/Tab1/Button", "wait 5",
                "click ChouZhuangBei/BackBtn", "click Store/Btn_Close", "click Map/Battle", "wait 2", "click Chapter0/Sections/item0",
                "click MapMessage/EnterBtn", "wait 2", "show Embattle/NewGuide(Clone)", "click Embattle/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Embattle/ChangeAid", "show AidSelect/LeaderClipView", "click AidSelect/LeaderClipView/Panel/ItemRoot/Item(Clone)",
                "click AidSelect/Btn_Confirm", "click Embattle/Trigger_Commit", "wait 5", "show TeamAll/PlayerTeam"));
            Assert.Contains("Label [label: 点击这里继续。]", fight.After("show Embattle/NewGuide(Clone)"));
            Assert.Contains("Label_Skill", fight.After("show AidSelect/LeaderClipView"));
            Assert.Contains("(Clone)", fight.After("show TeamAll/PlayerTeam"));
            Assert.Equal("10211", Guide(fight).GetProperty("102").GetString());
            Assert.Equal(101, fight.ServerState().GetProperty("Roles").GetProperty("u1").GetProperty("Fight").GetProperty("Pending").GetInt32());
        }

        [Fact]
        public void TheUpgradeGuideLeadsToTheFirstUpgrade()
        {
            // Stage 1-2 won (the role at level 2, its drop a white card) and the game left at the
            // upgrade group's first step, kept on this device: the next start resumes it.
            PlayerSession session = PlayerSession.From("settings-tutorial-upgrade.json");
            File.WriteAllText(Path.Combine(session.Data, "PlayerPrefs.json"), "{\"r1loacalSavaGuildAction\":\"s:10601\"}");
            session.Play(With("click NewNotice/Btns/Btn_Close", "click Map/Battle", "wait 2", "show Battle/NewGuide(Clone)",
                "click Battle/Btn_Close", "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0", "wait 1",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)", "wait 1", "click CardAttribute/Btn/TabBtn_Upgrade", "wait 1",
                "click CardAttribute/Tab/CardUpgrade/Btn/Btn_Choice", "show CardAttribute/Tab/CardUpgrade/Card/Material/Item0",
                "click CardAttribute/Tab/CardUpgrade/Btn/Btn_Confirm", "wait 3", "show CardAttribute/Tab/CardUpgrade/Detail/Level",
                "click CardAttribute/Btn/Btn_Close", "wait 2", "show MainScene/Map/Battle", "click MainScene/Map/Battle", "wait 2",
                "click Battle/Btn_Close", "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0", "wait 1",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)", "wait 1", "click CardAttribute/Btn/TabBtn_Upgrade", "wait 1",
                "click CardAttribute/Tab/CardUpgrade/Btn/Btn_Choice", "show TipsMsg"));
            Assert.Contains("强化武将，提升战力。", session.After("show Battle/NewGuide(Clone)"));
            // The white card is picked as material, the hero rises to level 2, and the guide ends at
            // the battle building: the group is saved.
            Assert.Contains("Name [label: 黄巾兵]", session.After("show CardAttribute/Tab/CardUpgrade/Card/Material/Item0"));
            Assert.Contains("等级:[e66e6e]2[-]", session.After("show CardAttribute/Tab/CardUpgrade/Detail/Level"));
            Assert.Contains("NewGuide(Clone)", session.After("show MainScene/Map/Battle"));
            Assert.Equal("10608", Guide(session).GetProperty("106").GetString());
            // The upgraded hero now stands at the role's level: no further upgrade.
            Assert.Contains("卡牌等级不能大于主角等级", session.After("show TipsMsg"));
            JsonElement bag = session.ServerState().GetProperty("Roles").GetProperty("u1").GetProperty("Bag");
            Assert.Equal(3, bag.GetArrayLength());
            Assert.Contains(bag.EnumerateArray(), card => card.GetProperty("Level").GetInt32() == 2);

            // The equipment group, saved at its fight step (its last one the game places), stays ended
            // at the next start: no hint on the hero button.
            string state = Path.Combine(session.Data, "server", "state.json");
            File.WriteAllText(state, File.ReadAllText(state).Replace("\"106\": \"10608\"", "\"106\": \"10608\", \"110\": \"11009\""));
            session.Play(With("click NewNotice/Btns/Btn_Close", "show MainMenu"));
            Assert.Equal("11009", Guide(session).GetProperty("110").GetString());
            Assert.DoesNotContain("NewGuide(Clone)", session.After("show MainMenu"));
        }

        static string[] With(params string[] commands)
        {
            string[] all = new string[Login.Length + commands.Length];
            Login.CopyTo(all, 0);
            commands.CopyTo(all, Login.Length);
            return all;
        }

        static JsonElement Guide(PlayerSession session)
        {
            JsonElement info = session.ServerState().GetProperty("Roles").GetProperty("u1").GetProperty("RoleInfo");
            JsonElement guide;
            return info.TryGetProperty("SaveNewBiGuide", out guide) && guide.EnumerateObject().GetEnumerator().MoveNext() ? guide : default(JsonElement);
        }

        [Fact]
        public void DebugPanelGivesRewardsFightsAndLogsOut()
        {
            PlayerSession session = PlayerSession.From("settings-state.json");
            string[] panel = { "gui RMB", "type gui 金币(1)", "gui Send GM", "show MainUI/Data", "gui enemy", "show TipsMsg", "gui fight 1-9", "wait 10", "gui LoginOut", "show Login(Clone)/Tab" };
            string[] commands = new string[Login.Length + panel.Length];
            Login.CopyTo(commands, 0);
            panel.CopyTo(commands, Login.Length);
            session.Play(commands);
            // RMB's coins and one more from the GM command typed into the panel's field
            Assert.Contains("Coin\n    Label [label: 10050000]", session.After("show MainUI/Data").Replace("\r", ""));
            Assert.Contains("没有强敌了", session.After("show TipsMsg"));
            Assert.Contains("GameEnter", session.After("show Login(Clone)/Tab"));
            JsonElement info = session.ServerState().GetProperty("Roles").GetProperty("u1").GetProperty("RoleInfo");
            Assert.Equal(10000999, info.GetProperty("Diamond").GetInt32());
            Assert.Equal(10, info.GetProperty("VIP").GetInt32());
            // The eight test fights of chapter 1 went through the campaign's Fight and Win: won, paid and rewarded.
            Assert.Equal(1, info.GetProperty("LastChapter").GetInt32());
            Assert.Equal(8, info.GetProperty("LastStage").GetInt32());
            Assert.True(info.GetProperty("Coin").GetInt32() > 10049999);
            Assert.True(info.GetProperty("Fatigue").GetInt32() < 10000059);
        }
    }
}
