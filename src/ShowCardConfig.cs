using ProtoBuf;

/// <summary>
/// 玩家喜好配置文件
/// </summary>
[ProtoContract]
public class ShowCardConfig : ConfigBaseItem
{
    /// <summary>
    /// Public parameterless constructor, so deserialization and callers can create empty instances.
    /// </summary>
    public ShowCardConfig() { }

	/// <summary>
	/// 五星卡牌
	/// </summary>
	[ProtoMember(2)]
	public string Point5Hero { get; set; }
	/// <summary>
	/// 四星卡牌
	/// </summary>
	[ProtoMember(3)]
	public string Point4Hero { get; set; }
	/// <summary>
    /// 三星卡牌
	/// </summary>
	[ProtoMember(4)]
	public string Point3Hero { get; set; }

}
