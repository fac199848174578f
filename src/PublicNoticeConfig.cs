using ProtoBuf;

/// <summary>
/// 公告配置项
/// </summary>
[ProtoContract]
public partial class PublicNoticeConfig:ConfigBaseItem
{
    #region function

    #endregion

    #region define
    /// <summary>
    /// 标题
    /// </summary>
	[ProtoMember(2)]
	public string Title { get; set; }
	/// <summary>
	/// 发布者
	/// </summary>
	[ProtoMember(3)]
	public string CoinName { get; set; }
	/// <summary>
    /// 公告内容
    /// </summary>
	[ProtoMember(4)]
	public string Content { get; set; }

    #endregion
}
