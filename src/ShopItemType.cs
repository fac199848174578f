// 商店类型: also indexes Language.ShopTypeIcon
public enum ShopItemType
{
    CoinNum,
    DiamondNum,
    LilianNum,
    WinNum,
    PointNum,
    Vip5Num,
    Vip8Num,
}
