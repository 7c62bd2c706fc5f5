namespace Allabex.Authorization.Configuration
{
    /// <summary>
    /// How callers of a protected API prove who they are.
    /// </summary>
    public enum AuthType
    {
        /// <summary>
        /// HTTP Basic credentials checked against <see cref="AuthFilterSettings.AuthBasic"/>.
        /// </summary>
        Basic,

        /// <summary>
        /// Windows (NTLM) authentication; checked by an authorization policy, not by the Basic filter.
        /// </summary>
        Ntlm
    }
}
