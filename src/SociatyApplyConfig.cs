using ProtoBuf;

/// <summary>
/// 负责显示的公会申请列表
/// </summary>
[ProtoContract]
public class SociatyApplyConfig : ConfigBaseItem
{
    /// <summary>
    /// 玩家的等级
    /// </summary>
    [ProtoMember(2)]
    public int Level;

    /// <summary>
    /// 时间
    /// </summary>
    [ProtoMember(3)]
    public long ApplyTime;

    /// <summary>
    /// 玩家的名字
    /// </summary>
    [ProtoMember(4)]
    public string Name;

    /// <summary>
    /// 玩家的Id
    /// </summary>
    [ProtoMember(5)]
    public string PlayId;

    /// <summary>
    /// 被申请公会的Id
    /// </summary>
    [ProtoMember(6)]
    public string ApplySociatyId;
}
