/*
 * Holds one load's path, source, result and error state, along with the callbacks waiting for it.
 * Finish marks the load done and runs each queued callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One resource load: through WWW (www holds the data) or from the built-in Resources (gameObj).
/// </summary>
public class ResLoader
{
    public enum RESTYPE
    {
        WWW,
        LOCAL
    }

    /// <summary>
    /// Aliases of the two RESTYPE values.
    /// </summary>
    public static class SourceType
    {
        public const RESTYPE LOCAL = RESTYPE.LOCAL;
        public const RESTYPE WWW = RESTYPE.WWW;
    }

    public string path;
    public RESTYPE resType = RESTYPE.WWW;
    public WWW www;
    public GameObject gameObj;
    public bool loadError;
    public bool isDone;
    public List<Action<ResLoader>> callbacks = new List<Action<ResLoader>>();

    public ResLoader(string path)
    {
        this.path = path;
    }

    public void Finish()
    {
        // isDone is set before any callback runs, so a callback that asks ResManager for the same
        // path gets an immediate answer.
        isDone = true;
        // The callbacks are copied and the list is cleared first. A callback added while they run
        // is kept for a later Finish instead of changing the list mid-loop. Null entries are
        // skipped.
        List<Action<ResLoader>> list = new List<Action<ResLoader>>(callbacks);
        callbacks.Clear();
        foreach (Action<ResLoader> callback in list)
        {
            if (callback != null)
            {
                callback(this);
            }
        }
    }
}
