/*
 * Reads and writes Account records through stored procedures, opening a new connection for each
 * call and disposing it in finally, also when the procedure throws. GetAsync maps one result row
 * column by column through TryGetValueFromRow, so absent or null columns leave defaults;
 * CreateAsync and UpdateAsync flatten Groups to a comma list; DeleteAsync sends a block request
 * and turns a positive error code into an exception.
 */
using Allabex.DbClient;
using Allabex.Poib.Connector.Entities;
using System.Data;
using System.Data.Common;

namespace Allabex.Poib.Connector.Repository;
public class DbAccountRepository : IRepository<Account>
{
    private DbAccessProvider m_accessProvider;
    private readonly ConnectionSettings m_connectionSettings;
    /// <summary>
    /// Column names read by GetAsync; LOCKED_COLUMN also names the lock parameter in UpdateAsync.
    /// </summary>
    private const string LOCKED_COLUMN = "locked";
    private const string GROUP_LIST_COLUMN = "groups_list";
    private const string LOGINAME_COLUMN = "loginame";
    private const string FIO_COLUMN = "fio";
    private const string POST_COLUMN = "post";
    private const string PHONE_COLUMN = "phone";
    private const string MAIL_COLUMN = "email";
    private const string NOTE_COLUMN = "note";

    /// <summary>
    /// Calls the factory with null and keeps the Clone() of the connection settings it returns;
    /// every method resolves access and opens connections with that one object.
    /// </summary>
    public DbAccountRepository(Func<string, Allabex.DbClient.Configuration.SqlClientSettings> sqlSettingsFactory, DbAccessProvider dbAccessProvider)
    {
        this.m_accessProvider = dbAccessProvider;

        var settings = sqlSettingsFactory(null);
        m_connectionSettings = (ConnectionSettings)settings.ConnectionSettings.Clone();
    }

    /// <summary>
    /// Maps only the first row of the first table; no table or no row gives null.
    /// </summary>
    public async Task<Account> GetAsync(string id, CancellationToken cancellationToken)
    {
        var dbAccess = m_accessProvider.ResolveDbAccess(m_connectionSettings.DataSourceType);
        var cn = await dbAccess.GetOpenConnectionAsync(m_connectionSettings, cancellationToken);
        try
        {
            var resultDataSet = await dbAccess.ExecuteDataSetAsync(m_connectionSettings, cn, CommandType.StoredProcedure, "dbo.poib_user_info", 1, cancellationToken, dbAccess.CreateParameter("loginname", id));
            if ((resultDataSet.Tables.Count == 0) || (resultDataSet.Tables[0].Rows.Count == 0))
            {
                return null;
            }

            var row = resultDataSet.Tables[0].Rows[0];

            // Blocked is true only for a value that converts to 1; null or missing gives 0 and so
            // false. Groups splits on commas and sorts case-insensitively, e.g. "b,A" becomes
            // ["A","b"], matching the order Account.Equals expects; a null column gives an empty
            // array, while an empty string gives one empty entry.
            var returnValue = new Account
            {
                Id = TryGetValueFromRow<string>(row, LOGINAME_COLUMN),
                Name = TryGetValueFromRow<string>(row, FIO_COLUMN),
                Post = TryGetValueFromRow<string>(row, POST_COLUMN),
                Phone = TryGetValueFromRow<string>(row, PHONE_COLUMN),
                Email = TryGetValueFromRow<string>(row, MAIL_COLUMN),
                Note = TryGetValueFromRow<string>(row, NOTE_COLUMN),
                Blocked = TryGetValueFromRow<int>(row, LOCKED_COLUMN) == 1,
                Groups = TryGetValueFromRow<string>(row, GROUP_LIST_COLUMN)?
                    .Split(',')
                    .OrderBy(s => s, StringComparer.OrdinalIgnoreCase)
                    .ToArray() ?? [],
            };

            return returnValue;
        }
        finally
        {
            if (cn != null) await cn.DisposeAsync();
        }
    }

    /// <summary>
    /// Sends every field except Blocked to dbo.poib_user_create, joining Groups with commas as
    /// GetAsync splits them; a null Groups makes string.Join throw.
    /// </summary>
    public async Task CreateAsync(Account entity, CancellationToken cancellationToken)
    {
        if (entity == null) { throw new ArgumentNullException(nameof(entity)); }

        var dbAccess = m_accessProvider.ResolveDbAccess(m_connectionSettings.DataSourceType);
        var cn = await dbAccess.GetOpenConnectionAsync(m_connectionSettings, cancellationToken);

        try
        {
            await dbAccess.ExecuteNonQueryAsync(m_connectionSettings, cn, CommandType.StoredProcedure, "dbo.poib_user_create", cancellationToken,
            [
                dbAccess.CreateParameter("loginname", entity.Id),
                dbAccess.CreateParameter("fio", entity.Name),
                dbAccess.CreateParameter("post", entity.Post),
                dbAccess.CreateParameter("phone", entity.Phone),
                dbAccess.CreateParameter("email", entity.Email),
                dbAccess.CreateParameter("note", entity.Note),
                dbAccess.CreateParameter("groupslist", string.Join(',', entity.Groups)),
            ]);
        }
        finally
        {
            if (cn != null) await cn.DisposeAsync();
        }
    }

    /// <summary>
    /// Same parameters as CreateAsync plus the lock flag as 1 or 0.
    /// </summary>
    public async Task UpdateAsync(Account entity, CancellationToken cancellationToken)
    {
        if (entity == null) { throw new ArgumentNullException(nameof(entity)); }

        var dbAccess = m_accessProvider.ResolveDbAccess(m_connectionSettings.DataSourceType);
        var cn = await dbAccess.GetOpenConnectionAsync(m_connectionSettings, cancellationToken);

        try
        {
            await dbAccess.ExecuteNonQueryAsync(m_connectionSettings, cn, CommandType.StoredProcedure, "dbo.poib_user_update", cancellationToken,
            [
                dbAccess.CreateParameter("loginname", entity.Id),
                dbAccess.CreateParameter("fio", entity.Name),
                dbAccess.CreateParameter("post", entity.Post),
                dbAccess.CreateParameter("phone", entity.Phone),
                dbAccess.CreateParameter("email", entity.Email),
                dbAccess.CreateParameter("note", entity.Note),
                dbAccess.CreateParameter("groupslist", string.Join(',', entity.Groups)),
                dbAccess.CreateParameter(LOCKED_COLUMN, entity.Blocked ? 1 : 0),
            ]);
        }
        finally
        {
            if (cn != null) await cn.DisposeAsync();
        }
    }

    /// <summary>
    /// Sends only the login name and mode "block" to dbo.poib_user_update and checks the error code
    /// the procedure writes back.
    /// </summary>
    public async Task DeleteAsync(Account entity, CancellationToken cancellationToken)
    {
        if (entity == null) { throw new ArgumentNullException(nameof(entity)); }

        var dbAccess = m_accessProvider.ResolveDbAccess(m_connectionSettings.DataSourceType);
        var cn = await dbAccess.GetOpenConnectionAsync(m_connectionSettings, cancellationToken);

        try
        {
            // InputOutput parameters start as 0 and empty so the procedure can overwrite them;
            // their Value is read after the call.
            var pError = dbAccess.CreateParameter("error", ParameterDirection.InputOutput, 0);
            var pErrorMsg = dbAccess.CreateParameter("errormsg", ParameterDirection.InputOutput, string.Empty);

            await dbAccess.ExecuteNonQueryAsync(m_connectionSettings, cn, CommandType.StoredProcedure, "dbo.poib_user_update", cancellationToken,
            [
                dbAccess.CreateParameter("loginname", entity.Id),

                dbAccess.CreateParameter("mode", "block"),
                pError,
                pErrorMsg,
            ]);
            object? errno = pError.Value;
            // Only a positive int fails, e.g. 3 throws "3: " plus the message; 0, negatives,
            // DBNull or other numeric types return normally.
            if (errno is int errnoInt && errnoInt > 0)
            {
                throw new InvalidOperationException($"{pError.Value}: {pErrorMsg.Value}");
            }
        }
        finally
        {
            if (cn != null) await cn.DisposeAsync();
        }
    }

    /// <summary>
    /// Drops the success flag, so a missing column, DBNull and a failed conversion all give
    /// default(T): null for string, 0 for int.
    /// </summary>
    private static T? TryGetValueFromRow<T>(DataRow row, string columnName)
    {
        TryGetValueFromRow<T>(row, columnName, out var value);

        return value;
    }

    private static bool TryGetValueFromRow<T>(DataRow row, string columnName, out T? value)
    {
        if (row is null) { throw new ArgumentNullException(nameof(row)); }
        if (string.IsNullOrEmpty(columnName)) { throw new ArgumentNullException(nameof(columnName)); }

        value = default;

        // A missing column returns false, DBNull returns true, and both leave value at default.
        if (!row.Table.Columns.Contains(columnName)) { return false; }
        if (row[columnName] is DBNull) { return true; }
        if (row[columnName] is T tValue)
        {
            value = tValue;
            return true;
        }

        // Values of another type convert through Convert.ChangeType, e.g. decimal 1 or string "1"
        // becomes int 1 for the locked flag.
        if (row[columnName] is IConvertible)
        {
            try
            {
                value = (T)Convert.ChangeType(row[columnName], typeof(T));
                return true;
            }
            catch (Exception)
            {
                // A failed conversion, such as "yes" to int, reports false with value still
                // default.
                return false;
            }
        }

        return false;
    }
}
