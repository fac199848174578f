// Stands in for UnityHTTP's Request (namespace HTTP): real HTTP through System.Net.Http on a background thread;
// the result lands on the main thread at the next frame (isDone, response, completed callback).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public enum RequestState
    {
        Waiting,
        Reading,
        Done
    }

    public class Request
    {
        private static readonly HttpClient client = new HttpClient();
        private static int inFlight;

        static Request()
        {
            // The engine counts as busy while any request is sent and not yet delivered, a hook
            // UnityHTTP itself lacks.
            Engine.Busy += () => InFlight > 0;
        }

        // Requests sent and not yet delivered to the game; the engine is not idle while there are any.
        public static int InFlight
        {
            get { return Volatile.Read(ref inFlight); }
        }

        public string method;
        public Uri uri;
        public byte[] bytes;
        public Response response;
        public Exception exception;
        public RequestState state = RequestState.Waiting;

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Action<Request> completedCallback;

        public Request(string method, string uri) : this(method, uri, null) { }

        public Request(string method, string uri, byte[] bytes)
        {
            this.method = method;
            this.uri = new Uri(uri);
            this.bytes = bytes;
        }

        public bool isDone
        {
            get { return state == RequestState.Done; }
        }

        public void AddHeader(string name, string value)
        {
            // A second value under the same name replaces the first here, the same as SetHeader,
            // whereas UnityHTTP's AddHeader keeps every value added under a name.
            SetHeader(name, value);
        }

        public void SetHeader(string name, string value)
        {
            headers[name] = value;
        }

        public string GetHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : "";
        }

        public void Send(Action<Request> completedCallback = null)
        {
            this.completedCallback = completedCallback;
            state = RequestState.Reading;
            Interlocked.Increment(ref inFlight);
            ResponseCallbackDispatcher.Init();
            Task.Run(() => Fetch());
        }

        private async Task Fetch()
        {
            Response result = null;
            Exception error = null;
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (bytes != null) message.Content = new ByteArrayContent(bytes);
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    using (HttpResponseMessage reply = await client.SendAsync(message))
                    {
                        result = new Response((int)reply.StatusCode, reply.ReasonPhrase, await reply.Content.ReadAsByteArrayAsync());
                        foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Headers) result.SetHeader(header.Key, string.Join(",", header.Value));
                        foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Content.Headers) result.SetHeader(header.Key, string.Join(",", header.Value));
                    }
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            ResponseCallbackDispatcher.Enqueue(() => Complete(result, error));
        }

        private void Complete(Response result, Exception error)
        {
            response = result;
            exception = error;
            state = RequestState.Done;
            try
            {
                if (completedCallback != null) completedCallback(this);
            }
            finally
            {
                Interlocked.Decrement(ref inFlight);
            }
        }
    }

    // Runs finished requests' completion on the main thread, once a frame, as UnityHTTP's dispatcher object does.
    public class ResponseCallbackDispatcher : MonoBehaviour
    {
        private static ResponseCallbackDispatcher singleton;
        private static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public static void Init()
        {
            if (singleton != null) return;
            GameObject go = new GameObject("__Response Callback Dispatcher");
            singleton = go.AddComponent<ResponseCallbackDispatcher>();
            DontDestroyOnLoad(go);
        }

        internal static void Enqueue(Action action)
        {
            queue.Enqueue(action);
        }

        private void Update()
        {
            Action action;
            while (queue.TryDequeue(out action)) action();
        }
    }
}
