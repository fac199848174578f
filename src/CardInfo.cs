/*
 * Protobuf message carrying a hero card's name, quality and level.
 */
using ProtoBuf;

[ProtoContract]
public class CardInfo
{
    //英雄牌名字
    [ProtoMember(1)]
    public string Name;

    //英雄牌品质
    [ProtoMember(2)]
    public int Quality;

    //英雄牌等级
    [ProtoMember(3)]
    public int Level;
}
