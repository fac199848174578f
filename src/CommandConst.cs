/// <summary>
/// The screen-opening notification names of CommandConst; the other part is in MainUIMediator.cs.
/// </summary>
public partial class CommandConst
{
    /// <summary>
    /// Each value is its own name, spelled and cased exactly as written, including
    /// OPEN_EXPERICENCE_VIEW, OPEN_Rank and Open_Boss; a listener must use the identical string to
    /// match.
    /// </summary>
    public const string OPEN_BATTLE = "OPEN_BATTLE";
    public const string OPEN_BIGWHEEL_VIEW = "OPEN_BIGWHEEL_VIEW";
    public const string OPEN_BUYGOLD_VIEW = "OPEN_BUYGOLD_VIEW";
    public const string OPEN_BUYTILI_VIEW = "OPEN_BUYTILI_VIEW";
    public const string OPEN_CHALLENGE = "OPEN_CHALLENGE";
    public const string OPEN_DUP = "OPEN_DUP";
    public const string OPEN_EXPERICENCE_VIEW = "OPEN_EXPERICENCE_VIEW";
    public const string OPEN_GUID = "OPEN_GUID";
    public const string OPEN_LOGINAWARD = "OPEN_LOGINAWARD";
    public const string OPEN_MAIL = "OPEN_MAIL";
    /// <summary>
    /// Holds the same string as ConstValues.OPEN_NATIONAL_VIEW, so either constant reaches the same
    /// listeners; OPEN_NEWVALENT, OPEN_NOTELING_VIEW and OPEN_STORE match CustomEvent's constants
    /// in the same way.
    /// </summary>
    public const string OPEN_NATIONAL_VIEW = "OPEN_NATIONAL_VIEW";
    public const string OPEN_NEWACTIVITY = "OPEN_NEWACTIVITY";
    public const string OPEN_NEWSHOP = "OPEN_NEWSHOP";
    public const string OPEN_NEWVALENT = "OPEN_NEWVALENT";
    public const string OPEN_NOTELING_VIEW = "OPEN_NOTELING_VIEW";
    public const string OPEN_NOTICE = "OPEN_NOTICE";
    public const string OPEN_NOTICE_VIEW = "OPEN_NOTICE_VIEW";
    public const string OPEN_Rank = "OPEN_Rank";
    public const string OPEN_STORE = "OPEN_STORE";
    public const string OPEN_VIP_VIEW = "OPEN_VIP_VIEW";
    public const string Open_Boss = "Open_Boss";
}
