/*
 * Queues protobuf requests and posts them one at a time to Global.ServerSource from a single
 * coroutine run on carrier. Send packs its arguments into an ExchangeBody, wraps it with a header
 * holding the path and the current session, and enqueues it, starting Carry only when none is
 * running. Carry waits for each response, updates the shared session and server-time fields from
 * the reply header, and passes the body to the request's callback or the failure to Fail. Each
 * request leaves the queue before its outcome is handled, and exceptions from callbacks are logged
 * rather than stopping the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HTTP;

/// <summary>
/// 请求队列：按顺序把请求发往 Global.ServerSource，回复交给各自的回调
/// </summary>
public class ExchangeBase
{
    public delegate void ErrorCallBack(string error, ExchangeResult result);

    // 承载协程的对象（GameStart）
    public static MonoBehaviour carrier;

    // 连接错误和服务器错误都报到这里
    public static ErrorCallBack errorCallBack;

    // 服务器在登录时给出的会话，之后每个请求都带上
    public static string session;

    private class Exchange
    {
        public string path;
        public byte[] data;
        public Action<byte[]> onSuccess;
        public Action<string> onError;
    }

    private static Queue<Exchange> queue = new Queue<Exchange>();
    private static bool running;

    /// <summary>
    /// 排队和正在进行的请求数
    /// </summary>
    public static int exchangeQueueConut()
    {
        // Includes the request in flight, since Carry only peeks at it and dequeues it once it
        // completes.
        return queue.Count;
    }

    public static void Send<T>(string path, Action<T> callback, Action<string> error, params object[] args)
    {
        ExchangeBody body = new ExchangeBody();
        foreach (object arg in args) {
            body.Items.Add(ExchangeBody.PackObject(arg));
        }
        ExchangeData exchangeData = new ExchangeData();
        // The session is read when the request is queued, not when it is sent.
        exchangeData.header = new DataHeader { path = path, session = session };
        exchangeData.body = ExchangeBody.ToBytes(body);

        Exchange exchange = new Exchange();
        exchange.path = path;
        exchange.data = ExchangeBody.ToBytes(exchangeData);
        exchange.onSuccess = bytes => {
            T reply = ExchangeBody.Unpack<T>(bytes);
            if (callback != null)
                callback(reply);
        };
        exchange.onError = error;
        queue.Enqueue(exchange);

        // A Send made while Carry is running, even from inside a callback, is picked up by the
        // loop already running.
        if (!running) {
            running = true;
            carrier.StartCoroutine(Carry());
        }
    }

    private static IEnumerator Carry()
    {
        while (queue.Count > 0) {
            Exchange exchange = queue.Peek();
            Request request;
            try {
                request = RequestHelper.NewPostRequest(Global.ServerSource, exchange.path, exchange.data);
                request.Send();
            }
            catch (Exception e) {
                // A request that cannot even be sent is dropped and reported as ConnectError.
                queue.Dequeue();
                Fail(exchange, e.Message, ExchangeResult.ConnectError);
                continue;
            }
            while (!request.isDone) {
                yield return null;
            }
            queue.Dequeue();

            // A thrown error, a missing response or any status other than 200 counts as a
            // connection error.
            if (request.exception != null || request.response == null || request.response.status != 200) {
                string message = request.exception != null ? request.exception.Message : "网络连接失败";
                Fail(exchange, message, ExchangeResult.ConnectError);
                continue;
            }
            ExchangeData reply;
            try {
                reply = ExchangeBody.FromBytes<ExchangeData>(request.response.bytes);
            }
            catch (Exception e) {
                Fail(exchange, e.Message, ExchangeResult.ConnectError);
                continue;
            }
            // Session and server time are taken before the result is checked, so a failed reply
            // still updates them.
            if (reply.header != null && !string.IsNullOrEmpty(reply.header.session)) {
                session = reply.header.session;
            }
            // 记下服务器时间和此刻的本地时间，界面上的服务器时间都由这两个数推算
            if (reply.header != null && reply.header.ticks != 0) {
                UIDataManager.Instance.serverTicks = reply.header.ticks;
                UIDataManager.Instance.localTicks = DateTime.UtcNow.Ticks;
            }
            // A reply without a header is treated as success.
            if (reply.header != null && reply.header.result != ExchangeResult.Success) {
                Fail(exchange, reply.header.message, reply.header.result);
                continue;
            }
            // 回调里的异常不能让队列停下
            try {
                exchange.onSuccess(reply.body);
            }
            catch (Exception e) {
                Debug.LogError(exchange.path + ": " + e);
            }
        }
        running = false;
    }

    private static void Fail(Exchange exchange, string message, ExchangeResult result)
    {
        // The global errorCallBack runs before the request's own onError; an exception in either
        // is logged, and one thrown by errorCallBack means onError is not called.
        try {
            if (errorCallBack != null)
                errorCallBack(message, result);
            if (exchange.onError != null)
                exchange.onError(message);
        }
        catch (Exception e) {
            Debug.LogError(exchange.path + ": " + e);
        }
    }
}
