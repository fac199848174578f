/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class GameCmd
{
    public const string OPEN_BATTLE = "OPEN_BATTLE";
    public const string UP_FIGHT = "UP_FIGHT";
}
