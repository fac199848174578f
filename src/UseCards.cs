/*
 * Protobuf requests naming a major card, its material cards and an operation type. UseCards uses
 * int ids and UseCards1 uses string ids.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class UseCards
{
    [ProtoMember(1)]
    public int MajorCard;
    [ProtoMember(2)]
    public List<int> MaterialCards;
    //是将进阶 合成
    [ProtoMember(3)]
    public int Type;

    /// <summary>
    /// Keeps MaterialCards non-null when none are sent.
    /// </summary>
    public UseCards()
    {
        MaterialCards = new List<int>();
    }
}

[ProtoContract]
public class UseCards1
{
    [ProtoMember(1)]
    public string MajorCard;
    [ProtoMember(2)]
    public List<string> MaterialCards;
    //是将进阶 合成
    [ProtoMember(3)]
    public int Type;
}
