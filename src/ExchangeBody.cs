/*
 * Packs request arguments and reply values with protobuf-net. Each value is wrapped in a Value box
 * whose HasValue flag tells an empty value from null. Request arguments sit as packed byte arrays
 * in Items and are read back by Arg. ToBytes and FromBytes serialize a whole object without the
 * box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

/// <summary>
/// 消息体：请求的参数依次打包，回复是一个值
/// </summary>
[ProtoContract]
public class ExchangeBody
{
    [ProtoContract]
    public class Value<T>
    {
        [ProtoMember(1)]
        public T V;

        // An empty list is not written on the wire; this tells it from null.
        [ProtoMember(2)]
        public bool HasValue;
    }

    [ProtoMember(1)]
    public List<byte[]> Items = new List<byte[]>();

    public static byte[] PackObject(object value)
    {
        if (value == null)
            return new byte[0];
        object box = Activator.CreateInstance(typeof(Value<>).MakeGenericType(value.GetType()));
        box.GetType().GetField("V").SetValue(box, value);
        box.GetType().GetField("HasValue").SetValue(box, true);
        using (MemoryStream ms = new MemoryStream()) {
            Serializer.NonGeneric.Serialize(ms, box);
            return ms.ToArray();
        }
    }

    public static byte[] Pack<T>(T value)
    {
        using (MemoryStream ms = new MemoryStream()) {
            // HasValue is false only for null, so Unpack gives back default(T), as it does for
            // PackObject's empty array.
            Serializer.Serialize(ms, new Value<T> { V = value, HasValue = value != null });
            return ms.ToArray();
        }
    }

    public static T Unpack<T>(byte[] data)
    {
        if (data == null || data.Length == 0)
            return default(T);
        Value<T> box;
        using (MemoryStream ms = new MemoryStream(data)) {
            box = Serializer.Deserialize<Value<T>>(ms);
        }
        // A set flag with no V is an empty value that protobuf-net did not write, such as an empty
        // List<int>; it comes back as a new empty list, an empty array or string.Empty, not null.
        if (box.V == null && box.HasValue) {
            Type type = typeof(T);
            if (type == typeof(string))
                return (T)(object)string.Empty;
            if (type.IsArray)
                return (T)(object)Array.CreateInstance(type.GetElementType(), 0);
            return Activator.CreateInstance<T>();
        }
        return box.V;
    }

    public static byte[] ToBytes<T>(T obj)
    {
        using (MemoryStream ms = new MemoryStream()) {
            Serializer.Serialize(ms, obj);
            return ms.ToArray();
        }
    }

    public static T FromBytes<T>(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data)) {
            return Serializer.Deserialize<T>(ms);
        }
    }

    /// <summary>
    /// A missing trailing argument reads as default(T).
    /// </summary>
    public T Arg<T>(int index)
    {
        return index < Items.Count ? Unpack<T>(Items[index]) : default(T);
    }
}
