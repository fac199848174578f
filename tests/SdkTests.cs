using System.IO;
using Xunit;

namespace Tests
{
    // The SDK builds (--sdk NAME) beyond AnySDK's sign-in (SettingsTests).
    public class SdkTests
    {
        [Fact]
        public void UcSignInRefusedByTheServerGoesBackToUcsLogin()
        {
            PlayerSession session = new PlayerSession { Options = new[] { "--sdk", "UC" } };
            session.Play("gui", "click GameEnter", "show Login(Clone)/Tab", "gui", "gui UC登录", "gui");
            Assert.DoesNotContain("UC登录", session.After("gui"));
            // UCSDKControl.LoginCallBack2 reads the server's refusal and opens UC's login again; signing in from it is refused again.
            Assert.Contains("GameEnter", session.After("show Login(Clone)/Tab"));
            Assert.Contains("UC登录", session.After("gui", 2));
            Assert.Contains("UC登录", session.After("gui", 4));
            // Nothing signed in: the game server never saw a login.
            string state = Path.Combine(session.Data, "server", "state.json");
            Assert.True(!File.Exists(state) || session.ServerState().GetProperty("Users").GetArrayLength() == 0);
        }
    }
}
