// 功能开启id: each value is the LimitConfig id that LimitConfig.GetLimitId maps to it
public enum LimitIdEum
{
    Helper = 1010,
    Jjc = 2010,
    Floor = 3010,
    LimitStage = 4010,
    StrongeEnemy = 5010,
    GoToEnemy = 5020,
    HardStage = 5030,
    LiLian = 5040,
    Friend = 6010,
    TeJiUpgrateCard = 6020,
    ShenJiUpgrateCard = 6030,
    FightSpeedUp2 = 6031,
    FightSpeedUp3 = 6032,
    FightAuto = 6033,
    FightRanking = 6034,
    FengDiOpen = 6035,
    DailyTask = 7010,
    Talent = 8010,
    Sociaty = 9010,
}
