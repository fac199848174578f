/*
 * Every public method forwards to Write with its own channel name. Write puts that name in
 * brackets before the message and adds a bracketed tag when one is given.
 */
using UnityEngine;

// 日志: one channel per developer, each line tagged with its channel and written through Debug
public class Log
{
    public static void Print(object msg)
    {
        Write("Print", msg, null);
    }

    public static void Cly(object msg, string tag = null)
    {
        Write("Cly", msg, tag);
    }

    public static void Wsy(object msg)
    {
        Write("Wsy", msg, null);
    }

    public static void Fatlin(object msg)
    {
        Write("Fatlin", msg, null);
    }

    public static void Fenmetro(object msg)
    {
        Write("Fenmetro", msg, null);
    }

    public static void Fenritia(object msg, string tag)
    {
        Write("Fenritia", msg, tag);
    }

    public static void Trace(object msg)
    {
        Write("Trace", msg, null);
    }

    public static void Garnevik(object msg)
    {
        Write("Garnevik", msg, null);
    }

    static void Write(string channel, object msg, string tag)
    {
        // A null or empty tag drops the second bracket: Cly("x", "net") logs "[Cly][net] x" and
        // Cly("x") logs "[Cly] x". A null msg adds nothing after the prefix.
        if (string.IsNullOrEmpty(tag))
        {
            Debug.Log("[" + channel + "] " + msg);
        }
        else
        {
            Debug.Log("[" + channel + "][" + tag + "] " + msg);
        }
    }
}
