/*
 * Builds HTTP Request objects whose URL is host, a slash, then path.
 */
using HTTP;

public class RequestHelper
{

    public static Request NewRequest(RequestType rt, string host, string path)
    {
        // Any type other than GET becomes POST; host "h" and path "a/b" give "h/a/b". Braces in
        // path are read as format items.
        return new Request(rt == RequestType.GET ? "GET" : "POST", string.Format("{0}/" + path, host));
    }

    public static Request NewPostRequest(string host, string path, byte[] data)
    {
        return new Request("POST", string.Format("{0}/" + path, host), data);
    }
}
