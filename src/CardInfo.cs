using ProtoBuf;

/// <summary>
/// No member has a ProtoMember tag, so none of these fields are serialized.
/// </summary>
[ProtoContract]
public class CardInfo
{
    //英雄牌名字
    public string Name;

    //英雄牌品质
    public int Quality;

    //英雄牌等级
    public int Level;
}
