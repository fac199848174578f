/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class NotiConst
{
    /// <summary>
    /// Each value is compared as an exact string. Changing the spelling or case of one constant
    /// alone would stop its senders and listeners matching.
    /// </summary>
    public const string ADD_FIGHT_GUILD = "ADD_FIGHT_GUILD";
    public const string ADD_MAINREWARD_GUILD = "ADD_MAINREWARD_GUILD";
    /// <summary>
    /// Pairs with OPEN_EXPERICENCE_VIEW; both keep this spelling in their value.
    /// </summary>
    public const string CLOSE_EXPERICENCE_VIEW = "CLOSE_EXPERICENCE_VIEW";
    public const string CLOSE_EquipBag = "CLOSE_EquipBag";
    public const string OPEN_BATTLE = "OPEN_BATTLE";
    public const string OPEN_CARD_SKILL = "OPEN_CARD_SKILL";
    public const string OPEN_CHALLENGE = "OPEN_CHALLENGE";
    public const string OPEN_CHARACTAR = "OPEN_CHARACTAR";
    /// <summary>
    /// Mixed case is part of the name, so this value differs from an all-capitals one.
    /// </summary>
    public const string OPEN_Compound = "OPEN_Compound";
    public const string OPEN_DEBRIS_BAG = "OPEN_DEBRIS_BAG";
    public const string OPEN_DUP = "OPEN_DUP";
    public const string OPEN_EMBATTLE = "OPEN_EMBATTLE";
    public const string OPEN_EXPERICENCE_VIEW = "OPEN_EXPERICENCE_VIEW";
    public const string OPEN_EquipBag = "OPEN_EquipBag";
    public const string OPEN_EquipDetail = "OPEN_EquipDetail";
    /// <summary>
    /// Same string as NotificationName.OPEN_FRIEND, so a notification sent with either constant
    /// reaches listeners registered with the other.
    /// </summary>
    public const string OPEN_FRIEND = "OPEN_FRIEND";
    public const string OPEN_GUID = "OPEN_GUID";
    public const string OPEN_NEWSHOP = "OPEN_NEWSHOP";
    public const string OPEN_NEWVALENT = "OPEN_NEWVALENT";
    public const string OPEN_NOTELING_VIEW = "OPEN_NOTELING_VIEW";
    public const string OPEN_STORE = "OPEN_STORE";
    public const string OPEN_TASK = "OPEN_TASK";
    public const string OPEN_UPGRADE = "OPEN_UPGRADE";
    /// <summary>
    /// Also mixed case; listeners must register this exact string.
    /// </summary>
    public const string Open_Boss = "Open_Boss";
    public const string UPDATE_EquipBag = "UPDATE_EquipBag";
    /// <summary>
    /// Same string as NotificationName.UPDATE_ROLE_INFO, so both constants reach the same
    /// listeners.
    /// </summary>
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
    public const string UPDATE_TASK = "UPDATE_TASK";
}
