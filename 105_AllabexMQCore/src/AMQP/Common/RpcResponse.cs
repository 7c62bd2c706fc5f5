namespace Allabex.MQ.Core.AMQP.Common;

/// <summary>
/// Ответ на RPC запрос
/// </summary>
public class RpcResponse<T> where T : class
{
    public bool IsSuccess { get; set; }
    public T Data { get; set; }
    public string ErrorMessage { get; set; }
}
