namespace Allabex.WebNext.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// Base class for all responses that are used by extjs proxystore
    /// </summary>
    /// <typeparam name="T">Type of response</typeparam>
    public abstract class ProxyStoreDataTableResponse<T> : ProxyStoreResponse<List<Dictionary<string, object>>, ErrorInfo, T>
       where T : ProxyStoreDataTableResponse<T>, new()
    {
        /// <summary>
        /// Builds the success response through the base factory, then attaches the column names.
        /// The self-referencing constraint on T makes the cast hold.
        /// </summary>
        public static T CreateSuccessResponse(List<Dictionary<string, object>> data, List<string> columns)
        {
            var result = (T)ProxyStoreResponse<List<Dictionary<string, object>>, ErrorInfo, T>.CreateSuccessResponse(data);
            result.columns = columns;
            return result;
        }
        public List<string> columns { get; set; }
    }
}
