namespace Allabex.Core.Web.Http
{
    /// <summary>
    /// HTTP status codes the platform answers with.
    /// </summary>
    public enum HttpStatusCode
    {
        /// <summary>
        /// 401: the request has no valid sign-in.
        /// </summary>
        Unauthorized = 401
    }
}
