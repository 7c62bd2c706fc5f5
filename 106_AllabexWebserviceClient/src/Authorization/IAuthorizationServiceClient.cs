using Allabex.DbClient;

namespace Allabex.Webservice.Client.Authorization;

/// <summary>
/// Client of the authorization service.
/// </summary>
public interface IAuthorizationServiceClient
{
    /// <summary>
    /// Has the authorization service import the users of the given database, signed in as the given user.
    /// </summary>
    Task ImportUsersAsync(string userName, string password, DataSourceTypes dataSourceType, string server, string database, CancellationToken cancellationToken = default);
}
