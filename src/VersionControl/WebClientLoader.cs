/*
 * Downloads one file for the FileLoader base using WebClient. StartLoad clears isDone and error,
 * counts the attempt in tryCount, creates the folder of savePath if needed, and starts an
 * asynchronous download of fileNetPath. OnCompleted either records the error message or writes the
 * bytes to savePath, then disposes the client and sets isDone last.
 */
using System;
using System.IO;
using System.Net;

namespace VersionControl
{
    public class WebClientLoader : FileLoader
    {
        private WebClient client;

        public WebClientLoader(FileMD5 file, string netDataPath, string dataPath, Action<bool> onLoadOK)
            : base(file, netDataPath, dataPath, onLoadOK)
        {
        }

        public override void StartLoad()
        {
            isDone = false;
            error = null;
            tryCount++;
            string dir = Path.GetDirectoryName(savePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // A new client is made on each attempt because OnCompleted disposes the previous one.
            client = new WebClient();
            client.DownloadDataCompleted += OnCompleted;
            client.DownloadDataAsync(new Uri(fileNetPath));
        }

        private void OnCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                error = e.Error.Message;
            }
            else
            {
                // FileMode.Create overwrites any earlier copy, so a retry leaves no stale bytes
                // behind.
                fileStream = new FileStream(savePath, FileMode.Create);
                fileStream.Write(e.Result, 0, e.Result.Length);
                fileStream.Close();
                fileStream = null;
            }
            client.Dispose();
            isDone = true;
        }
    }
}
