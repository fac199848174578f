using ProtoBuf;

[ProtoContract]
public partial class RoleGetCardRecordConfig:ConfigBaseItem
{
    /// <summary>
    /// Tick fields default to 0, so a new record has no previous purchase time to measure the free
    /// interval from.
    /// </summary>
    public RoleGetCardRecordConfig()
    {

    }
    /// <summary>
    /// 上次购买规定卡牌所传入的时间
    /// </summary>
    [ProtoMember(1)]
    public long LastGetDiamondCardTick = 0;


    /// <summary>
    /// 上次购买随机钻石卡牌所传入的时间
    /// </summary>
    [ProtoMember(2)]
    public long LastGetProbDiamodCardTick = 0;
    /// <summary>
    /// 上次购买金币卡牌所传入的时间
    /// </summary>
    [ProtoMember(3)]
    public long LastGetCoinCardTick = 0;

    /// <summary>
    /// 指定钻石卡牌免费时间间隙(小时）
    /// </summary>
    [ProtoMember(11)]
    public int GetDiamondCardFreeHour;

    /// <summary>
    /// 随机钻石卡牌免费购买时间间隙（小时）
    /// </summary>
    [ProtoMember(12)]
    public int GetProbDiamondCardFreeHour;

    /// <summary>
    /// 金币卡牌免费购买时间间隙
    /// </summary>
    [ProtoMember(13)]
    public int GetCoinCardFreeMin;

    /// <summary>
    /// 每日最大免费购买次数
    /// </summary>
    [ProtoMember(15)]
    public int MaxFreeDailyCoinCount = 0;

    /// <summary>
    /// 当日使用的免费购买次数
    /// </summary>
    [ProtoMember(16)]
    public int CurFreeDailyCoinCount = 0;
}
