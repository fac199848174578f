/// <summary>
/// 请求结果
/// </summary>
public enum ExchangeResult
{
    Success = 0,
    ConnectError = 1,
    ServerError = 2
}
