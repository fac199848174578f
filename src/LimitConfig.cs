/*
 * Feature-unlock configuration that maps its inherited _id string to a LimitIdEum value through
 * GetLimitId. Discribe is its only serialized field of its own.
 */
using ProtoBuf;

/// <summary>
/// 功能开启的配置
/// </summary>
[ProtoContract]
public class LimitConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public string Discribe { get; set; }

    /// <summary>
    /// Matches the exact _id string, so "2010" yields Jjc; an id with extra spaces or leading zeros
    /// matches no listed case.
    /// </summary>
    public LimitIdEum GetLimitId()
    {
        switch (_id)
        {
            case "7010":
                return LimitIdEum.DailyTask;
            case "3010":
                return LimitIdEum.Floor;
            case "6010":
                return LimitIdEum.Friend;
            case "5020":
                return LimitIdEum.GoToEnemy;
            case "1010":
                return LimitIdEum.Helper;
            case "2010":
                return LimitIdEum.Jjc;
            case "4010":
                return LimitIdEum.LimitStage;
            case "5010":
                return LimitIdEum.StrongeEnemy;
            case "8010":
                return LimitIdEum.Talent;
            case "9010":
                return LimitIdEum.Sociaty;
            case "5030":
                return LimitIdEum.HardStage;
            case "5040":
                return LimitIdEum.LiLian;
            case "6020":
                return LimitIdEum.TeJiUpgrateCard;
            case "6030":
                return LimitIdEum.ShenJiUpgrateCard;
            case "6031":
                return LimitIdEum.FightSpeedUp2;
            case "6032":
                return LimitIdEum.FightSpeedUp3;
            case "6033":
                return LimitIdEum.FightAuto;
            case "6034":
                return LimitIdEum.FightRanking;
            case "6035":
                return LimitIdEum.FengDiOpen;
            // Any unlisted id, including null, falls to FightAuto, the same value as "6033", so
            // callers cannot tell an unknown id from that feature.
            default:
                return LimitIdEum.FightAuto;
        }
    }
}
