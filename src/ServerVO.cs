/*
 * Builds a server entry from a string dictionary. Absent keys become empty strings. Sort orders
 * entries ascending by their sort number.
 */
using System.Collections.Generic;

public class ServerVO
{
    public string id;
    public string name;
    public string IP;
    public string ResURL;
    public string type;
    public int sort;

    public ServerVO(Dictionary<string, string> dic)
    {
        id = Get(dic, "Server_id");
        name = Get(dic, "name");
        IP = Get(dic, "IP");
        ResURL = Get(dic, "ResURL");
        type = Get(dic, "type");
        // An absent or non-numeric sort value is stored as 0.
        int.TryParse(Get(dic, "sort"), out sort);
    }

    private static string Get(Dictionary<string, string> dic, string key)
    {
        string value;
        return dic.TryGetValue(key, out value) ? value : string.Empty;
    }

    /// <summary>
    /// Comparison for List.Sort, ascending; for example, sort 1 comes before sort 3.
    /// </summary>
    public static int Sort(ServerVO a, ServerVO b)
    {
        return a.sort.CompareTo(b.sort);
    }
}
