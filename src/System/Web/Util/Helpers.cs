/*
 * Exposes the invariant culture through one shared static field for culture-neutral formatting.
 */
using System.Globalization;

namespace System.Web.Util
{
    internal class Helpers
    {
        public static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;
    }
}
