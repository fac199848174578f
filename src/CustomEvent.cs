/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class CustomEvent
{
    public const string OPEN_CHARACTAR = "OPEN_CHARACTAR";
    public const string OPEN_NEWVALENT = "OPEN_NEWVALENT";
    public const string OPEN_NOTELING_VIEW = "OPEN_NOTELING_VIEW";
    public const string OPEN_STORE = "OPEN_STORE";
}
