using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class CountyFiefConfig
{
    /// <summary>
    /// Neutral mine number (1 to 6) to its holder.
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, CountyFiefInfo> CountyFiefInfoDic;
}
