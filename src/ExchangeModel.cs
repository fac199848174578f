/*
 * Defines protobuf-net contracts for exchanged data: ExchangeData pairs a DataHeader with a raw
 * body byte array, User holds account fields, and UserCode pairs a user id with a code.
 */
using System;

using ProtoBuf;

/// <summary>
/// 交互对象
/// </summary>
[ProtoContract]
public class ExchangeData
{
    /// <summary>
    /// 消息头数据
    /// </summary>
    [ProtoMember(1)]
    public DataHeader header;

    /// <summary>
    /// 消息体数据
    /// </summary>
    [ProtoMember(2)]
    public byte[] body;

    /// <summary>
    /// 构造一个消息体数据
    /// </summary>
    public ExchangeData()
    {
    }

}
   
[ProtoContract]
public class User
{
    public User()
    {

    }
    /// <summary>
    /// Tags 1 to 7 fix each member's place in the encoded form, so renaming a property keeps
    /// compatibility but changing its number does not.
    /// </summary>
    [ProtoMember(1)]
    public string _id { get; set; }

    [ProtoMember(2)]
    public string name { get; set; }

    [ProtoMember(3)]
    public string pwd { get; set; }

    [ProtoMember(4)]
    public DateTime lastLogin { get; set; }

    [ProtoMember(5)]
    public string deviceID { get; set; }

    [ProtoMember(6)]
    public bool IsActivation { get; set; }
    [ProtoMember(7)]
    public int num { get; set; }
}
[ProtoContract]
public class UserCode
{
    /// <summary>
    /// Public fields are serialized by protobuf-net the same way as properties.
    /// </summary>
    [ProtoMember(1)]
    public string UserId;
    [ProtoMember(2)]
    public string Code;
}
