/// <summary>
/// Holds only the nested ItemType enum, whose single value is 55.
/// </summary>
public class Item
{
    // 元宝/金币流水类型 (StatisticsManager.GoldType/CoinType)
    public enum ItemType
    {
        ShopBuy = 55,
    }
}
