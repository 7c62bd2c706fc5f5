namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Answer of a store-backed action: success with its data, or failure with its message.
/// </summary>
public abstract class ProxyStoreResponse<TData, TError, T> where T : ProxyStoreResponse<TData, TError, T>, new()
{
    public static T CreateSuccessResponse(TData data)
    {
        return new T { data = data, success = true };
    }

    public static T CreateErrorResponse(TError message)
    {
        return new T { message = message, success = false };
    }

    public TData data { get; set; }

    public TError message { get; set; }

    public bool success { get; set; } = true;
}
