using System.Collections.Generic;

namespace Allabex.WebNext.Core.Models.Login;

/// <summary>
/// The connection profiles a user may sign in to.
/// </summary>
public interface IConnectionProfilesProvider
{
    /// <summary>
    /// The names of the profiles, in their order.
    /// </summary>
    IEnumerable<string> GetProfiles();
}
