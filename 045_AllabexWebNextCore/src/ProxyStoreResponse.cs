namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Base class for all responses that are used by extjs proxystore
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    /// <typeparam name="TError"></typeparam>
    /// <typeparam name="T"></typeparam>
    public abstract class ProxyStoreResponse<TData, TError, T> : IProxyStoreResponse<TData, TError> where T : ProxyStoreResponse<TData, TError, T>, new()
    {
        /// <summary>
        /// Sets data and marks the response successful; message stays at its default.
        /// </summary>
        public static T CreateSuccessResponse(TData data)
        {
            var result = new T { data = data, success = true };
            return result;
        }
        /// <summary>
        /// Marks the response failed; data stays at its default.
        /// </summary>
        public static T CreateErrorResponse(TError message)
        {
            var result = new T { message = message, success = false };
            return result;
        }
        public TData data { get; set; }

        public TError message { get; set; }

        /// <summary>
        /// Defaults to true, so an instance made without a factory reports success.
        /// </summary>
        public bool success { get; set; } = true;
    }

    /// <summary>
    /// Base class for all responses that are used by extjs proxystore
    /// </summary>
    /// <typeparam name="TError"></typeparam>
    /// <typeparam name="T"></typeparam>
    public abstract class ProxyStoreResponse<TError, T> : IProxyStoreResponse<TError> where T : ProxyStoreResponse<TError, T>, new()
    {
        /// <summary>
        /// Success response for a store that carries no data, only the flag.
        /// </summary>
        public static T CreateSuccessResponse()
        {
            var result = new T { success = true };
            return result;
        }
        public static T CreateErrorResponse(TError message)
        {
            var result = new T { message = message, success = false };
            return result;
        }

        public TError message { get; set; }

        public bool success { get; set; } = true;
    }
}
