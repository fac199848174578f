using ProtoBuf;

[ProtoContract]
public partial class CardsAbuteValueConfig:ConfigBaseItem
{
   /// <summary>
    /// 攻击基础标准值
    /// </summary>
	[ProtoMember(2)]
	public int StandardAttack{ get; set; }
	/// <summary>
	/// 普通法术力基础标准值
	/// </summary>
	[ProtoMember(3)]
	public int StandardMethod { get; set; }
	/// <summary>
	/// 技能法术力基础标准值
	/// </summary>
	[ProtoMember(4)]
	public int StandardSkillMethod { get; set; }
	/// <summary>
	/// 生命基础标准值
	/// </summary>
	[ProtoMember(5)]
	public int StandardLife { get; set; }
    /// <summary>
	/// 防御基础标准值
	/// </summary>
	[ProtoMember(6)]
	public int StandardDefense { get; set; }
	/// <summary>
	/// 破甲基础标准值
	/// </summary>
	[ProtoMember(7)]
	public int StandardSunderArmor { get; set; }
	/// <summary>
	/// 暴击几率基础标准值
	/// </summary>
	[ProtoMember(8)]
	public int StandardCrit { get; set; }
	/// <summary>
    /// 抗暴基础标准值
    /// </summary>
	[ProtoMember(9)]
	public int StandardAntiknock { get; set; }
	/// <summary>
    /// 命中率基础标准值
    /// </summary>
	[ProtoMember(10)]
	public int StandardHit { get; set; }
	/// <summary>
    /// 闪避基础标准值
    /// </summary>
	[ProtoMember(11)]
	public int StandardDodge { get; set; }
}
