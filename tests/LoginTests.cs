using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    // The start: a new account, naming a role, the demo fight, the starter card and the main screen.
    // Behind the activation check, tests/Data/login-state.json holds three activated accounts:
    // newbie (no role yet), hero (刘备, named, before the starter card) and city (曹操, level 5,
    // 12345 coins, 678 ingots, tutorial done).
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
        public void NewAccountNamedRoleStarterCardAndSecondStart()
        {
            // A new account stops at the activation screen: the server holds no codes.
            PlayerSession fresh = new PlayerSession();
            fresh.Play(Login("alice").Concat(new[] { "type ActivationCode/Input_Description ABC123", "click ActivationCodBtn", "show MsgBox" }).ToArray());
            Assert.Contains("Text [label: 激活码无效]", fresh.After("show MsgBox"));
            JsonElement user = fresh.ServerState().GetProperty("Users")[0];
            Assert.Equal("alice", user.GetProperty("name").GetString());
            Assert.False(user.GetProperty("IsActivation").GetBoolean());

            // An activated account's new role is named, then the demo fight's opening cutscene plays.
            PlayerSession newbie = PlayerSession.From("login-state.json");
            newbie.Play(Login("newbie").Concat(new[]
            {
                "show RegisterName/Name", "click RegisterName/Btn/RandomName", "show RegisterName/Name",
                "type RegisterName/Name/Input 关张", "click RegisterName/Btn/Login", "wait 10", "show TeamAll/PlayerTeam", "show Dialog"
            }).ToArray());
            Assert.Matches(@"Label \[label: \S+\]", newbie.After("show RegisterName/Name"));
            Assert.Matches(@"Label \[label: \S+\]", newbie.After("show RegisterName/Name", 2));
            Assert.Contains("Hero_10001(Clone)", newbie.After("show TeamAll/PlayerTeam"));
            Assert.Contains("Name [label: 吕布]", newbie.After("show Dialog"));
            JsonElement named = Role(newbie, "u1");
            Assert.Equal("关张", named.GetProperty("Nick").GetString());
            Assert.Equal(0, named.GetProperty("RoleInfo").GetProperty("TutorialStep").GetInt32());

            // A named role before the starter card picks 关羽 and enters the city; the tutorial begins.
            PlayerSession hero = PlayerSession.From("login-state.json");
            hero.Play(Login("hero").Concat(new[] { "show Login(Clone)/Tab/Select/Detial", "click Detial/Enter", "wait 3", "show", "click NewNotice/Btns/Btn_Close", "show UI_Root" }).ToArray());
            Assert.Contains("Label1 [label: 关羽]", hero.After("show Login(Clone)/Tab/Select/Detial"));
            string city = hero.After("show", 2);
            Assert.Contains("Nick [label: 刘备]", city);
            Assert.Contains("MainMenu", city);
            Assert.Contains("chat", city);
            // NewGuildManager has started the tutorial's first step for this role (kept in PlayerPrefs).
            Assert.Contains("\"r2loacalSavaGuildAction\":", File.ReadAllText(Path.Combine(hero.Data, "PlayerPrefs.json")));
            Assert.DoesNotContain("Login(Clone)", hero.After("show UI_Root"));
            JsonElement picked = Role(hero, "u2");
            Assert.Equal(3, picked.GetProperty("RoleInfo").GetProperty("TutorialStep").GetInt32());
            Assert.Equal("关羽", picked.GetProperty("Bag")[0].GetProperty("Name").GetString());

            // A second start with the same data folder offers the same account and logs it straight in.
            hero.Play("click GameEnter", "show AccountLogin/Account/Input", "click AccountLogin/Btn/Login", "wait 3", "show PlayerInfo/Toggle/Label");
            Assert.Contains("Label [label: hero]", hero.After("show AccountLogin/Account/Input"));
            Assert.Contains("Nick [label: 刘备]", hero.After("show PlayerInfo/Toggle/Label"));
            Assert.Equal(3, Role(hero, "u2").GetProperty("LoginNum").GetInt32());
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
