using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient.Interfaces;

namespace Allabex.Core.Obsolete;

/// <summary>
/// Settings of objects (dbo.get_val) for the user of a web session, read through the settings proxy.
/// </summary>
public static class UsersSettings
{
    /// <summary>
    /// The value of the object's property for the user (uid; null: the value common to all users),
    /// on the connection of the session.
    /// </summary>
    public static async Task<string> GetObjPropValueAsync(UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string codeObj, string prop,
        int? uid = null, CancellationToken cancellationToken = default)
    {
        var arguments = new Allabex.Core.Data.CommandArguments(userSession?.ConnectionSettings);
        var data = await settingsProxy.ExecuteAsync(a => a.GetValue1Async(arguments, null, codeObj, prop, uid, cancellationToken: cancellationToken), cancellationToken);
        return data?.Value;
    }
}
