// Stands in for UnityHTTP's Response (namespace HTTP): status, message, headers and body of a finished request.
using System;
using System.Collections.Generic;
using System.Text;

namespace HTTP
{
    public class Response
    {
        public int status;
        public string message;
        public byte[] bytes;

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Response(int status, string message, byte[] bytes)
        {
            this.status = status;
            this.message = message;
            this.bytes = bytes;
        }

        public string Text
        {
            get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
        }

        public string GetHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : "";
        }

        public void SetHeader(string name, string value)
        {
            headers[name] = value;
        }
    }
}
