// 金币流水类型 (StatisticsManager.CoinType)
public enum MoneyCostType
{
    Account_Reward_receive = 3,
}
