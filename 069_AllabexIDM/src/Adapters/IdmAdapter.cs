/*
 * Reads and writes the IDM tables dbo.idm_events, dbo.idm_temp_links and dbo.idm_users with
 * parameterized SQL run through the DbAccess of the base class, in PostgreSQL syntax (now(),
 * make_interval, limit). Pool events are waiting while their status is null: GetEventsAsync reads
 * a batch of them, SetEventResultAsync stamps each with a status, error and processing time, and
 * ResetEventsAsync makes rows with a given status wait again. Temporary links get their expiry
 * from the database clock when created and are deleted against that same clock. The link lifetime
 * and the password lifetime are settings read through GetIntValueAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.IDM.Models.Entities;
using Allabex.IDM.Models.Enums;
using Allabex.IDM.Utils;

namespace Allabex.IDM.Adapters;

/// <summary>
/// The IDM database as sql/idm.sql lays it out.
/// </summary>
public class IdmAdapter : BaseIdmAdapter, IIdmAdapter
{
    /// <summary>
    /// Setting object: lifetime of a temporary link, hours.
    /// </summary>
    public const string TEMP_LINK_LIFETIME = "IDM_TLINK_LIFETIME";

    /// <summary>
    /// Setting object: lifetime of a password, days; 0: passwords do not expire.
    /// </summary>
    public const string PASSWORD_LIFETIME = "IDM_PWD_LIFETIME";

    /// <summary>
    /// Hours used when the stored link lifetime is 0 or less.
    /// </summary>
    private const int DEFAULT_TEMP_LINK_LIFETIME = 24;

    public IdmAdapter(DbAccessProvider dbAccessProvider) : base(dbAccessProvider)
    {
    }

    public async Task CheckConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        // The value of "select 1" is thrown away: only whether the call throws matters, so the
        // caller sees an unreachable database as the exception from ExecuteScalarAsync.
        await GetDbAccess().ExecuteScalarAsync(connectionSettings, null, null, CommandType.Text, "select 1", cancellationToken);
    }

    public async Task<List<EventInfo>> GetEventsAsync(ConnectionSettings connectionSettings, int limit, CancellationToken cancellationToken)
    {
        var dbAccess = GetDbAccess();
        // The limit is a bound parameter, and GetParameterPlaceholder supplies the placeholder
        // syntax of the connected database.
        var pLimit = dbAccess.CreateParameter("limit", limit);
        var table = await dbAccess.ExecuteDataTableAsync(connectionSettings, null, CommandType.Text,
            "select link, events, url, last_status, loginame, pwd_hashbytes, fio, surname, name, patronymic, locked, post, phone, email, " +
            "entity_code, note, certsn, certissuer, mask_entry from dbo.idm_events where status is null order by link " +
            $"limit {dbAccess.GetParameterPlaceholder(pLimit.ParameterName)}", cancellationToken, pLimit);
        // The EventInfo row constructor reads these exact column names, so the select list and
        // that constructor must stay in step.
        return table.Rows.Cast<DataRow>().Select(row => new EventInfo(row)).ToList();
    }

    public async Task SetEventResultAsync(ConnectionSettings connectionSettings, EventInfo eventInfo, CancellationToken cancellationToken)
    {
        var dbAccess = GetDbAccess();
        var pLink = dbAccess.CreateParameter("link", eventInfo.Link);
        // The column stores the numeric RequestStatus, e.g. error_sid is kept as 502.
        var pStatus = dbAccess.CreateParameter("status", (int)eventInfo.Status);
        var pError = dbAccess.CreateParameter("error", eventInfo.ErrorMsg);
        await dbAccess.ExecuteNonQueryAsync(connectionSettings, null, CommandType.Text,
            $"update dbo.idm_events set status = {dbAccess.GetParameterPlaceholder(pStatus.ParameterName)}, " +
            $"error_msg = {dbAccess.GetParameterPlaceholder(pError.ParameterName)}, processed = now() " +
            $"where link = {dbAccess.GetParameterPlaceholder(pLink.ParameterName)}", cancellationToken, pLink, pStatus, pError);
    }

    public Task<int> ResetEventsAsync(ConnectionSettings connectionSettings, RequestStatus status, CancellationToken cancellationToken)
    {
        var dbAccess = GetDbAccess();
        var pStatus = dbAccess.CreateParameter("status", (int)status);
        // The current status is copied into last_status before it is cleared, so the row waits
        // again and EventInfo can still see how it last ended; the result is the number of rows
        // updated, e.g. every row at 502 when called for error_sid.
        return dbAccess.ExecuteNonQueryAsync(connectionSettings, null, CommandType.Text,
            $"update dbo.idm_events set last_status = status, status = null where status = {dbAccess.GetParameterPlaceholder(pStatus.ParameterName)}",
            cancellationToken, pStatus);
    }

    public async Task<Dictionary<string, int>> GetEventStatisticsAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        // Waiting events have a null status and are counted under 0, which is RequestStatus.none,
        // so their key becomes "none".
        var table = await GetDbAccess().ExecuteDataTableAsync(connectionSettings, null, CommandType.Text,
            "select coalesce(status, 0) as status, count(*) as cnt from dbo.idm_events group by coalesce(status, 0)", cancellationToken);
        // The group by yields one row per distinct number, so the names never collide in
        // ToDictionary; a number with no enum member, e.g. 999, appears under the key "999".
        return table.Rows.Cast<DataRow>().ToDictionary(
            row => ((RequestStatus)Convert.ToInt32(row["status"])).ToString(),
            row => Convert.ToInt32(row["cnt"]));
    }

    public async Task<int> GetTempLinkLifetimeAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        var hours = await GetIntValueAsync(connectionSettings, null, TEMP_LINK_LIFETIME, cancellationToken);
        // A setting of 0 or -3 gives 24 hours; 48 stays 48.
        return hours > 0 ? hours : DEFAULT_TEMP_LINK_LIFETIME;
    }

    public async Task<TempLink> CreateTempLinkAsync(ConnectionSettings connectionSettings, string login, int lifetimeHours, CancellationToken cancellationToken)
    {
        var dbAccess = GetDbAccess();
        // The hash is made before the insert so the same value is stored and returned; Link is
        // filled in only after the database hands back the new key.
        var tempLink = new TempLink { Login = login, Hash = IdmUtils.GenerateHashLink(login) };
        var pLogin = dbAccess.CreateParameter("login", login);
        var pHash = dbAccess.CreateParameter("hash", tempLink.Hash);
        var pHours = dbAccess.CreateParameter("hours", lifetimeHours);
        // The expiry is computed by the database: with lifetimeHours 24 it is now() plus 24 hours.
        // "returning link" makes the new row's key the scalar result.
        var link = await dbAccess.ExecuteScalarAsync(connectionSettings, null, null, CommandType.Text,
            $"insert into dbo.idm_temp_links (login, hash, expires) values ({dbAccess.GetParameterPlaceholder(pLogin.ParameterName)}, " +
            $"{dbAccess.GetParameterPlaceholder(pHash.ParameterName)}, now() + make_interval(hours => {dbAccess.GetParameterPlaceholder(pHours.ParameterName)})) returning link",
            cancellationToken, pLogin, pHash, pHours);
        // A key that does not convert to an int gives null, which NotifyUserAsync treats as a
        // failure.
        if (!Allabex.Utilities.Utils.TryToInt(link, out var linkValue))
        {
            return null;
        }
        tempLink.Link = linkValue;
        return tempLink;
    }

    public Task<int> DeleteExpiredTempLinksAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        // Compares against the database's now(), the same clock that set expires at creation.
        return GetDbAccess().ExecuteNonQueryAsync(connectionSettings, null, CommandType.Text,
            "delete from dbo.idm_temp_links where expires < now()", cancellationToken);
    }

    public async Task<List<IdmUser>> GetUsersWithExpiredPwdAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        var days = await GetIntValueAsync(connectionSettings, null, PASSWORD_LIFETIME, cancellationToken);
        // 0 or less means passwords do not expire, so an empty list is returned without querying
        // the users.
        if (days <= 0)
        {
            return new List<IdmUser>();
        }

        var dbAccess = GetDbAccess();
        var pDays = dbAccess.CreateParameter("days", days);
        // With days 90 this selects users whose pwd_date is earlier than 90 days ago; a null
        // pwd_date compares as unknown in SQL and is left out.
        var table = await dbAccess.ExecuteDataTableAsync(connectionSettings, null, CommandType.Text,
            "select loginame, fio, email from dbo.idm_users " +
            $"where pwd_date < now() - make_interval(days => {dbAccess.GetParameterPlaceholder(pDays.ParameterName)}) order by loginame",
            cancellationToken, pDays);
        // Only login, full name and e-mail are read; every other IdmUser property keeps its
        // default.
        return table.Rows.Cast<DataRow>().Select(row => new IdmUser
        {
            Login = row["loginame"].ToString(),
            FIO = row["fio"].ToString(),
            Email = row["email"].ToString()
        }).ToList();
    }
}
