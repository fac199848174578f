/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class ConstValues
{
    public const string CLOSE_NATIONAL_VIEW = "CLOSE_NATIONAL_VIEW";
    public const string OPEN_EMBATTLE = "OPEN_EMBATTLE";
    public const string OPEN_NATIONAL_VIEW = "OPEN_NATIONAL_VIEW";
    public const string UPDATE_COUNTRYFIELDCONFIG = "UPDATE_COUNTRYFIELDCONFIG";
    public const string UPDATE_ROLEFIELDCONFIG = "UPDATE_ROLEFIELDCONFIG";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
