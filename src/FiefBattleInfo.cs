/*
 * Protobuf contract with no logic: the ints winNum, Num and Revenge plus the string thisRoleID.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FiefBattleInfo
{
    [ProtoMember(1)]
    public int winNum;
    [ProtoMember(2)]
    public int Num;
    [ProtoMember(3)]
    public string thisRoleID;
    [ProtoMember(4)]
    public int Revenge;
}
