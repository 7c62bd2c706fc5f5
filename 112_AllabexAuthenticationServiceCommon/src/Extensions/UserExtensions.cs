using Allabex.AuthenticationService.Common.Models;

namespace Allabex.AuthenticationService.Common.Extensions;

public static class UserExtensions
{
    /// <summary>
    /// Sets the extra properties of the account.
    /// </summary>
    public static void SetUserProperties(this User user, UserProperties properties)
    {
        user.Properties = properties;
    }
}
