/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class UiNotifyConst
{
    public const string CLOSE_CHALLENGE = "CLOSE_CHALLENGE";
    public const string OPEN_ArenaRank = "OPEN_ArenaRank";
    public const string OPEN_CHALLENGE = "OPEN_CHALLENGE";
    public const string OPEN_EMBATTLE = "OPEN_EMBATTLE";
    public const string REFRESH_CHALLENGE = "REFRESH_CHALLENGE";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
