/*
 * Keeps a local copy of resource files in step with a web copy by comparing two Version.xml
 * manifests. CheckUpdate reads the local manifest if the file exists, then the web one.
 * OnXmlLoaded saves a changed manifest and calls CreateUpdateList, which queues a loader for each
 * file whose stored MD5 in PlayerPrefs differs or whose file is missing, and deletes local files
 * the web manifest no longer lists. Queued loaders move into loadingList up to maxConcurrency at a
 * time, and UpdateLoad, polled through InvokeRepeating, collects finished ones, records their MD5
 * and reports through onUpdateFinish. InitPath must run before CheckUpdate, since every path is
 * built by plain concatenation on dataPath and netDataPath, so both roots need a trailing
 * separator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Web;
using System.Linq;
using Object = UnityEngine.Object;

namespace VersionControl
{
    /// <summary>
    /// 版本管理类
    /// </summary>
    public class VersionManager : MonoBehaviour
    {
        /// <summary>
        /// Receives true when the check, and for Preload every download, succeeded; receives false
        /// when the web manifest failed or, in Preload, a file failed for good.
        /// </summary>
        public delegate void OnUpdateFinish(bool result);
        const string versionXML = "Version.xml";
        private static VersionManager instance;
        public static VersionManager Instance
        {
            get
            {
                // The first access creates a GameObject kept across scene loads and attaches the
                // component to it; later accesses return that same component.
                if (instance == null)
                {
                    GameObject obj = new GameObject("VersionManager");
                    DontDestroyOnLoad(obj);
                    instance = obj.AddComponent<VersionManager>();
                }
                return instance;
            }
        }

        public OnUpdateFinish onUpdateFinish;
        public UpdateType updateType;
        private string dataPath;
        private string netDataPath;
        private IProgress progress;
        private string progressText;
        
        private WWW versionWObj;

        /// <summary>
        /// Manifests keyed by relative path; localVersion stays null until a local Version.xml is
        /// parsed, which CreateUpdateList treats as a first install.
        /// </summary>
        private Dictionary<string, FileMD5> localVersion;
        private Dictionary<string, FileMD5> webVersion;

        private bool isUpdatingBack;
        //资源更新相关
        private FileLoader loadObj;
        /// <summary>
        /// loadingList holds loaders that were started and not yet collected, updateList is the
        /// wait queue, and updateDic maps each path needing an update to its loader so LoadRes can
        /// reuse it and IsFileNeedUpdate can answer by lookup.
        /// </summary>
        private List<FileLoader> loadingList = new List<FileLoader>();
        private List<FileLoader> removeList = new List<FileLoader>();
        private Queue<FileLoader> updateList = new Queue<FileLoader>();
        private Dictionary<string, FileLoader> updateDic = new Dictionary<string, FileLoader>();
        /// <summary>
        /// Outside OnlyByNeed at most three loaders run at once; UpdateLoad is polled every 0.2
        /// seconds after a 0.1 second delay.
        /// </summary>
        private int maxConcurrency = 3;
        private float repeatRate = 0.2f;
        private bool mResult = false;
        /// <summary>
        /// totalCount is the queue length right after CreateUpdateList; count grows by one per
        /// finished file other than the manifest and drives the progress ratio, e.g. 4 of 10 gives
        /// 0.4.
        /// </summary>
        private int totalCount;
        private int count;
        private bool loadError;

        /// <summary>
        /// Every loader downloads from netDataPath and saves under dataPath; onLoadOK, when given,
        /// becomes the loader's completion callback.
        /// </summary>
        private FileLoader CreateFileLoader(FileMD5 file, Action<bool> onLoadOK = null)
        {
            return new WebClientLoader(file, netDataPath, dataPath, onLoadOK);
        }

        /// <summary>
        /// 设置本地资源目录根目录和网络资源根目录
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="netPath"></param>
        public void InitPath(string localPath, string netPath)
        {
            dataPath = localPath;
            netDataPath = netPath;
        }

        /// <summary>
        /// 检查资源更新
        /// </summary>
        /// <param name="updateType">更新类型</param>
        /// <param name="progress">更新进程条</param>
        /// <param name="progressText">更新进度内容</param>
        public void CheckUpdate(OnUpdateFinish onFinish,UpdateType updateType,IProgress progress = null,string progressText = null)
        {
            print("Start Checking Resource Version!");
            this.onUpdateFinish = onFinish;
            this.updateType = updateType;
            this.progress = progress;
            this.progressText = progressText;
            if (progress != null)
            {
                progress.Show(false);
                progress.SetTips(progressText);
            }
            if (File.Exists(dataPath + versionXML))
            {
                StartCoroutine(LoadXml("file://" + dataPath));
            }
            else
            {
                StartCoroutine(LoadXml(netDataPath));
            }
        }

        /// <summary>
        /// 载入Xml文件
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        IEnumerator LoadXml(string dirPath)
        {
            // Yielding the WWW resumes the coroutine once the request completes, successfully or
            // not; errors are examined in OnXmlLoaded.
            var www = new WWW(dirPath + versionXML);
            yield return www;
            print("Loaded Xml:" + (dirPath + versionXML));
            OnXmlLoaded(dirPath, www);
        }

        /// <summary>
        /// 解析Xml节点
        /// </summary>
        /// <param name="dicBody"></param>
        /// <returns></returns>
        private FileMD5 AnalysisXmlNode(Dictionary<string, string> dicBody)
        {
            return new FileMD5(dicBody);
        }

        /// <summary>
        /// 载入Xml完成
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="wwwObj"></param>
        private void OnXmlLoaded(string dirPath, WWW wwwObj)
        {
            // The source is identified by comparing dirPath with the exact strings built in
            // CheckUpdate; a path matching neither root does nothing.
            if (dirPath == "file://" + dataPath)
            {
                // The web manifest is requested only after the local one is parsed, so
                // localVersion is set before the comparison in the other branch runs.
                localVersion = XmlUtil.Instance.AnalysisXmlString<FileMD5>(wwwObj.text, "object", "relativePath", AnalysisXmlNode);
                wwwObj.Dispose();
                StartCoroutine(LoadXml(netDataPath));
            }
            else if (dirPath == netDataPath)
            {
                // A failed web manifest ends the check with false before any local file is saved
                // or deleted.
                if (!string.IsNullOrEmpty(wwwObj.error))
                {
                    print("Load Web Version Error:" + wwwObj.error);
                    wwwObj.Dispose();
                    UpdateFinish(false);
                    return;
                }
                webVersion = XmlUtil.Instance.AnalysisXmlString<FileMD5>(wwwObj.text, "object", "relativePath", AnalysisXmlNode);
                print("Local Version:" + (localVersion != null ? localVersion[versionXML].MD5str : string.Empty));
                print("Web Version:" + (webVersion != null ? webVersion[versionXML].MD5str : string.Empty));
                // The web manifest is saved over the local one when none was loaded or their
                // Version.xml entries carry different MD5 values; SaveToLocal also disposes
                // wwwObj.
                if (localVersion == null || (webVersion!=null && localVersion[versionXML].MD5str != webVersion[versionXML].MD5str))
                {
                    SaveToLocal(wwwObj, dataPath, versionXML);
                }
                CreateUpdateList();
                // Preload reports only after every queued download; OnlyByNeed reports at once and
                // leaves downloads to LoadRes; BackgroundLoad reports at once and then keeps
                // downloading the queue.
                switch (updateType)
                {
                    case UpdateType.Preload:
                        if (totalCount > 0)
                        {
                            if (progress != null)
                            {
                                progress.SetTips(progressText+"  0/"+totalCount);
                            }
                            InvokeUpdateLoad();
                        }
                        else
                        {
                            print("There is no new Resource to update!");
                            UpdateFinish(true);
                        }
                        break;
                    case UpdateType.OnlyByNeed:
                        UpdateFinish(true);
                        break;
                    case UpdateType.BackgroundLoad:
                        UpdateFinish(true);
                        if (totalCount > 0)
                        {
                            InvokeUpdateLoad();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// True from CreateUpdateList until UpdateLoad records a successful download of that path.
        /// </summary>
        public bool IsFileNeedUpdate(string relativePath)
        {
            return updateDic.ContainsKey(relativePath);
        }

        /// <summary>
        /// 当前Update类型为ByNeed加载资源
        /// </summary>
        /// <param name="relativePath"></param>
        public void LoadRes(string relativePath ,Action<bool> callback)
        {
            // A loader already running for the path only gains the callback, so the same file is
            // not fetched twice at once.
            for (int i = 0; i < loadingList.Count; i++)
            {
                FileLoader loader = loadingList[i];
                if (loader.file.relativePath == relativePath)
                {
                    if (callback != null)
                    {
                        loader.onLoadOK += callback;
                    }
                    return;
                }
            }
            // A loader queued in updateDic is reused so that its success clears the update entry
            // and stores the MD5; a fresh loader takes the callback in its constructor, which is
            // why the callback is added below only in the reused case.
            loadObj = updateDic.ContainsKey(relativePath) ? updateDic[relativePath] : CreateFileLoader(new FileMD5(relativePath),callback);
            if (callback != null && updateDic.ContainsKey(relativePath))
            {
                loadObj.onLoadOK += callback;
            }
            // RealLoad starts the loader at once, without checking maxConcurrency.
            RealLoad(loadObj);

            if (!IsInvoking("UpdateLoad"))
            {
                InvokeRepeating("UpdateLoad", 0.1f, repeatRate);
            }
        }

        private void InvokeUpdateLoad()
        {
            if (!IsInvoking("UpdateLoad"))
            {
                InvokeRepeating("UpdateLoad", 0.1f, repeatRate);
            }
        }

        /// <summary>
        /// Each poll collects finished loaders, retries or reports failures, counts successes, then
        /// outside OnlyByNeed tops loadingList up from the queue; polling stops once nothing is
        /// loading.
        /// </summary>
        private void UpdateLoad()
        {
            loadError = false;
            removeList.Clear();
            for (int i = 0, max = loadingList.Count; i < max; i++)
            {
                loadObj = loadingList[i];
                if (loadObj.isDone)
                {
                    if (!string.IsNullOrEmpty(loadObj.error))
                    {
                        // A retryable failure restarts in place in OnlyByNeed and stays in
                        // loadingList; in the other modes it goes to the back of the wait queue
                        // and leaves loadingList below.
                        if (loadObj.NeedLoadAgain)
                        {
                            if (updateType == UpdateType.OnlyByNeed)
                            {
                                loadObj.StartLoad();
                                continue;
                            }
                            updateList.Enqueue(loadObj);
                        }
                        else
                        {
                            // A final failure reports false to any callback; in Preload it ends
                            // the whole update after this pass.
                            print("文件下载失败:" + loadObj.fileNetPath + "\nError Msg:" + loadObj.error);
                            loadError = true;
                            if (loadObj.onLoadOK != null)
                            {
                                loadObj.onLoadOK(false);
                            }
                        }
                    }
                    else
                    {
                        // The manifest's own entry is never counted toward progress.
                        if (loadObj.file.relativePath != versionXML)
                        {
                            count++;
                            print("文件下载完成:" + loadObj.fileNetPath + "\n SavePath:" + loadObj.savePath);
                            if (progress != null)
                            {
                                progress.SetTips(progressText + "  " + count + "/" + totalCount);
                                progress.Update((float)count/totalCount);
                            }
                            if (loadObj.onLoadOK != null)
                            {
                                loadObj.onLoadOK(true);
                            }
                            // Storing the MD5 under the relative path is what lets IsUpdateFile
                            // skip this file on the next check.
                            if (updateDic.ContainsKey(loadObj.file.relativePath))
                            {
                                PlayerPrefs.SetString(loadObj.file.relativePath, loadObj.file.MD5str);
                                updateDic.Remove(loadObj.file.relativePath);
                            }
                        }
                    }
                    removeList.Add(loadObj);
                }
            }
            // Removal waits until after the loop so the indexes used above stay valid.
            for (int i = 0, max = removeList.Count; i < max; i++)
            {
                loadingList.Remove(removeList[i]);
            }
            if (updateType != UpdateType.OnlyByNeed)
            {
                if (loadError && updateType == UpdateType.Preload)
                {
                    UpdateFinish(false);
                    return;
                }
                // Free slots are filled from the queue, e.g. with one loader running and
                // maxConcurrency 3, two more are started.
                loadObj = HasFreeLoader() ? GetFromWaitQueue() : null;
                while (loadObj != null)
                {
                    RealLoad(loadObj);
                    loadObj = HasFreeLoader() ? GetFromWaitQueue() : null;
                }
            }
            // An empty loadingList ends polling; only Preload reports success here, since the
            // other modes reported earlier.
            if (loadingList.Count <= 0)
            {
                StopUpdate();
                if (updateType == UpdateType.Preload)
                {
                    UpdateFinish(true);
                }
            }
        }

        /// <summary>
        /// 真正执行加载的地方，当加载器没有满的时候触发加载
        /// </summary>
        /// <param name="loader"></param>
        private void RealLoad(FileLoader loader)
        {
            // Prevents starting a loader twice, e.g. one that LoadRes started from updateDic and
            // that is still waiting in updateList when it is dequeued.
            if (loadingList.Contains(loader))
            {
                return;
            }
            loader.StartLoad();            
            loadingList.Add(loader);
        } 

        /// <summary>
        /// 从等待队列中取出第一个Loader
        /// </summary>
        /// <returns></returns>
        private FileLoader GetFromWaitQueue()
        {
            if (updateList.Count > 0)
            {
                return updateList.Dequeue();
            }
            return null;
        }
     
        /// <summary>
        /// 判断是否还有空余的加载器
        /// </summary>
        /// <returns></returns>
        private bool HasFreeLoader()
        {
            return loadingList.Count < maxConcurrency;
        }
        /// <summary>
        /// Closes the progress bar only on success, closes the file streams of loaders still in
        /// loadingList, notifies onUpdateFinish, then stops polling; in BackgroundLoad OnXmlLoaded
        /// restarts polling right after this call.
        /// </summary>
        private void UpdateFinish(bool result)
        {
			mResult = result;
            if (mResult)
            {
                if (progress != null)
                {
                    progress.Close();
                }
            }
            else
            {
                
            }
            for (int i = 0, max = loadingList.Count; i < max; i++)
            {
                loadObj = loadingList[i];
                if (loadObj.fileStream != null)
                {
                    loadObj.fileStream.Close();
                }
            }
            if (onUpdateFinish != null)
            {
                onUpdateFinish(mResult);
            }
            StopUpdate();
        }

        private void StopUpdate()
        {
            if (IsInvoking("UpdateLoad"))
            {
                CancelInvoke("UpdateLoad");
            }
        }

        /// <summary>
        /// Without a local manifest every web entry is checked; otherwise each local entry is
        /// matched against webVersion and removed from it, so the second loop sees only new files,
        /// and local entries absent from the web are deleted. E.g. local {a,b}, web {a,c}: a is
        /// checked, b deleted, c checked.
        /// </summary>
        private void CreateUpdateList()
        {
            updateList.Clear();
            updateDic.Clear();
            FileMD5[] allFiles;
            FileMD5 file;
            if (localVersion == null)
            {
                allFiles = webVersion.Values.ToArray();
                for (int i = 0, max = allFiles.Length; i < max; i++)
                {
                    file = allFiles[i];
                    if(file.relativePath == versionXML) continue;
                    CheckFileUpdate(file);
                }
                Log.Fenritia("localVersion is nullllllllllllll", string.Empty);
            }
            else
            {
                Log.Fenritia("localVersion is not  nullllllllllllll", string.Empty);

                allFiles = localVersion.Values.ToArray();    //local to web
                for (int i = 0, max = allFiles.Length; i < max; i++)
                {
                    file = allFiles[i];
                    if (file.relativePath == versionXML) continue;
                    if (webVersion.ContainsKey(file.relativePath))
                    {
                        CheckFileUpdate(webVersion[file.relativePath]);
                        webVersion.Remove(file.relativePath);
                    }
                    else
                    {
                        DeleteFile(file.relativePath);
                    }
                }
                allFiles = webVersion.Values.ToArray();  //remain
                for (int i = 0, max = allFiles.Length; i < max; i++)
                {
                    file = allFiles[i];
                    if (file.relativePath == versionXML) continue;
                    CheckFileUpdate(file);
                }
            }
            // totalCount counts only files that passed IsInsideDataPath and IsUpdateFile.
            totalCount = updateList.Count;
        }

        /// <summary>
        /// Paths resolving outside dataPath are neither queued nor listed in updateDic.
        /// </summary>
        private void CheckFileUpdate(FileMD5 file)
        {
            if (!IsInsideDataPath(file.relativePath))
            {
                print("Skip resource outside data path:" + file.relativePath);
                return;
            }
            if (IsUpdateFile(file))
            {
                FileLoader loader = CreateFileLoader(file);
                updateList.Enqueue(loader);
                updateDic.Add(file.relativePath,loader);
            }
        }
        /// <summary>
        /// 检查是否需要更新
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool IsUpdateFile(FileMD5 file)
        {
            // A file is current only when it exists locally, has a stored MD5 and that MD5 matches
            // the manifest; a missing file or a path with no stored MD5 means a download.
            if (File.Exists(dataPath + file.relativePath) && PlayerPrefs.HasKey(file.relativePath)
                && file.MD5str == PlayerPrefs.GetString(file.relativePath))
            {
                return false;
            }
            return true;
        }

        private void PrintUpdateList()
        {
            FileLoader[] allFiles = updateList.ToArray();
            string tips = string.Format("There is {0} new Resource to update :",allFiles.Length);
            for (int i = 0, max = allFiles.Length; i < max; i++)
            {
                tips += "\n" + allFiles[i].fileNetPath; 
            }
            print(tips);
        }

        /// <summary>
        /// 判断相对路径是否位于本地资源根目录内
        /// </summary>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        private bool IsInsideDataPath(string relativePath)
        {
            // An empty path would resolve to the root itself, so it counts as outside.
            if (string.IsNullOrEmpty(relativePath))
            {
                return false;
            }
            try
            {
                // With an empty dataPath the working directory plus a separator serves as the
                // base.
                string basePath = string.IsNullOrEmpty(dataPath)
                    ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar
                    : Path.GetFullPath(dataPath);
                string fullPath = Path.GetFullPath(dataPath + relativePath);
                // The length check rejects a path resolving to the base itself; e.g. dataPath
                // /game/res/ with a/b.png gives /game/res/a/b.png and passes, while ../x.png gives
                // /game/x.png and fails. Any exception from GetFullPath counts as outside.
                return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes a local file no longer listed on the web together with its stored MD5, so the
        /// file would be downloaded again if it reappeared.
        /// </summary>
        private void DeleteFile(string relativePath)
        {
            if (!IsInsideDataPath(relativePath))
            {
                return;
            }
            string deletePath = dataPath + relativePath;
            Log.Fenritia("deletePath:" + deletePath, string.Empty);
            if (File.Exists(deletePath))
            {
                File.Delete(deletePath);
                if (PlayerPrefs.HasKey(relativePath))
                {
                    PlayerPrefs.DeleteKey(relativePath);
                }
            }
        }

        /// <summary>
        /// Writes the response bytes to dirPath plus relativePath, creating the directory when the
        /// file is new, then disposes the WWW, so callers must not use it afterwards.
        /// </summary>
        private void SaveToLocal(WWW www, string dirPath, string relativePath)
        {
            byte[] keyValuePair = www.bytes;
            string filePath = dirPath + relativePath;
            string savePath = Path.GetDirectoryName(filePath);

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            else if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            FileStream fileStream = new FileStream(filePath, FileMode.Create);
            if (fileStream.CanWrite)
            {
                fileStream.Write(keyValuePair, 0, keyValuePair.Length);
            }
            fileStream.Close();
            DisposeWWW(www);
        }

        private void DisposeWWW(WWW www)
        {
            // Unload(false) frees the bundle's own data but keeps any objects already loaded from
            // it.
            if (www.assetBundle != null)
            {
                www.assetBundle.Unload(false);
            }
            www.Dispose();
        }
    }
}
