// 抽卡类型: StoreGetCardView casts the ints 2, 4, 5, 6, 7 to it
public enum GetNewCardType
{
    Point = 0,
    Point10 = 1,
    Diamond = 2,
    Diamond10 = 3,
    ProbDiamond = 4,
    ProbDiamond10 = 5,
    Coin = 6,
    Coin10 = 7,
}
