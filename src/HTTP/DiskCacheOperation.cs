/*
 * Holds a Request together with flags for completion and whether it came from cache.
 */
using UnityEngine;

namespace HTTP
{
    public class DiskCacheOperation
    {
        public bool isDone;
        public bool fromCache;
        public Request request;
    }
}
