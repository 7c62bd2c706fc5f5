/*
 * Reads single property values of IDM objects by calling the database scalar functions dbo.get_val
 * and dbo.get_val_case through a DbAccess resolved for the IDM data source. The typed helpers pass
 * a fixed property code to one of two short overloads, which supply no transaction and user -1.
 * The full overloads build named parameters, put their placeholders into a function-call
 * expression and run it with ExecuteScalarFunctionAsync. The caller supplies the connection
 * settings and connection, and no state is kept between calls apart from the provider.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Allabex.DbClient;
using Allabex.Utilities;

namespace Allabex.IDM.Adapters;

public class BaseIdmAdapter
{
    private readonly DbAccessProvider m_dbAccessProvider;

    public BaseIdmAdapter(DbAccessProvider dbAccessProvider)
    {
        m_dbAccessProvider = dbAccessProvider;
    }

    /// <summary>
    /// Resolved anew on every call rather than stored, so each query uses whatever DbAccess the
    /// provider returns for the IDM source at that moment.
    /// </summary>
    protected DbAccess GetDbAccess()
    {
        return m_dbAccessProvider.ResolveDbAccess(DataSourceTypes.IDM);
    }

    /// <summary>
    /// Goes through dbo.get_val_case rather than dbo.get_val, so the result is an int that is null
    /// when the value is not numeric.
    /// </summary>
    protected async Task<int?> GetCaseValueAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, string objCode,
        CancellationToken cancellationToken = default)
    {
        return await GetValueCaseAsync(connectionSettings, connection, objCode, "CASE_VALUE", cancellationToken);
    }

    protected Task<string> GetMCaseValueAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, string objCode,
        CancellationToken cancellationToken = default)
    {
        return GetValueAsync(connectionSettings, connection, objCode, "MCASE_VALUE", cancellationToken);
    }

    protected Task<string> GetCharValueAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, string objCode,
        CancellationToken cancellationToken = default)
    {
        return GetValueAsync(connectionSettings, connection, objCode, "CHAR_VALUE", cancellationToken);
    }

    protected async Task<int> GetIntValueAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, string objCode,
        CancellationToken cancellationToken = default)
    {
        var lValue = await GetValueAsync(connectionSettings, connection, objCode, "INT_VALUE", cancellationToken);
        // Any value that TryToInt cannot convert, including a missing one, collapses to 0, so
        // callers cannot tell 0 from absent.
        return Allabex.Utilities.Utils.TryToInt(lValue, out var lIntValue) ? lIntValue : 0;
    }

    protected Task<string> GetValueAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, string objCode, string propCode,
        CancellationToken cancellationToken = default)
    {
        // Passing -1 makes the user parameter a database NULL, unlike the full overload's default
        // of 0, which is sent as 0.
        return GetValueAsync(connectionSettings, connection, null, objCode, propCode, -1, cancellationToken);
    }

    protected async Task<string> GetValueAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, 
        System.Data.Common.DbTransaction transaction, string objCode, string propCode, int? user = 0,
        CancellationToken cancellationToken = default)
    {
        var dbAccess = GetDbAccess();
        var cObj = dbAccess.CreateParameter("cObj", objCode);
        var cProp = dbAccess.CreateParameter("cProp", propCode);
        // Negative or null user ids become NULL: for example -1 sends NULL, while 0 or 5 is sent
        // as is.
        var nUser = dbAccess.CreateParameter("nUser", user >= 0 ? user : null);
        // Only placeholders are interpolated into the text, and object and property codes travel
        // as parameters.
        var query = $"dbo.get_val({dbAccess.GetParameterPlaceholder(cObj.ParameterName)}, {dbAccess.GetParameterPlaceholder(cProp.ParameterName)}, {dbAccess.GetParameterPlaceholder(nUser.ParameterName)})";

        var result = await dbAccess.ExecuteScalarFunctionAsync(connectionSettings, connection, transaction,
            query, cancellationToken, cObj, cProp, nUser);
        // A non-string scalar, or a database null, yields null here rather than a converted
        // string.
        return result as string;
    }

    protected Task<int?> GetValueCaseAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection, string objCode, string propCode,
        CancellationToken cancellationToken = default)
    {
        return GetValueCaseAsync(connectionSettings, connection, null, objCode, propCode, -1, cancellationToken);
    }

    protected async Task<int?> GetValueCaseAsync(ConnectionSettings connectionSettings, System.Data.Common.DbConnection connection,
        System.Data.Common.DbTransaction transaction, string objCode, string propCode, int? user = 0,
        CancellationToken cancellationToken = default)
    {
        var lDbAccess = GetDbAccess();
        var lCObj = lDbAccess.CreateParameter("cObj", objCode);
        var lCProp = lDbAccess.CreateParameter("cProp", propCode);
        var lNUser = lDbAccess.CreateParameter("nUser", user >= 0 ? user : null);
        var query = $"dbo.get_val_case({lDbAccess.GetParameterPlaceholder(lCObj.ParameterName)}, {lDbAccess.GetParameterPlaceholder(lCProp.ParameterName)}, {lDbAccess.GetParameterPlaceholder(lNUser.ParameterName)})";
        
        var lValue = await lDbAccess.ExecuteScalarFunctionAsync(connectionSettings, connection, transaction,
            query, cancellationToken, lCObj, lCProp, lNUser);
        // The scalar is turned into text and parsed: "12" gives 12, while null or "abc" gives
        // null.
        return int.TryParse(lValue?.ToString(), out var lIntValue) ? lIntValue : null;
    }
}
