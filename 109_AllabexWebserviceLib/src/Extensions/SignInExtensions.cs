using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel.Configuration;

namespace Allabex.Webservice.Lib.Extensions;

/// <summary>
/// The database connection of a user the authentication service signed in.
/// </summary>
public static class SignInExtensions
{
    /// <summary>
    /// The settings of the connection of the user to the database of the server (of the kind named): a profile
    /// with its own login (the host's) signs in with it, the commands running as the user when that is another
    /// (ExecutionContextUser); a profile without one signs in as the user. Gives the settings, the user's id in
    /// the database (dbo.user_id through the registration adapter; null without the adapter or when the user is none
    /// of it) and the user the commands run as.
    /// </summary>
    public static async Task<(ConnectionSettings ConnectionSettings, int? UserId, string ExecutionContextUser)> GetConnectionSettingsAsync(this SqlClientSettings clientSettings,
        string dataSourceType, string server, string database, string userName, RegistrationAdapter registrationAdapter = null, CancellationToken cancellationToken = default)
    {
        var connectionSettings = (ConnectionSettings)clientSettings.ConnectionSettings.Clone();
        connectionSettings.DataSourceType = Enum.Parse<DataSourceTypes>(dataSourceType, true);
        connectionSettings.Server = server;
        connectionSettings.DataBase = database;
        if (string.IsNullOrEmpty(connectionSettings.UserName))
            connectionSettings.UserName = userName;
        else if (!string.Equals(connectionSettings.UserName, userName, StringComparison.OrdinalIgnoreCase))
            connectionSettings.ExecutionContextUser = userName;

        int? userId = null;
        if (registrationAdapter != null)
        {
            userId = await registrationAdapter.GetUserIdAsync(connectionSettings, userName, cancellationToken).ConfigureAwait(false);
            connectionSettings.UserId = userId ?? 0;
        }
        return (connectionSettings, userId, connectionSettings.ExecutionContextUser);
    }

    /// <summary>
    /// For a user the authentication service signed in, the user the commands run as (ExecutionContextUser, else the
    /// connection's user) is found in the database and the arguments' connection takes the user's id; other methods
    /// run the commands as the connection's own user and leave the arguments. Gives the id (null when not looked up
    /// or not found).
    /// </summary>
    public static async Task<int?> GetUserIdAsync(this CommandArguments arguments, RegistrationAdapter registrationAdapter, AuthenticationMethod authenticationMethod,
        CancellationToken cancellationToken = default)
    {
        if (authenticationMethod != AuthenticationMethod.AuthenticationService || arguments.ConnectionSettings == null)
            return null;
        var settings = arguments.ConnectionSettings;
        var userId = await registrationAdapter.GetUserIdAsync(settings, string.IsNullOrEmpty(settings.ExecutionContextUser) ? settings.UserName : settings.ExecutionContextUser,
            cancellationToken).ConfigureAwait(false);
        if (userId.HasValue)
            settings.UserId = userId.Value;
        return userId;
    }
}
