using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ZhuLingStoneUpgradeConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public int Type;

    [ProtoMember(3)]
    public int Count;

    /// <summary>
    /// Bonuses by hero Character (the index); a table field only, not sent.
    /// </summary>
    public List<List<EffectAdd>> EffectAddDic;
}
