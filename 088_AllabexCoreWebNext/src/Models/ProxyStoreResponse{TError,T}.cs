namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Answer of a store-backed action without data: success, or failure with its message.
/// </summary>
public abstract class ProxyStoreResponse<TError, T> where T : ProxyStoreResponse<TError, T>, new()
{
    public static T CreateSuccessResponse()
    {
        return new T { success = true };
    }

    public static T CreateErrorResponse(TError message)
    {
        return new T { message = message, success = false };
    }

    public TError message { get; set; }

    public bool success { get; set; } = true;
}
