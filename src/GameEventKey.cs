/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class GameEventKey
{
    public const string CLOSE_VIP_VIEW = "CLOSE_VIP_VIEW";
    public const string OPEN_VIP_VIEW = "OPEN_VIP_VIEW";
    public const string REFRESH_CHARGE = "REFRESH_CHARGE";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
