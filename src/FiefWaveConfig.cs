using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FiefWaveConfig
{
    /// <summary>
    /// Seat to hero instance id.
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, string> Heros;
}
