/// <summary>
/// Notification names; each value is the name itself, the same string other senders and listeners use.
/// </summary>
public class MsgConst
{
    public const string ADD_BATTILE_GUILD = "ADD_BATTILE_GUILD";
    public const string ADD_EQUIMENT_GUILD = "ADD_EQUIMENT_GUILD";
    public const string ADD_FIGHT_GUILD = "ADD_FIGHT_GUILD";
    /// <summary>
    /// The value keeps the name's exact casing, its lowercase last letter included; a sender or
    /// listener spelling it any other way names a different notification.
    /// </summary>
    public const string ADD_GUILD_SKILl = "ADD_GUILD_SKILl";
    public const string CLOSE_EMBATTLE = "CLOSE_EMBATTLE";
    public const string CLOSE_EquipDetail = "CLOSE_EquipDetail";
    public const string OPEN_EMBATTLE = "OPEN_EMBATTLE";
    public const string OPEN_EquipDetail = "OPEN_EquipDetail";
    public const string OPEN_NEWSHOP = "OPEN_NEWSHOP";
    public const string OPEN_STORE = "OPEN_STORE";
    public const string REFRESH_EMBATTLE = "REFRESH_EMBATTLE";
    public const string UPDATE_EquipBag = "UPDATE_EquipBag";
    public const string UPDATE_PartEquip_BAG = "UPDATE_PartEquip_BAG";
    /// <summary>
    /// The same string as UPDATE_ROLE_INFO in EventManager, GameEvent, GameEventKey, GameNotify and
    /// NotificationName, so a notification sent under any of these reaches listeners registered
    /// under the others.
    /// </summary>
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
}
