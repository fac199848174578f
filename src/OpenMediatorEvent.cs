/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class OpenMediatorEvent
{
    public const string CLOSE_GUILD_DETAIL = "CLOSE_GUILD_DETAIL";
    public const string OPEN_GUILD_DETAIL = "OPEN_GUILD_DETAIL";
    public const string OPEN_GUILD_ICON_SETTING = "OPEN_GUILD_ICON_SETTING";
}
