using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    // The start: a new account, naming a role, the demo fight, the starter card and the main screen.
    // Behind the activation check, tests/Data/login-state.json holds two activated accounts:
    // newbie (no role yet) and city (曹操, level 5, 12345 coins, 678 ingots, tutorial done).
    public class LoginTests
    {
        static string[] Login(string account)
        {
            return new[] { "click GameEnter", "type AccountLogin/Account/Input " + account, "click AccountLogin/Btn/Login", "wait 3" };
        }

        static JsonElement Role(PlayerSession session, string user)
        {
            return session.ServerState().GetProperty("Roles").GetProperty(user);
        }

        [Fact]
        public void NewAccountNamedRoleDemoFightStarterCardAndSecondStart()
        {
            // A new account stops at the activation screen: the server holds no codes.
            PlayerSession fresh = new PlayerSession();
            fresh.Play(Login("alice").Concat(new[] { "type ActivationCode/Input_Description ABC123", "click ActivationCodBtn", "show MsgBox" }).ToArray());
            Assert.Contains("Text [label: 激活码无效]", fresh.After("show MsgBox"));
            JsonElement user = fresh.ServerState().GetProperty("Users")[0];
            Assert.Equal("alice", user.GetProperty("name").GetString());
            Assert.False(user.GetProperty("IsActivation").GetBoolean());

            // An activated account's new role is named (the random-name button fills the name), the
            // demo fight opens with its cutscene and dialogue, is played to its end and the defeat
            // dialogue is clicked through, the starter card is picked and the city is entered; the tutorial begins.
            PlayerSession newbie = PlayerSession.From("login-state.json");
            newbie.Play(Login("newbie").Concat(new[]
            {
                "show RegisterName/Name", "click RegisterName/Btn/RandomName", "show RegisterName/Name",
                "type RegisterName/Name/Input 关张", "click RegisterName/Btn/Login", "wait 10", "show TeamAll/PlayerTeam", "show Dialog",
                "click Dialog", "wait 0.5", "click Dialog", "wait 0.5", "click Dialog", "wait 0.5", "click Dialog", "wait 0.5", "click Dialog",
                "wait 60", "show Dialog", "click Dialog", "wait 0.5", "click Dialog", "wait 0.5", "click Dialog", "wait 0.5", "click Dialog", "wait 10",
                "show Login(Clone)/Tab/Select/Detial", "click Detial/Enter", "wait 3", "show",
                "click NewNotice/Btns/Btn_Close", "show UI_Root"
            }).ToArray());
            Assert.Matches(@"Label \[label: \S+\]", newbie.After("show RegisterName/Name"));
            Assert.Matches(@"Label \[label: \S+\]", newbie.After("show RegisterName/Name", 2));
            Assert.Contains("Hero_10001(Clone)", newbie.After("show TeamAll/PlayerTeam"));
            Assert.Contains("Name [label: 吕布]", newbie.After("show Dialog"));
            // The fight runs to its scripted defeat: the defeat exchange opens, then the cutscene and the card choice.
            Assert.Contains("Message [label: 这次真的被秒杀了!对不起!]", newbie.After("show Dialog", 2));
            Assert.Contains("Label1 [label: 关羽]", newbie.After("show Login(Clone)/Tab/Select/Detial"));
            string city = newbie.After("show", 7);
            Assert.Contains("Nick [label: 关张]", city);
            Assert.Contains("MainMenu", city);
            Assert.Contains("chat", city);
            Assert.DoesNotContain("Login(Clone)", newbie.After("show UI_Root"));
            // NewGuildManager has started the tutorial's first step for this role (kept in PlayerPrefs).
            JsonElement named = Role(newbie, "u1");
            Assert.Contains("\"" + named.GetProperty("_id").GetString() + "loacalSavaGuildAction\":", File.ReadAllText(Path.Combine(newbie.Data, "PlayerPrefs.json")));
            Assert.Equal("关张", named.GetProperty("Nick").GetString());
            Assert.Equal(3, named.GetProperty("RoleInfo").GetProperty("TutorialStep").GetInt32());
            // Enough ingots for the guided recruiting draws (280 and 380) once their free turns are used.
            Assert.Equal(660, named.GetProperty("RoleInfo").GetProperty("Diamond").GetInt32());
            Assert.Equal("关羽", named.GetProperty("Bag")[0].GetProperty("Name").GetString());

            // A second start with the same data folder offers the same account and logs it straight in.
            newbie.Play("click GameEnter", "show AccountLogin/Account/Input", "click AccountLogin/Btn/Login", "wait 3", "show PlayerInfo/Toggle/Label");
            Assert.Contains("Label [label: newbie]", newbie.After("show AccountLogin/Account/Input"));
            Assert.Contains("Nick [label: 关张]", newbie.After("show PlayerInfo/Toggle/Label"));
            Assert.Equal(2, Role(newbie, "u1").GetProperty("LoginNum").GetInt32());
        }

        [Fact]
        public void MainScreenShowsTheRoleAndOpensScreens()
        {
            PlayerSession session = PlayerSession.From("login-state.json");
            session.Play(Login("city").Concat(new[]
            {
                "show MainUI/Data", "show PlayerInfo/Toggle/Label", "click NewNotice/Btns/Btn_Close",
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0", "show Charactar/Bag/Count", "click Charactar/Btn_Close",
                "click MainScene/Map/Shop", "show NewShop"
            }).ToArray());
            string bar = session.After("show MainUI/Data");
            Assert.Contains("Label [label: 678]", bar);
            Assert.Contains("Label [label: 12345]", bar);
            string info = session.After("show PlayerInfo/Toggle/Label");
            Assert.Contains("Nick [label: 曹操]", info);
            Assert.Contains("Level [label: Lv.5]", info);
            Assert.Contains("Label [label: 1/50]", session.After("show Charactar/Bag/Count"));
            Assert.Contains("TabBtn", session.After("show NewShop"));
        }

        [Fact]
        public void EmptyAccountNameAndNicknameAreRefused()
        {
            PlayerSession session = PlayerSession.From("login-state.json");
            session.Play("click GameEnter", "click AccountLogin/Btn/Login", "show TipsMsg",
                "type AccountLogin/Account/Input newbie", "click AccountLogin/Btn/Login", "wait 3",
                "type RegisterName/Name/Input", "click RegisterName/Btn/Login", "show TipsMsg", "show RegisterName");
            Assert.Contains("请输入账号", session.After("show TipsMsg"));
            Assert.Contains("请输入名称", session.After("show TipsMsg", 2));
            Assert.Contains("RegisterName", session.After("show RegisterName"));
            Assert.Equal("未命名", Role(session, "u1").GetProperty("Nick").GetString());
        }
    }
}
