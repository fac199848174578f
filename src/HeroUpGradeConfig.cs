using ProtoBuf;

/// <summary>
/// 缓存卡牌提升的配置
/// </summary>
[ProtoContract]
public class HeroUpGradeConfig : ConfigBaseItem{
    
    /// <summary>
    /// Cached HP and attack gains for one card upgrade.
    /// </summary>
    [ProtoMember(2)]
    public int HpDelt;//增加生命
    [ProtoMember(3)]
    public int AtkDelt;//增加攻击力
}
