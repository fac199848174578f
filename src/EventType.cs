// 金币流水类型 (StatisticsManager.CoinType)
public enum EventType
{
    CREATESOCIATY = 58,
}
