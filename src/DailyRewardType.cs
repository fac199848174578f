// 每日登录奖励状态
public enum DailyRewardType
{
    /// <summary>
    /// As the first member, this is the value (0) of any DailyRewardType field that was never
    /// assigned.
    /// </summary>
    UnAllocated,
    UnReward,
    Rewarded,
}
