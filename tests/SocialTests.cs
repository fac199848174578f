/*
 * Plays the friend, guild and chat screens as several accounts in turn on one data folder, so each
 * Play starts from what the previous account left in the server files. As builds each script from
 * a login prefix, and From copies a chosen social.json into the session before any Play. Social,
 * Guild and Diamond reread the server files after a Play to check what was saved. Screen text is
 * checked through After on the captured output of show commands. The last test runs two sessions
 * side by side, one begun with Start and finished with Play, to check that chat crosses between
 * players.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    // Friends, guild and chat, played from the main screen by the three finished-tutorial accounts
    // of social-state.json: alice (关羽迷), bob (赵云迷), carol (张飞迷, 50 ingots).
    public class SocialTests
    {
        /// <summary>
        /// Login prefix for the named account, typed into Account/Input; unlike the shop login it
        /// ends with the wait and no extra confirm click.
        /// </summary>
        static string[] As(string account, params string[] commands)
        {
            return new[] { "click GameEnter", "type Account/Input " + account, "click Btn/Login", "wait 3" }.Concat(commands).ToArray();
        }

        static JsonElement Social(PlayerSession session)
        {
            // Parses server/social.json on every call, so each read sees what the latest Play
            // wrote.
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(session.Data, "server", "social.json"))).RootElement;
        }

        static string[] Ids(JsonElement list)
        {
            // Keeps the array's order, so Assert.Equal on the result checks order as well as
            // members.
            return list.EnumerateArray().Select(e => e.GetString()).ToArray();
        }

        static PlayerSession From(string social)
        {
            PlayerSession session = PlayerSession.From("social-state.json");
            // File.Copy without overwrite throws if social.json already exists, so this runs on a
            // fresh session before any Play.
            File.Copy(Path.Combine(PlayerSession.Root, "tests", "Data", social), Path.Combine(session.Data, "server", "social.json"));
            return session;
        }

        [Fact]
        public void FriendsInviteByNickAcceptRefuseAndRemove()
        {
            // carol has asked bob already.
            PlayerSession session = From("social-friends.json");
            // alice opens friends and views strangers, then searches for a missing name, her own
            // nickname and bob's nickname, in that order.
            session.Play(As("alice",
                "click Menu/Item3",
                "click TabBtns/Stranger",
                "show Tab/Stranger",
                "click TabBtns/FriendFind",
                "type FriendFind/InputName 无名氏",
                "click FriendFind/Btn_Comfirm",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "type FriendFind/InputName 关羽迷",
                "click FriendFind/Btn_Comfirm",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "type FriendFind/InputName 赵云迷",
                "click FriendFind/Btn_Comfirm",
                "show TipsMsg"));
            string strangers = session.After("show Tab/Stranger");
            Assert.Contains("赵云迷", strangers);
            Assert.Contains("张飞迷", strangers);
            // alice is the one looking, so she is left out of her own stranger list.
            Assert.DoesNotContain("关羽迷", strangers);
            Assert.Contains("该玩家不存在", session.After("show MsgBox"));
            Assert.Contains("不能添加自己为好友", session.After("show MsgBox", 2));
            Assert.Contains("请求已发送", session.After("show TipsMsg"));
            // bob is r2; carol's earlier invite r3 comes first and alice's r1 is appended after
            // it.
            Assert.Equal(new[] { "r3", "r1" }, Ids(Social(session).GetProperty("Friends").GetProperty("r2").GetProperty("Invites")));

            // bob takes carol, turns alice away, then removes carol again.
            session.Play(As("bob",
                "click Menu/Item3",
                "click TabBtns/FriendReq",
                "show Tab/FriendReq",
                "click FriendReq/Panel/ItemRoot/Item(Clone)",
                "click FriendReq/Btn_Confirm",
                "show Tab/FriendReq",
                "click FriendReq/Panel/ItemRoot/Item(Clone)",
                "click FriendReq/Btn_Refuse",
                "show Tab/FriendReq",
                "click TabBtns/Friend",
                "show Friend",
                "click Tab/Friend/Panel/ItemRoot/Item(Clone)",
                "click Btn/Delete",
                "click MsgBox/Btn_Confirm",
                "show Friend"));
            // Before any answer, alice's request is listed.
            Assert.Contains("关羽迷", session.After("show Tab/FriendReq"));
            // Accepting the first request, carol's, removes her name; refusing the next removes
            // alice's.
            Assert.DoesNotContain("张飞迷", session.After("show Tab/FriendReq", 2));
            Assert.DoesNotContain("关羽迷", session.After("show Tab/FriendReq", 3));
            Assert.Contains("张飞迷", session.After("show Friend"));
            // The count reads 1/20 with carol as friend, then 0/20 after she is deleted.
            Assert.Contains("1/20", session.After("show Friend"));
            Assert.DoesNotContain("张飞迷", session.After("show Friend", 2));
            Assert.Contains("0/20", session.After("show Friend", 2));
            JsonElement friends = Social(session).GetProperty("Friends");
            // Accept, refuse and delete leave everything empty: bob has no invites, and neither
            // carol nor bob keeps the other as a friend.
            Assert.Empty(Ids(friends.GetProperty("r2").GetProperty("Invites")));
            Assert.Empty(Ids(friends.GetProperty("r3").GetProperty("Friends")));
            Assert.Empty(Ids(friends.GetProperty("r2").GetProperty("Friends")));
        }

        static JsonElement Guild(PlayerSession session, string name)
        {
            // FirstOrDefault yields a default JsonElement when no guild has the name, and
            // GetProperty on it throws InvalidOperationException, so a check on a missing guild
            // fails by exception.
            return Social(session).GetProperty("Guilds").EnumerateArray().FirstOrDefault(g => g.GetProperty("Name").GetString() == name);
        }

        static JsonElement Diamond(PlayerSession session, string user)
        {
            // Reads the role's ingots from the server state; u1 is alice and u3 is carol in the
            // checks below.
            return session.ServerState().GetProperty("Roles").GetProperty(user).GetProperty("RoleInfo").GetProperty("Diamond");
        }

        [Fact]
        public void GuildCreateApplyAcceptAndDissolve()
        {
            // No social file is copied here; only 蜀汉 is created and 魏武 is added by hand, and the
            // final check expects 魏武 alone.
            PlayerSession session = PlayerSession.From("social-state.json");
            // carol's 50 ingots do not pay for a guild; alice's first try has no name.
            session.Play(As("carol",
                "click Map/Guild",
                "click GuildList/Btn_Create",
                "type CreateGuild/Input_Name 魏武",
                "click CreateGuild/Button",
                "show TipsMsg"));
            // The cost check stops carol before any guild is made.
            Assert.Contains("元宝不足", session.After("show TipsMsg"));
            session.Play(As("alice",
                "click Map/Guild",
                "click GuildList/Btn_Create",
                "click CreateGuild/Button",
                "show TipsMsg",
                "type CreateGuild/Input_Name 蜀汉",
                "type CreateGuild/Input_Description 桃园结义",
                "click CreateGuild/Button",
                "click IconStyle/Btn/Btn3",
                "click GuildIconSetting/Btn_Confirm",
                "click GuildIconSetting/Btn_Confirm",
                "click GuildIconSetting/Btn_Confirm",
                "show MyGuild/GuildInfo",
                "show MyInfo/Job",
                "show Data/Gold"));
            // The name field still shows its hint: refused at once.
            Assert.Contains("请输入公会名称", session.After("show TipsMsg"));
            // Both the name and the third emblem, picked with Btn3, show in the guild info.
            Assert.Contains("公会名称:蜀汉", session.After("show MyGuild/GuildInfo"));
            Assert.Contains("gonghui_icon3", session.After("show MyGuild/GuildInfo"));
            Assert.Contains("职位:会长", session.After("show MyInfo/Job"));
            // alice's ingots end at 0 on screen and on the server, while carol's 50 are untouched.
            Assert.Contains("[label: 0]", session.After("show Data/Gold"));
            Assert.Equal(0, Diamond(session, "u1").GetInt32());
            Assert.Equal(50, Diamond(session, "u3").GetInt32());
            // Btn3 sets the first emblem field to 3 and the other two stay 0.
            Assert.Equal("3,0,0", Guild(session, "蜀汉").GetProperty("Icon").GetString());

            // carol's 魏武 (level 2) is listed too. bob finds 蜀汉 by search, applies, takes it back and
            // applies again; the search result stays the list shown.
            string social = Path.Combine(session.Data, "server", "social.json");
            JsonNode guilds = JsonNode.Parse(File.ReadAllText(social));
            // 魏武 is written straight into social.json between Plays, with carol (r3) as its only
            // member at job 4 and no applies.
            guilds["Guilds"].AsArray().Add(JsonNode.Parse("{\"Id\": \"g9\", \"Name\": \"魏武\", \"Desc\": \"\", \"Icon\": \"1,2,3\", \"CreaterId\": \"r3\", \"Level\": 2, \"Science\": {}, \"Members\": [{\"RoleId\": \"r3\", \"Job\": 4}], \"Applies\": [], \"News\": []}"));
            File.WriteAllText(social, guilds.ToJsonString());
            // bob searches 吴, which finds nothing, then 蜀; he applies to 蜀汉, presses join again to
            // withdraw, and applies once more.
            session.Play(As("bob",
                "click Map/Guild",
                "click GuildList/Btn_Search",
                "type SearchGuild/Input_Search 吴",
                "click SearchGuild/Button",
                "show TipsMsg",
                "click GuildList/Btn_Search",
                "type SearchGuild/Input_Search 蜀",
                "click SearchGuild/Button",
                "click GuildList/ClipView/Panel/ItemRoot/Item(Clone)",
                "click GuildList/Btn_Join",
                "click MsgBox/Btn_Confirm",
                "show Item(Clone)/inviteLabel",
                "show GuildList/ClipView",
                "click GuildList/ClipView/Panel/ItemRoot/Item(Clone)",
                "click GuildList/Btn_Join",
                "show Item(Clone)/inviteLabel",
                "click GuildList/ClipView/Panel/ItemRoot/Item(Clone)",
                "click GuildList/Btn_Join",
                "click MsgBox/Btn_Confirm"));
            Assert.Contains("没有搜索到相关公会", session.After("show TipsMsg"));
            Assert.Contains("(已申请)", session.After("show Item(Clone)/inviteLabel"));
            // After the 蜀 search the list holds only matching guilds, so 魏武 is absent although it
            // exists.
            Assert.DoesNotContain("魏武", session.After("show GuildList/ClipView"));
            // The second join press, with no confirm box, clears the applied mark: join toggles
            // the application.
            Assert.DoesNotContain("(已申请)", session.After("show Item(Clone)/inviteLabel", 2));
            // Withdrawing and reapplying leaves one apply, not two.
            Assert.Single(Guild(session, "蜀汉").GetProperty("Applies").EnumerateArray());

            // alice takes bob in, then dissolves the guild.
            session.Play(As("alice",
                "click Map/Guild",
                "click TabBtns/TabBtn1",
                "click TabBtns/GuildMeber",
                "click Member/Btns/GuildEnroll",
                "click EnrollCheck/ClipView/Panel/ItemRoot/Item(Clone)",
                "click EnrollCheck/Btn_Agree",
                "click MsgBox/Btn_Confirm",
                "show Member/ClipView",
                "click TabBtns/MyGuild",
                "show MyGuild/GuildInfo/Count",
                "click MyGuild/Btns/Leave",
                "click MsgBox/Btn_Confirm",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "show Tab/GuildList"));
            // bob is listed among the members once alice agrees.
            Assert.Contains("赵云迷", session.After("show Member/ClipView"));
            // Two of twenty places: alice and bob.
            Assert.Contains("2 /20", session.After("show MyGuild/GuildInfo/Count"));
            // For the chairman, Leave asks whether to dissolve the guild.
            Assert.Contains("确定要解散公会？", session.After("show MsgBox"));
            // The list screen with its create button shows alice no longer has a guild.
            Assert.Contains("Btn_Create", session.After("show Tab/GuildList"));
            // Dissolving removed 蜀汉 and left carol's 魏武.
            Assert.Equal(new[] { "魏武" }, Social(session).GetProperty("Guilds").EnumerateArray().Select(g => g.GetProperty("Name").GetString()).ToArray());
        }

        [Fact]
        public void GuildLeadersAndLeaving()
        {
            // social-guild.json supplies 魏武 and its three members; the checks below find it by
            // name.
            PlayerSession session = From("social-guild.json");
            // 魏武 (emblem 1,2,3): carol chairman, bob vice-chairman, alice member. carol changes only the
            // emblem's icon. bob may not put out the chairman; he leaves. carol may not leave a guild with
            // members; she dissolves it.
            session.Play(As("carol",
                "click Map/Guild",
                "click TabBtns/TabBtn1",
                "click MyGuild/GuildInfo/Icon",
                "click IconStyle/Btn/Btn5",
                "click GuildIconSetting/Btn_Confirm",
                "click GuildIconSetting/Btn_Confirm",
                "click GuildIconSetting/Btn_Confirm",
                "show MyGuild/GuildInfo/Icon"));
            // Only the first emblem field changes, from 1 to 5; the second and third stay 2 and 3.
            Assert.Equal("5,2,3", Guild(session, "魏武").GetProperty("Icon").GetString());
            Assert.Contains("gonghui_icon5", session.After("show MyGuild/GuildInfo/Icon"));
            Assert.Contains("gonghui_icontext2", session.After("show MyGuild/GuildInfo/Icon"));

            // bob opens the activity tab, tries to put out the first listed member, is refused,
            // and leaves.
            session.Play(As("bob",
                "click Map/Guild",
                "click TabBtns/TabBtn1",
                "click TabBtns/GuildActivity",
                "show TipsMsg",
                "show Tab/Myguild",
                "click TabBtns/GuildMeber",
                "click Member/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Btns/Tick",
                "click MsgBox/Btn_Confirm",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "click TabBtns/MyGuild",
                "click MyGuild/Btns/Leave",
                "click MsgBox/Btn_Confirm",
                "show Tab/GuildList"));
            // The activity tab is not open yet: no activity panel shows.
            Assert.Contains("该系统暂未开放", session.After("show TipsMsg"));
            Assert.DoesNotContain("ActivityContent", session.After("show Tab/Myguild"));
            // The newline and indent match GuildActivity only at the start of an indented line,
            // not where the name sits inside a longer path.
            Assert.DoesNotContain("\n  GuildActivity", session.After("show Tab/Myguild"));
            Assert.Contains("没有权限", session.After("show MsgBox"));
            Assert.Contains("Btn_Create", session.After("show Tab/GuildList"));
            // bob (r2) is gone while carol (r3) and alice (r1) keep their order, so the refused
            // removal changed nothing.
            Assert.Equal(new[] { "r3", "r1" }, Guild(session, "魏武").GetProperty("Members").EnumerateArray().Select(m => m.GetProperty("RoleId").GetString()).ToArray());

            // Leaving as chairman while members remain is refused with a message; the next Leave,
            // confirmed twice, dissolves the guild.
            session.Play(As("carol",
                "click Map/Guild",
                "click TabBtns/TabBtn1",
                "click MyGuild/Btns/Leave",
                "click MsgBox/Btn_Cancel",
                "click MsgBox/Btn_Confirm",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "click MyGuild/Btns/Leave",
                "click MsgBox/Btn_Confirm",
                "click MsgBox/Btn_Confirm",
                "show Tab/GuildList"));
            Assert.Contains("请先移交会长或解散公会", session.After("show MsgBox"));
            Assert.Contains("Btn_Create", session.After("show Tab/GuildList"));
            // Guilds is empty, so dissolving removed 魏武 from the saved list.
            Assert.Empty(Social(session).GetProperty("Guilds").EnumerateArray());
        }
        [Fact]
        public void ChatWorldAndGuildChannelsMaskFilteredWords()
        {
            PlayerSession session = From("social-guild.json");
            // alice is in 魏武, so the guild channel is not covered; "GM" is in filter.txt.
            session.Play(As("alice",
                "click Button_Show",
                "show chat/Sprite_Bg",
                "type Sprite_Bg/Input 你好GM&再见&明天",
                "click Sprite_Bg/Send",
                "click TabBtns/Guild",
                "type Sprite_Bg/Input 魏武集合",
                "click Sprite_Bg/Send",
                "show ShowPanel",
                "click TabBtns/world",
                "show ShowPanel"));
            // Checked right after chat opens, before any message is sent.
            Assert.DoesNotContain("Button_Occlusion", session.After("show chat/Sprite_Bg"));
            // The first ShowPanel capture is the guild tab and the second the world tab, both
            // taken after the two messages were sent.
            string guild = session.After("show ShowPanel"), world = session.After("show ShowPanel", 2);
            Assert.Contains("关羽迷:魏武集合", guild);
            Assert.DoesNotContain("你好", guild);
            // GM is masked as ** while & and the other words pass through; the first message went
            // to world, the tab open when it was sent.
            Assert.Contains("关羽迷:你好**&再见&明天", world);
            // The guild message stays out of the world channel, as the world one stays out of
            // guild.
            Assert.DoesNotContain("魏武集合", world);
        }

        [Fact]
        public void ChatWorldMessageReachesAnotherPlayerInTheGame()
        {
            // bob's Player starts the server; alice's, on its own data folder, finds it answering. bob's chat is open
            // (in the world room) once his Player takes up the show.
            PlayerSession bob = PlayerSession.From("social-state.json"), alice = new PlayerSession();
            // bob's first ShowPanel capture is taken before alice sends, which is why it lacks her
            // message.
            bob.Start(As("bob", "click Button_Show", "show ShowPanel"));
            try
            {
                alice.Play(As("alice", "click Button_Show", "type Sprite_Bg/Input 你好GM", "click Sprite_Bg/Send"));
            }
            finally
            {
                // finally lets bob's session finish even when alice's Play throws; the wait gives
                // her message time to arrive before his second capture.
                bob.Play("wait 1", "show ShowPanel");
            }
            Assert.DoesNotContain("你好", bob.After("show ShowPanel"));
            // bob receives the filtered text, with GM masked as in the single-player chat test.
            Assert.Contains("关羽迷:你好**", bob.After("show ShowPanel", 2));
        }
    }
}
