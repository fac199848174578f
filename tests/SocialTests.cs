using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    // Friends, guild and chat, played from the main screen by the three finished-tutorial accounts
    // of social-state.json: alice (关羽迷), bob (赵云迷), carol (张飞迷, 50 ingots).
    public class SocialTests
    {
        static string[] As(string account, params string[] commands)
        {
            return new[] { "click GameEnter", "type Account/Input " + account, "click Btn/Login", "wait 3" }.Concat(commands).ToArray();
        }

        static JsonElement Social(PlayerSession session)
        {
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(session.Data, "server", "social.json"))).RootElement;
        }

        static string[] Ids(JsonElement list)
        {
            return list.EnumerateArray().Select(e => e.GetString()).ToArray();
        }

        [Fact]
        public void FriendsInviteByNickAcceptAndRemove()
        {
            PlayerSession session = PlayerSession.From("social-state.json");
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
            Assert.DoesNotContain("关羽迷", strangers);
            Assert.Contains("该玩家不存在", session.After("show MsgBox"));
            Assert.Contains("不能添加自己为好友", session.After("show MsgBox", 2));
            Assert.Contains("请求已发送", session.After("show TipsMsg"));

            session.Play(As("carol",
                "click Menu/Item3",
                "click TabBtns/FriendFind",
                "type FriendFind/InputName 赵云迷",
                "click FriendFind/Btn_Comfirm"));
            Assert.Equal(new[] { "r1", "r3" }, Ids(Social(session).GetProperty("Friends").GetProperty("r2").GetProperty("Invites")));

            // bob takes alice and turns carol away, then removes alice again.
            session.Play(As("bob",
                "click Menu/Item3",
                "click TabBtns/FriendReq",
                "show Tab/FriendReq",
                "click FriendReq/Panel/ItemRoot/Item(Clone)",
                "click FriendReq/Btn_Confirm",
                "show Tab/FriendReq",
                "click FriendReq/Panel/ItemRoot/Item(Clone)",
                "click FriendReq/Btn_Refuse",
                "click TabBtns/Friend",
                "show Friend"));
            Assert.Contains("张飞迷", session.After("show Tab/FriendReq"));
            Assert.DoesNotContain("关羽迷", session.After("show Tab/FriendReq", 2));
            Assert.Contains("关羽迷", session.After("show Friend"));
            Assert.Contains("1/20", session.After("show Friend"));
            JsonElement friends = Social(session).GetProperty("Friends");
            Assert.Equal(new[] { "r1" }, Ids(friends.GetProperty("r2").GetProperty("Friends")));
            Assert.Equal(new[] { "r2" }, Ids(friends.GetProperty("r1").GetProperty("Friends")));
            Assert.Empty(Ids(friends.GetProperty("r2").GetProperty("Invites")));

            session.Play(As("bob",
                "click Menu/Item3",
                "click Tab/Friend/Panel/ItemRoot/Item(Clone)",
                "click Btn/Delete",
                "click MsgBox/Btn_Confirm",
                "show Friend"));
            Assert.DoesNotContain("关羽迷", session.After("show Friend"));
            friends = Social(session).GetProperty("Friends");
            Assert.Empty(Ids(friends.GetProperty("r1").GetProperty("Friends")));
            Assert.Empty(Ids(friends.GetProperty("r2").GetProperty("Friends")));
        }
    }
}
