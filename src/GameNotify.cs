/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class GameNotify
{
    public const string OPEN_DUP = "OPEN_DUP";
    public const string OPEN_NEWVALENT = "OPEN_NEWVALENT";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
