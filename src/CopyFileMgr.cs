/*
 * Each AddCopyTask starts a coroutine on Carrier that reads the source through FileReader and
 * polls once per frame until the read is done. The data is written to the target only when the
 * read had no error; then the error is recorded and the callback runs. Carrier must be set before
 * the first task.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Copies packaged files (read as URLs through WWW) to a folder, one coroutine per task on Carrier.
/// </summary>
public class CopyFileMgr
{
    public class CopyFileTask
    {
        public string from;
        public string to;
        public string error;
        public Action<CopyFileTask> callback;
    }

    public static MonoBehaviour Carrier;

    public static void AddCopyTask(string from, string to, Action<CopyFileTask> callback)
    {
        CopyFileTask task = new CopyFileTask { from = from, to = to, callback = callback };
        Carrier.StartCoroutine(Copy(task));
    }

    private static IEnumerator Copy(CopyFileTask task)
    {
        FileReader reader = new FileReader();
        reader.ReadFile(Carrier, task.from);
        while (!reader.IsDone)
        {
            yield return null;
        }
        if (reader.Result.Error == null)
        {
            new FileWriter().WriteFile(task.to, reader.Result.Data);
        }
        // Stays null after a successful copy, so a callback can test it to tell success from
        // failure.
        task.error = reader.Result.Error;
        if (task.callback != null)
        {
            task.callback(task);
        }
    }
}
