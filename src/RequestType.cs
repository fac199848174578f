/// <summary>
/// 请求方式
/// </summary>
public enum RequestType
{
    GET,
    POST
}
