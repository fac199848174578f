/*
 * Turns objects into protobuf bytes or base64 text and back; the base64 methods wrap the byte
 * methods.
 */
using System;
using System.IO;
using ProtoBuf;

/// <summary>
/// protobuf-net round trips through bytes and base64 text.
/// </summary>
public class ConvertHelper1
{
    public static byte[] SerializeToBytes<T>(T obj)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, obj);
            return ms.ToArray();
        }
    }

    public static T DeserializeFromBytes<T>(byte[] data)
    {
        try
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return Serializer.Deserialize<T>(ms);
            }
        }
        catch (Exception)
        {
            // Any failure, including null or malformed bytes, returns default(T) (null for
            // reference types) instead of throwing.
            return default(T);
        }
    }

    public static string SerializeToBase64String<T>(T obj)
    {
        return Convert.ToBase64String(SerializeToBytes(obj));
    }

    public static T DeserializeFromBase64String<T>(string text)
    {
        // FromBase64String runs before the try in DeserializeFromBytes, so malformed base64 text
        // still throws.
        return DeserializeFromBytes<T>(Convert.FromBase64String(text));
    }
}
