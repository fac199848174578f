/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class NotificationConst
{
    public const string OPEN_MAIL = "OPEN_MAIL";
    public const string OPEN_NOTICE = "OPEN_NOTICE";
}
