/*
 * Loads a file's bytes in one of two ways: paths containing "://" go through a WWW download run as
 * a coroutine on the given MonoBehaviour, and any other path is read at once with
 * File.ReadAllBytes. Callers poll IsDone and then read Result, where either Data or Error is
 * filled.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads a file: a URL (jar:/file://) through WWW over frames, a plain path at once.
/// </summary>
public class FileReader
{
    public class ReadResult
    {
        public byte[] Data;
        public string Error;
    }

    public bool IsDone;
    public ReadResult Result = new ReadResult();

    public void ReadFile(MonoBehaviour carrier, string path)
    {
        IsDone = false;
        // A fresh Result for each call keeps an earlier read's Data or Error from showing through.
        Result = new ReadResult();
        if (path.Contains("://"))
        {
            carrier.StartCoroutine(ReadByWWW(path));
        }
        else
        {
            // This branch finishes before ReadFile returns, so IsDone is already true.
            ReFileAnsyle(path);
        }
    }

    private IEnumerator ReadByWWW(string path)
    {
        WWW www = new WWW(path);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Result.Data = www.bytes;
        }
        else
        {
            Result.Error = www.error;
        }
        IsDone = true;
    }

    public void ReFileAnsyle(string path)
    {
        Result = new ReadResult();
        try
        {
            Result.Data = File.ReadAllBytes(path);
        }
        catch (Exception e)
        {
            Result.Error = e.Message;
        }
        IsDone = true;
    }
}
