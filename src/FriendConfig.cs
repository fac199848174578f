/*
 * Two protobuf contracts for friend data. FriendConfig keeps friends and pending invites as
 * role-id strings, while FriendBag keeps them as FriendInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FriendConfig:ConfigBaseItem
{
    //好友,Role_Id
    [ProtoMember(2)]
    public List<string> Friends;

    [ProtoMember(3)]
    public List<string> Invites;

    /// <summary>
    /// Both constructors create the lists, so deserialising a message with no entries leaves them
    /// empty, not null.
    /// </summary>
    public FriendConfig()
    {
        Friends=new List<string>();
        Invites=new List<string>();
    }
}

[ProtoContract]
public class FriendBag
{
    //好友,Role_Id
    [ProtoMember(1)]
    public List<FriendInfo> Friends;

    [ProtoMember(2)]
    public List<FriendInfo> Invites;

    public FriendBag()
    {
        Friends = new List<FriendInfo>();
        Invites = new List<FriendInfo>();
    }
}
