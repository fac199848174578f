// 武将定位: the int HeroType of CardsBaseDataConfig
public enum HeroType
{
    /// <summary>
    /// weidin is 0 and each later name is one more, so an int HeroType of 3 is RoudunHeight.
    /// </summary>
    weidin,
    RoudunLow,
    RoudunNormal,
    RoudunHeight,
    FuzhuLow,
    FuzhuNormal,
    Fuzhuheight,
    QungongLow,
    QungongNormal,
    QungongHeight,
    ZhiliaoLow,
    ZhiliaoNormal,
    ZhiliaoHeight,
    MengjiangLow,
    MengjiangNormal,
    MengjiangHeight,
}
