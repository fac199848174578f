// 公会捐献类型
public enum SociatyDonationType
{
    /// <summary>
    /// Coin is 0 and Diamond is 1, as stored in SociatyDonationConfig.Type.
    /// </summary>
    Coin,
    Diamond,
}
