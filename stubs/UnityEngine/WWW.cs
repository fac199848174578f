// Stands in for the Unity engine: WWW and WWWForm (real HTTP and file:// reads on a background thread) and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] data;
        string failure;
        Dictionary<string, string> headersIn = new Dictionary<string, string>();
        AssetBundle bundle;
        AudioClip clip;
        Texture2D tex;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Interlocked.Increment(ref Engine.inFlight);
            Task.Run(() => Fetch(url, postData, headers));
        }

        void Fetch(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(Hosts.Resolve(address));
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath)) data = File.ReadAllBytes(uri.LocalPath);
                    else failure = "Couldn't open file " + uri.LocalPath;
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage response = client.Send(request))
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    foreach (var h in response.Headers) headersIn[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in response.Content.Headers) headersIn[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                done = true;
                Interlocked.Decrement(ref Engine.inFlight);
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress jumps from 0 straight to 1 when the fetch ends, unlike Unity, whose WWW reports
        /// fractions while downloading; uploadProgress below does the same.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public float uploadProgress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return headersIn; } }
        /// <summary>
        /// The bundle here is an empty AssetBundle named after the URL, built without reading the
        /// downloaded bytes, whereas Unity loads the bundle from them.
        /// </summary>
        public AssetBundle assetBundle { get { return done && failure == null ? bundle ?? (bundle = new AssetBundle { name = url }) : null; } }
        public AudioClip audioClip { get { return GetAudioClip(false); } }
        public AudioClip GetAudioClip(bool threeD) { return done && failure == null ? clip ?? (clip = new AudioClip { name = url }) : null; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        /// <summary>
        /// This texture is a blank 8 by 8 one, made whatever was fetched and even before the
        /// download ends, while Unity's is decoded from the downloaded image.
        /// </summary>
        public Texture2D texture { get { return tex ?? (tex = new Texture2D(8, 8) { name = url }); } }
        /// <summary>
        /// Disposing does nothing here, whereas Unity's Dispose aborts an unfinished download.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }

    public sealed class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();
        public WWWForm() { headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public Dictionary<string, string> headers { get; private set; }
        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
    }

    public static class Caching
    {
        public static string path { get { return Application.persistentDataPath + "/Cache"; } }
        public static bool CleanCache()
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
            return true;
        }
    }
}
