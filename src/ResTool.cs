/*
 * Loads a group of resources and reports one combined result.
 */
using System;

public class ResTool
{
    /// <summary>
    /// Loads every path through ResManager; the progress bar follows the count loaded and
    /// onFinish gets whether all of them loaded.
    /// </summary>
    public static void GetGroupRes(string[] paths, string tips, Action<bool> onFinish, IProgress progress = null)
    {
        if (progress != null)
        {
            progress.SetTips(tips);
            progress.Update(0f);
        }
        // An empty list finishes at once with true, and the progress stays at 0.
        if (paths.Length == 0)
        {
            if (onFinish != null)
            {
                onFinish(true);
            }
            return;
        }
        int count = 0;
        bool allLoaded = true;
        foreach (string path in paths)
        {
            // Each path gets its own callback, even a repeated or cached one, so count always
            // reaches paths.Length. Cached paths may call back during this loop.
            ResManager.Instance.GetRes(path, delegate(ResLoader loader)
            {
                count++;
                if (loader.loadError)
                {
                    allLoaded = false;
                }
                if (progress != null)
                {
                    // With 4 paths the bar steps through 0.25, 0.5, 0.75 and 1. One failure among
                    // them makes onFinish get false.
                    progress.Update((float)count / paths.Length);
                }
                // Fires once, on the last callback.
                if (count == paths.Length && onFinish != null)
                {
                    onFinish(allLoaded);
                }
            });
        }
    }
}
