namespace Allabex.AuthenticationService.Common.Response;

/// <summary>
/// Answer of the identity service: the result, or the error code and message.
/// </summary>
public class ItemResponse<T>
{
    public ItemResponse()
    {
    }

    public ItemResponse(T result)
    {
        Result = result;
    }

    public ItemResponse(int code, string message)
    {
        IsError = true;
        Code = code;
        Message = message;
    }

    public bool IsError { get; set; }

    /// <summary>
    /// HTTP status code of the answer.
    /// </summary>
    public int Code { get; set; }

    public string Message { get; set; }

    public T Result { get; set; }
}
