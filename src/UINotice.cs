/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class UINotice
{
    public const string CLOSE_CHARACTAR = "CLOSE_CHARACTAR";
    public const string OPEN_CHARACTAR = "OPEN_CHARACTAR";
    public const string OPEN_SELLCARD = "OPEN_SELLCARD";
    public const string UPDATE_BAG = "UPDATE_BAG";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
    public const string UPDATE_ZHULING_BAG = "UPDATE_ZHULING_BAG";
}
