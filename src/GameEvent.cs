/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class GameEvent
{
    public const string CLOSE_LOGIN = "CLOSE_LOGIN";
    public const string OPEN_GUID = "OPEN_GUID";
    public const string OPEN_LOGIN = "OPEN_LOGIN";
    public const string SHOWSELECT = "SHOWSELECT";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
