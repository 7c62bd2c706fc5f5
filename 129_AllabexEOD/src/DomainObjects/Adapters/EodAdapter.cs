/*
 * Reads and writes the exchange tables through the base adapter's DbAccess, building each command
 * text with provider placeholders and passing values as parameters. Protocol lookups share
 * SelectProtocolAsync, which maps the first matching row to an EodProtocol. Document reads and
 * writes go one link at a time with no shared connection, while SaveHolidaysAsync runs all its
 * deletes and inserts on one connection and transaction.
 */
using System.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.EOD;

namespace Allabex.EOD.DomainObjects.Adapters;

/// <summary>
/// Exchange protocols (dbo.eod_protocols), the documents of the objects exchanged (dbo.eod_documents)
/// and the holiday calendar (dbo.eod_holidays).
/// </summary>
public class EodAdapter : BaseAdapter
{
    public EodAdapter(IAdapterContext context) : base(context)
    {
    }

    /// <summary>
    /// Looks up a protocol by its code alone. The null second value makes SelectProtocolAsync send
    /// one parameter, and string.Format ignores the unused placeholder argument.
    /// </summary>
    public async Task<EodProtocol> GetProtocolAsync(string code, CancellationToken cancellationToken)
    {
        return await SelectProtocolAsync("code = {0}", code, null, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The object's protocol of the direction (the first by code); null when it has none.
    /// </summary>
    public async Task<EodProtocol> GetObjectProtocolAsync(string objCode, EodProtocolDirection direction, CancellationToken cancellationToken)
    {
        // The direction is sent as its integer value, matching how SelectProtocolAsync reads the
        // direction column back with Convert.ToInt32.
        return await SelectProtocolAsync("obj_code = {0} and direction = {1}", objCode, (int)direction, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Contents of the object's documents by link; links without a document are left out.
    /// </summary>
    public async Task<Dictionary<string, string>> GetDocumentsAsync(string objCode, IEnumerable<string> links, CancellationToken cancellationToken)
    {
        var result = new Dictionary<string, string>();
        var dbAccess = DbAccess;
        // Runs one scalar query per link, so an empty sequence yields an empty dictionary, and a
        // repeated link simply writes the same key again.
        foreach (var link in links)
        {
            var pObj = dbAccess.CreateParameter("objCode", objCode);
            var pLink = dbAccess.CreateParameter("link", link);
            var content = await dbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
                $"select content from dbo.eod_documents where obj_code = {dbAccess.GetParameterPlaceholder(pObj.ParameterName)} and link = {dbAccess.GetParameterPlaceholder(pLink.ParameterName)}",
                cancellationToken, pObj, pLink).ConfigureAwait(false);
            // A missing row and a null content both come back as something other than a string, so
            // they are skipped rather than stored as null.
            if (content is string text)
                result[link] = text;
        }
        return result;
    }

    /// <summary>
    /// Writes the document; a document already there is replaced only when asked to. False when it
    /// was there and left.
    /// </summary>
    public async Task<bool> SaveDocumentAsync(string objCode, string link, string content, bool replace, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var pObj = dbAccess.CreateParameter("objCode", objCode);
        var pLink = dbAccess.CreateParameter("link", link);
        var pContent = dbAccess.CreateParameter("content", content);
        string o = dbAccess.GetParameterPlaceholder(pObj.ParameterName), l = dbAccess.GetParameterPlaceholder(pLink.ParameterName), c = dbAccess.GetParameterPlaceholder(pContent.ParameterName);
        var exists = await dbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
            $"select count(*) from dbo.eod_documents where obj_code = {o} and link = {l}", cancellationToken, pObj, pLink).ConfigureAwait(false);
        // Convert.ToInt64 accepts whichever integer type the provider returns for count(*).
        if (Convert.ToInt64(exists) > 0)
        {
            // An existing document with replace false is left as it is and reported by returning
            // false, while a new document is inserted whatever replace says.
            if (!replace)
                return false;
            await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                $"update dbo.eod_documents set content = {c} where obj_code = {o} and link = {l}", cancellationToken, pObj, pLink, pContent).ConfigureAwait(false);
            return true;
        }
        await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text,
            $"insert into dbo.eod_documents (obj_code, link, content) values ({o}, {l}, {c})", cancellationToken, pObj, pLink, pContent).ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Replaces the calendar of the years with the given days (kind 'H' holiday, 'S' shortened day).
    /// </summary>
    public async Task SaveHolidaysAsync(IEnumerable<int> years, IEnumerable<(DateTime Day, char Kind)> days, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        await using var connection = await dbAccess.GetOpenConnectionAsync(DataSource.ConnectionSettings, cancellationToken).ConfigureAwait(false);
        await using var transaction = await dbAccess.BeginTransactionAsync(DataSource.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
        // Each year's range is half-open: for 2024 the rows removed run from 2024-01-01 up to but
        // not including 2025-01-01, so times on the last day are caught too.
        foreach (var year in years)
        {
            var pFrom = dbAccess.CreateParameter("dayFrom", new DateTime(year, 1, 1));
            var pTo = dbAccess.CreateParameter("dayTo", new DateTime(year + 1, 1, 1));
            await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, transaction, CommandType.Text,
                $"delete from dbo.eod_holidays where day >= {dbAccess.GetParameterPlaceholder(pFrom.ParameterName)} and day < {dbAccess.GetParameterPlaceholder(pTo.ParameterName)}",
                cancellationToken, pFrom, pTo).ConfigureAwait(false);
        }
        // Days are inserted after all deletes, and a day outside the listed years is added without
        // its year being cleared first.
        foreach (var (day, kind) in days)
        {
            var pDay = dbAccess.CreateParameter("day", day);
            var pKind = dbAccess.CreateParameter("kind", kind.ToString());
            await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, transaction, CommandType.Text,
                $"insert into dbo.eod_holidays (day, kind) values ({dbAccess.GetParameterPlaceholder(pDay.ParameterName)}, {dbAccess.GetParameterPlaceholder(pKind.ParameterName)})",
                cancellationToken, pDay, pKind).ConfigureAwait(false);
        }
        // Nothing is committed until every delete and insert has succeeded, and an exception
        // before this line leaves the transaction uncommitted when it is disposed.
        await dbAccess.CommitTransactionAsync(DataSource.ConnectionSettings, transaction, cancellationToken).ConfigureAwait(false);
    }

    private async Task<EodProtocol> SelectProtocolAsync(string where, object first, object second, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var p1 = dbAccess.CreateParameter("p1", first);
        // A null second value is replaced by DBNull so the parameter can still be created, though
        // it is only sent when the condition uses it.
        var p2 = dbAccess.CreateParameter("p2", second ?? DBNull.Value);
        var condition = string.Format(where, dbAccess.GetParameterPlaceholder(p1.ParameterName), dbAccess.GetParameterPlaceholder(p2.ParameterName));
        var parameters = second == null ? new[] { p1 } : new[] { p1, p2 };
        var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
            $"select code, obj_code, direction, title, file_mask, file_filter, maket_code, need_sign, sign_settings from dbo.eod_protocols where {condition} order by code",
            cancellationToken, parameters).ConfigureAwait(false);
        // Only the first row is used, and with no match the caller gets null instead of an
        // exception.
        if (table.Rows.Count == 0)
            return null;
        // code and obj_code are cast directly, so those columns must not be null. The optional
        // text columns use as and come back null for DBNull, and need_sign counts as true only for
        // a stored boolean true.
        var row = table.Rows[0];
        return new EodProtocol
        {
            Code = (string)row["code"],
            ObjCode = (string)row["obj_code"],
            Direction = (EodProtocolDirection)Convert.ToInt32(row["direction"]),
            Title = row["title"] as string,
            FileMask = row["file_mask"] as string,
            FileFilter = row["file_filter"] as string,
            MaketCode = row["maket_code"] as string,
            NeedSign = row["need_sign"] is true,
            SignSettings = row["sign_settings"] as string
        };
    }
}
