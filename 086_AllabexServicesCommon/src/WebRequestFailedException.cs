namespace Allabex.Services.Common
{
    /// <summary>
    /// A request to an outside service failed.
    /// </summary>
    public class WebRequestFailedException : Exception
    {
        public WebRequestFailedException(string message)
            : base(message)
        {
        }

        public WebRequestFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
