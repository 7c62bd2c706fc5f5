using Allabex.AuthenticationService.Common.Enums;

namespace Allabex.AuthenticationService.Common.Models;

/// <summary>
/// Extra properties of an account.
/// </summary>
public class UserProperties
{
    public UserMaskEntry UserMaskEntry { get; set; }
}
