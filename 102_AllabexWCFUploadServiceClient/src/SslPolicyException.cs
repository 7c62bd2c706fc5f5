namespace Allabex.WCF.UploadService.Client
{
    /// <summary>
    /// The certificate of a service's server failed the check (SSL policy errors); the inner exception of
    /// the failed call, with the address that was called.
    /// </summary>
    public class SslPolicyException : Exception
    {
        public SslPolicyException(string url, string message)
            : base(message)
        {
            Url = url;
        }

        /// <summary>Address of the server whose certificate failed.</summary>
        public string Url { get; }
    }
}
