// 公会职位
public enum SociatyMemberJob
{
    /// <summary>
    /// Normal is 0, counting up in order to Chairman at 4.
    /// </summary>
    Normal,
    Members,
    Eliter,
    Vice_Chairman,
    Chairman,
}
