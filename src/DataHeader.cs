/*
 * Protobuf header on each message; its fields keep tags 1 to 5, and changing a tag breaks
 * agreement with the other side.
 */
using ProtoBuf;

/// <summary>
/// 消息头：请求路径、会话，以及回复的结果和服务器消息
/// </summary>
[ProtoContract]
public class DataHeader
{
    [ProtoMember(1)]
    public string path;

    [ProtoMember(2)]
    public string session;

    [ProtoMember(3)]
    public ExchangeResult result;

    [ProtoMember(4)]
    public string message;

    /// <summary>回复时服务器的 UTC 时间（Ticks）</summary>
    [ProtoMember(5)]
    public long ticks;
}
