using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SociatyScienceConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public string Desc;
    [ProtoMember(4)]
    public List<int> SociatyParame;
}
