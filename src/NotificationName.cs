/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class NotificationName
{
    public const string CLOSE_FORGE = "CLOSE_FORGE";
    public const string FRIEND_ADD_AID = "FRIEND_ADD_AID";
    public const string OPEN_BUYGOLD_VIEW = "OPEN_BUYGOLD_VIEW";
    public const string OPEN_FRIEND = "OPEN_FRIEND";
    public const string UPDATE_FRIEND = "UPDATE_FRIEND";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
