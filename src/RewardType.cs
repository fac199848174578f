// 奖励类型
public enum RewardType
{
    /// <summary>
    /// Values count from 0 in order, so Exp is 0 and Multi is 16.
    /// </summary>
    Exp,
    Coin,
    SP,
    Diamond,
    Fatigue,
    WinCount,
    LiLian,
    Point,
    CardDic,
    FragDic,
    ZhuLingStone,
    Equip,
    EquipFrag,
    Level,
    Leadership,
    LvExp,
    Multi,
}
