/*
 * Bit flags choosing which groups of user claims to include; each Description lists its group's
 * claims.
 */
using System.ComponentModel;

namespace Allabex.IdentityModel.Jwt
{
    [Flags]
    public enum UserClaimsOptions
    {
        None = 0,
        All = 0xFFFF,
        [Description("UserName, UserKey, ActualUserKey, ProjectName")]
        Basic = 1 << 0,
        [Description("CurrentPassword")]
        Sensitive = 1 << 4,

        /// <summary>
        /// Equals 0xFFEF, which is every bit of All except the Sensitive bit 0x10.
        /// </summary>
        ExcludeSensitive = All & ~Sensitive
    }
}
