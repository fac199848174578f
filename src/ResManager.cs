/*
 * Caches one ResLoader per relative path in a persistent singleton. The first GetRes for a path
 * starts a WWW coroutine, and later requests either return at once when the load is done or queue
 * on the same loader. Failed loads leave the cache so the next request retries, while finished
 * loads stay until RemoveRes. Raw local files can also be read and written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads resources by relative path: from the local folder when the file is there (file://),
/// otherwise from netDataPath, through WWW. Loaded resources stay cached until RemoveRes.
/// </summary>
public class ResManager : MonoBehaviour
{
    private static ResManager instance;
    /// <summary>
    /// Created on first use on a new GameObject kept across scene loads, so loads running in its
    /// coroutines survive scene changes.
    /// </summary>
    public static ResManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("ResManager");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<ResManager>();
            }
            return instance;
        }
    }

    public string dataPath = string.Empty;
    public string netDataPath = string.Empty;

    private Dictionary<string, ResLoader> resDic = new Dictionary<string, ResLoader>();

    public void InitPath(string localPath, string netPath)
    {
        dataPath = localPath;
        netDataPath = netPath;
    }

    public string GetUrl(string path)
    {
        if (File.Exists(dataPath + path))
        {
            return "file://" + Path.GetFullPath(dataPath + path);
        }
        return netDataPath + path;
    }

    public bool ContainsRes(string path)
    {
        ResLoader loader;
        // True only for a finished, successful load; a pending load gives false.
        return resDic.TryGetValue(path, out loader) && loader.isDone && !loader.loadError;
    }

    public WWW GetRes(string path)
    {
        ResLoader loader;
        // Returns the WWW even while it is still loading. Failed paths have already been removed
        // and give null.
        return resDic.TryGetValue(path, out loader) ? loader.www : null;
    }

    public void GetRes(string path, Action<ResLoader> callback)
    {
        ResLoader loader;
        if (resDic.TryGetValue(path, out loader))
        {
            // A finished loader calls back at once, inside this call.
            if (loader.isDone)
            {
                if (callback != null)
                {
                    callback(loader);
                }
            }
            else
            {
                // A pending loader queues the callback, so one download serves every request for
                // the path.
                loader.callbacks.Add(callback);
            }
            return;
        }
        loader = new ResLoader(path);
        loader.callbacks.Add(callback);
        // Stored before the coroutine starts so requests made in the meantime find this loader.
        resDic[path] = loader;
        StartCoroutine(Load(loader));
    }

    private IEnumerator Load(ResLoader loader)
    {
        loader.www = new WWW(GetUrl(loader.path));
        yield return loader.www;
        loader.loadError = !string.IsNullOrEmpty(loader.www.error);
        if (loader.loadError)
        {
            // Removed on error so a later GetRes starts a fresh download. The waiting callbacks
            // still run and see loadError set.
            resDic.Remove(loader.path);
        }
        loader.Finish();
    }

    /// <summary>
    /// A hero model: the built-in prefab when there is one, else the hero bundle.
    /// </summary>
    public void getHeorRes(string cardId, Action<ResLoader> callback)
    {
        // A built-in prefab skips the cache. The loader is never stored, and Finish runs the
        // callback synchronously with gameObj set and www null.
        GameObject obj = Resources.Load(Config.GetHeroPrefab(cardId)) as GameObject;
        if (obj != null)
        {
            ResLoader loader = new ResLoader(cardId);
            loader.resType = ResLoader.RESTYPE.LOCAL;
            loader.gameObj = obj;
            loader.callbacks.Add(callback);
            loader.Finish();
            return;
        }
        GetRes(Config.GetHeroPath(cardId), callback);
    }

    public void RemoveRes(string[] paths)
    {
        foreach (string path in paths)
        {
            ResLoader loader;
            // Only finished loaders are removed; a path still loading is left alone, and unknown
            // paths are ignored.
            if (resDic.TryGetValue(path, out loader) && loader.isDone)
            {
                if (loader.www != null)
                {
                    loader.www.Dispose();
                }
                resDic.Remove(path);
            }
        }
    }

    public bool ReadFromLocal(out byte[] data, string path)
    {
        data = null;
        // A missing file gives false, with data left null.
        if (!File.Exists(path))
        {
            return false;
        }
        data = File.ReadAllBytes(path);
        return true;
    }

    public void SaveToLocal(byte[] data, string path)
    {
        // Null data writes nothing. Otherwise missing folders are created and an existing file is
        // overwritten.
        if (data == null)
        {
            return;
        }
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(path, data);
    }
}
