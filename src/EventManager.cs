/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class EventManager
{
    public const string ADD_EVOlE_GUILD = "ADD_EVOlE_GUILD";
    public const string CLOSE_FORGE = "CLOSE_FORGE";
    public const string OPEN_EVOLVE = "OPEN_EVOLVE";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
