// 元宝流水类型 (StatisticsManager.GoldType)
public enum DiamondCostType
{
    Account_Reward_receive = 3,
}
