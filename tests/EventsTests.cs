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
            PlayerSession session = new PlayerSession();
            JsonNode state = JsonNode.Parse(File.ReadAllText(Path.Combine(PlayerSession.Root, "tests", "Data", "events-state.json")));
            foreach (var role in state["Roles"].AsObject()) role.Value["CreateDate"] = DateTime.UtcNow.Ticks;
            if (edit != null) edit(state);
            Directory.CreateDirectory(Path.Combine(session.Data, "server"));
            File.WriteAllText(Path.Combine(session.Data, "server", "state.json"), state.ToJsonString());
            return session;
        }

        static string[] Then(string[] start, params string[] commands)
        {
            return start.Concat(commands).ToArray();
        }

        static JsonElement Role(PlayerSession session)
        {
            return session.ServerState().GetProperty("Roles").GetProperty("u1");
        }

        static int Info(PlayerSession session, string name)
        {
            return Role(session).GetProperty("RoleInfo").GetProperty(name).GetInt32();
        }

        [Fact]
        public void EnteringTheCityShowsTheNoticeMailAndTheAnnouncements_AttachmentsAreClaimedOnce()
        {
            PlayerSession session = Session();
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
            Assert.Equal(5, board.Split("Item(Clone)").Length - 1);
            // The welcome mail's 50 ingots and 10000 coins.
            Assert.Contains("[label: 150]", session.After("show MainUI/Data"));
            Assert.Contains("[label: 15000]", session.After("show MainUI/Data"));

            // The mail list holds the one not claimed yet; the claimed one has left it.
            string list = session.After("show Mail/Main");
            Assert.Contains("更新补偿", list);
            Assert.Contains("未读", list);
            Assert.DoesNotContain("欢迎来到三国", list);
            Assert.Contains("更新补偿", session.After("show MailDetail", 2));
            Assert.DoesNotContain("Item(Clone)", session.After("show Mail/Main", 2));

            JsonElement role = Role(session);
            Assert.All(role.GetProperty("Notices").EnumerateArray(), n => Assert.True(n.GetProperty("IsRead").GetBoolean()));
            Assert.Equal(80, role.GetProperty("RoleInfo").GetProperty("Fatigue").GetInt32());

            // The next start delivers nothing twice and pops up no claimed mail.
            session.Play(Then(Login, "show MailDetail", "show MainUI/Data"));
            Assert.Contains("no active object", session.After("show MailDetail"));
            Assert.Equal(2, Role(session).GetProperty("Notices").GetArrayLength());
            Assert.Contains("[label: 15000]", session.After("show MainUI/Data"));
        }
    }
}
