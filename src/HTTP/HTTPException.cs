/*
 * Exception for HTTP errors, carrying only a message.
 */
using UnityEngine;
using System;

namespace HTTP
{
    /// <summary>
    /// 异常处理
    /// </summary>
    public class HTTPException : Exception
    {
        public HTTPException(string message) : base(message) {}
    }

}
