using ProtoBuf;



/// <summary>
/// 在公会内提现展示的数据
/// </summary>
[ProtoContract]
public class SociatyMemberConfig : ConfigBaseItem
{
    /// <summary>
    /// 玩家等级
    /// </summary>
    [ProtoMember(2)]
    public int Level;

    /// <summary>
    /// 贡献值
    /// </summary>
    [ProtoMember(3)]
    public int Contribution;

    /// <summary>
    /// 加入时间
    /// </summary>
    [ProtoMember(4)]
    public long JoinTime;

    /// <summary>
    /// 职务
    /// </summary>
    [ProtoMember(5)]
    public SociatyMemberJob Job;

    /// <summary>
    /// 名字
    /// </summary>
    [ProtoMember(6)]
    public string Name;

    /// <summary>
    /// 上次登陆时间
    /// </summary>
    [ProtoMember(7)]
    public long LastLoginTime;

    /// <summary>
    /// 当前公会的Id
    /// </summary>
    [ProtoMember(8)]
    public string SociatyId;
}
