using ProtoBuf;

[ProtoContract]
public partial class CardsQualityDataConfig
{
    #region define
    /// <summary>
    /// 卡牌品质
    /// </summary>
	[ProtoMember(1)]
	public int Quality { get; set; }
	/// <summary>
    /// 攻击初始值
    /// </summary>
	[ProtoMember(2)]
    public double AttackInit { get; set; }
    /// <summary>
    /// 普通法术力初始值
    /// </summary>
	[ProtoMember(3)]
	public double MethodInit { get; set; }
	/// <summary>
	/// 技能法术力初始值
	/// </summary>
	[ProtoMember(4)]
	public double SkillMethodInit { get; set; }
	/// <summary>
	/// 生命初始值
	/// </summary>
	[ProtoMember(5)]
	public double LifeInit { get; set; }
	/// <summary>
	/// 防御初始值
	/// </summary>
	[ProtoMember(6)]
	public double DefenseInit { get; set; }
	/// <summary>
	/// 破甲初始值
	/// </summary>
	[ProtoMember(7)]
	public double SunderArmorInit { get; set; }
	/// <summary>
	/// 暴击初始值
	/// </summary>
	[ProtoMember(8)]
	public double CritInit { get; set; }
	/// <summary>
    /// 抗暴初始值
    /// </summary>
	[ProtoMember(9)]
	public double AntiknockInit { get; set; }
	/// <summary>
    /// 命中初始值
    /// </summary>
	[ProtoMember(10)]
	public double HitInit { get; set; }
	/// <summary>
    /// 闪避初始值
    /// </summary>
	[ProtoMember(11)]
	public double DodgeInit { get; set; }
	/// <summary>
	/// 攻击时间
	/// </summary>
	[ProtoMember(12)]
	public double AttackTime { get; set; }
	/// <summary>
    /// 卡牌等级攻击成长值
    /// </summary>
	[ProtoMember(13)]
	public double AttackAdd { get; set; }
	/// <summary>
    /// 卡牌等级法术力成长值
    /// </summary>
	[ProtoMember(14)]
	public double MethodAdd { get; set; }
	/// <summary>
    /// 卡牌等级生命成长值
    /// </summary>
	[ProtoMember(15)]
	public double LifeAdd { get; set; }
	/// <summary>
    /// 卡牌等级防御成长值
    /// </summary>
	[ProtoMember(16)]
	public double DefenseAdd { get; set; }
	/// <summary>
	/// 回合恢复生命百分比
	/// </summary>
	[ProtoMember(17)]
	public double RecoveryPpercentage { get; set; }
    /// <summary>
    /// 自动吸收百分比
    /// </summary>
	[ProtoMember(18)]
	public double PercentageAbsorption { get; set; }
	/// <summary>
	/// 暴击伤害
	/// </summary>
	[ProtoMember(19)]
	public double CritHit { get; set; }
	/// <summary>
	/// 暴击修正
	/// </summary>
	[ProtoMember(20)]
	public double CritRateCorrection { get; set; }
	/// <summary>
	/// 闪避修正
	/// </summary>
	[ProtoMember(21)]
	public double DodgeRateCorrection { get; set; }
	/// <summary>
	/// 闪避伤害修正
	/// </summary>
	[ProtoMember(22)]
	public double AvoidInjuryRateCorrection { get; set; }
    /// <summary>
    /// 统率力
    /// </summary>
	[ProtoMember(23)]
	public int Leadership { get; set; }
    /// <summary>
    /// 性价比（贡献值)
    /// </summary>
	[ProtoMember(24)]
	public int Worth { get; set; }
    /// <summary>
    /// 级数提升等级影响
    /// </summary>
	[ProtoMember(25)]
	public int SkillCaptainLevel { get; set; }
    /// <summary>
    /// 升级所需基础经验
    /// </summary>
	[ProtoMember(26)]
	public int BaseExp { get; set; }
    /// <summary>
    /// 最大等级
    /// </summary>
	[ProtoMember(27)]
	public int MaxLv { get; set; }
    /// <summary>
    /// 技能击杀
    /// </summary>
	[ProtoMember(28)]
    public SkillKillConfig SkillKill { get; set; }
    /// <summary>
    /// 技能级数提高
    /// </summary>
	[ProtoMember(29)]
    public SkillCaptainConfig SkillCaptain { get; set; }
    /// <summary>
    /// 级数提高副技能
    /// </summary>
	[ProtoMember(30)]
	public SkillViceConfig SkillVice;
	/// <summary>
    /// 装备格开启数量
    /// </summary>
	[ProtoMember(31)]
	public int EquipmentCount { get; set; }
	/// <summary>
	/// 装备格子的最大数量
	/// </summary>
	[ProtoMember(32)]
	public int MaxEquipmentCount
	{
		// Kept as a protobuf-net property under tag 32; the tag number, not the name, is what the
		// wire format matches on, so renumbering breaks existing data.
		get;
		set;
	}
	#endregion

	#region function
	/// <summary>
	/// Shallow copy: SkillKill, SkillCaptain and SkillVice stay shared with the original, so
	/// editing them through the clone changes both. Value fields such as Quality or LifeInit are
	/// copied independently.
	/// </summary>
	public object Clone ()
	{
		return this.MemberwiseClone ();
	}
	#endregion
}

/// <summary>
/// 卡牌等级战场数值配置
/// </summary>
[ProtoContract]
public partial class CardsBattleConfig
{
    #region define
    /// <summary>
    /// 攻击
    /// </summary>
	[ProtoMember(1)]
	public double Attack { get; set; }
	/// <summary>
	/// 攻击时间
	/// </summary>
	[ProtoMember(2)]
	public double AttackTime { get; set; }
	/// <summary>
    /// 普通法术力
    /// </summary>
	[ProtoMember(3)]
	public double Method { get; set; }
	/// <summary>
    /// 生命值
    /// </summary>
	[ProtoMember(4)]
	public double Life { get; set; }
	/// <summary>
    /// 防御
    /// </summary>
	[ProtoMember(5)]
	public double Defense { get; set; }
	/// <summary>
    /// 破甲
    /// </summary>
	[ProtoMember(6)]
	public double SunderArmor { get; set; }
	/// <summary>
    /// 暴击机率
    /// </summary>
	[ProtoMember(7)]
	public double Crit { get; set; }
	/// <summary>
    /// 抗暴
    /// </summary>
	[ProtoMember(8)]
	public double Antiknock { get; set; }
	/// <summary>
    /// 命中率
    /// </summary>
	[ProtoMember(9)]
	public double Hit { get; set; }
	/// <summary>
    /// 闪避
    /// </summary>
	[ProtoMember(10)]
	public double Dodge { get; set; }
	/// <summary>
    /// 卡牌吸收伤害
    /// </summary>
	[ProtoMember(11)]
	public double Absorption { get; set; }
    /// <summary>
    /// 卡牌吸收伤害百分比
    /// </summary>
	[ProtoMember(12)]
	public double PercentageAbsorption { get; set; }
	/// <summary>
	/// 暴击伤害增加百分比（加成）
	/// </summary>
	[ProtoMember(13)]
	public double CritHit { get; set; }
	/// <summary>
	/// 暴击修正
	/// </summary>
	[ProtoMember(14)]
	public double CritRateCorrection { get; set; }
	/// <summary>
	/// 闪避修正
	/// </summary>
	[ProtoMember(15)]
	public double DodgeRateCorrection { get; set; }
	/// <summary>
	/// 闪避伤害减免修正
	/// </summary>
	[ProtoMember(16)]
	public double AvoidInjuryRateCorrection { get; set; }
	/// <summary>
    /// 回合恢复生命
    /// </summary>
	[ProtoMember(17)]
	public double RecoveryPpercentage { get; set; }
	#endregion
}
