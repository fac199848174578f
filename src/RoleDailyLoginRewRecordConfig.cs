/*
 * Stores a per-key map of daily reward states and packs a month, a day and a total-day count into
 * the single serialized int RecordRewardDays.
 */
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 玩家记录状态
/// </summary>
[ProtoContract]
public class RoleDailyLoginRewRecordConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public Dictionary<int,DailyRewardType > DailiyRewRecordsDic = new Dictionary<int,DailyRewardType >();//记录状态

    [ProtoMember(19)]
    public int RecordRewardDays { get; set; }//月

    /// <summary>
    ///  存储领取金额是时间
    /// </summary>
    /// <param name="month"></param>
    /// <param name="day"></param>
    public void SetRecordRewardDays( int month, int day, int totalday)
    {
        // Month 3, day 15 and totalday 7 give 30000 + 1500 + 7 = 31507; day and totalday must stay
        // within 0–99 or they spill into the next field.
        RecordRewardDays = month * 10000 + day * 100 + totalday;
    }


    public int GetRewardMonth()
    {
        // 31507 / 10000 = 3.
        return RecordRewardDays/10000;
    }

    public int GetRewardDay()
    {
        // 31507 / 100 = 315, and 315 % 100 = 15.
        return (RecordRewardDays / 100) % 100;
    }
    
    public int GetRewardTotalDay()
    {
        // 31507 % 100 = 7.
        return RecordRewardDays % 100;
    }
}
