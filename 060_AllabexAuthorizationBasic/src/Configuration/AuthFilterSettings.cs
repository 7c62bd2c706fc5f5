namespace Allabex.Authorization.Configuration
{
    /// <summary>
    /// Settings of an API protected by an authorization filter, bound from configuration.
    /// </summary>
    public class AuthFilterSettings
    {
        /// <summary>
        /// Whether the API may be called at all.
        /// </summary>
        public virtual bool Allow { get; set; }

        /// <summary>
        /// How callers authenticate.
        /// </summary>
        public AuthType AuthType { get; set; }

        /// <summary>
        /// Basic credentials as "user:password".
        /// </summary>
        public string? AuthBasic { get; set; }

        /// <summary>
        /// Authorization scope of the API.
        /// </summary>
        public virtual string? Scope { get; set; }
    }
}
