/*
 * Holds the state of one file download: its net and local paths, the open stream, done flag, error
 * text and retry count. Subclasses implement StartLoad and report the result through onLoadOK.
 */
using System;
using System.IO;

namespace VersionControl
{
    /// <summary>
    /// Downloads one file of the resource folder from the net path into the local path.
    /// </summary>
    public abstract class FileLoader
    {
        public FileMD5 file;
        public string fileNetPath;
        public string savePath;
        public FileStream fileStream;
        public Action<bool> onLoadOK;
        public bool isDone;
        public string error;
        public int tryCount;
        public int maxTry = 3;

        protected FileLoader(FileMD5 file, string netDataPath, string dataPath, Action<bool> onLoadOK)
        {
            this.file = file;
            this.onLoadOK = onLoadOK;
            // Both paths append relativePath directly, so each base path needs its trailing
            // separator.
            fileNetPath = netDataPath + file.relativePath;
            savePath = dataPath + file.relativePath;
        }

        public bool NeedLoadAgain
        {
            // With maxTry 3, another try is allowed while tryCount is 0, 1 or 2.
            get { return tryCount < maxTry; }
        }

        public abstract void StartLoad();
    }
}
