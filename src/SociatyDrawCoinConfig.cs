using ProtoBuf;

/// <summary>
/// 公会领取奖励数据
/// </summary>
[ProtoContract]
public class SociatyDrawCoinConfig : ConfigBaseItem
{
    /// <summary>
    /// 剩余的领取数额
    /// </summary>
    [ProtoMember(2)]
    public int Coin;
}
