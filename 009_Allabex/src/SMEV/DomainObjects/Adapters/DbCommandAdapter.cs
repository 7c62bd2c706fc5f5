/*
 * Forwards database work for settings, system values and links, reference settings and HTML
 * reports to other adapters, passing each one the connection and cancellation token held by a
 * KsDbClientAsync. Most methods use a client the caller supplies and leaves open. The public
 * SaveReferAsync and the GetHtmlCodeAsync overload that takes CommandArguments open their own
 * client from the factory and dispose it once the call finishes. Settings calls pass the
 * SettingsUser value on as an int.
 */
using System.Data;
using System.Data.Common;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.Utils.Extensions;

namespace Allabex.SMEV.DomainObjects.Adapters;

public class DbCommandAdapter : BaseAdapter
{
    /// <summary>
    /// Used only by the overloads that open and dispose their own client.
    /// </summary>
    private readonly KsDbClientFactory m_ksDbClientFactory;
    private readonly BaseDataAdapter _baseDataAdapter;
    private readonly SettingsAdapter _settingsAdapter;
    private readonly ObjSettingsAdapter _objSettingsAdapter;
    private readonly HtmlReportAdapter m_htmlReportAdapter;

    public DbCommandAdapter(IAdapterContext context, HtmlReportAdapter htmlReportAdapter,
        SettingsAdapter settingsAdapter, ObjSettingsAdapter objSettingsAdapter, BaseDataAdapter baseDataAdapter,
        KsDbClientFactory ksDbClientFactory) : base(context)
    {
        m_htmlReportAdapter = htmlReportAdapter;
        _settingsAdapter = settingsAdapter;
        _baseDataAdapter = baseDataAdapter;
        m_ksDbClientFactory = ksDbClientFactory;
        _objSettingsAdapter = objSettingsAdapter;
    }

    /// <summary>
    /// The caller owns the client, so this neither opens nor disposes the connection.
    /// </summary>
    public async Task InsertSysValuesAsync(KsDbClientAsync client, DbParameter pRid, SerializableStringDictionary values)
    {
        await _baseDataAdapter.InsertSysValuesAsync(client.Connection, pRid, values, client.CancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<SaveResult> DeleteSysValuesAsync(KsDbClientAsync client, DbParameter pRid)
    {
        return await _baseDataAdapter.DeleteSysValuesAsync(client.Connection, pRid, client.CancellationToken)
            .ConfigureAwait(false);
    }

    public async Task InsertSysLinksAsync(KsDbClientAsync client, DbParameter pRid, List<int> links)
    {
        await _baseDataAdapter.InsertSysLinksAsync(client.Connection, pRid, links, client.CancellationToken)
            .ConfigureAwait(false);
    }

    public async Task InsertSysLinksAsync(KsDbClientAsync client, DbParameter pRid, List<string> links)
    {
        await _baseDataAdapter.InsertSysLinksAsync(client.Connection, pRid, links, client.CancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<SaveResult> DeleteSysLinksAsync(KsDbClientAsync client, DbParameter pRid)
    {
        return await _baseDataAdapter.DeleteSysLinksAsync(client.Connection, pRid, client.CancellationToken)
            .ConfigureAwait(false);
    }

    #region SysObjSettings

    /// <summary>
    /// The SettingsUser enum is cast to int because the settings adapter takes the user as a
    /// number.
    /// </summary>
    public async Task<int> GetCaseValueAsync(KsDbClientAsync client, string objCode, string propCode,
        SettingsUser user)
    {
        return await _settingsAdapter
            .GetCaseValueAsync(client.Connection, objCode, propCode, (int)user, client.CancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<bool> GetBoolValueAsync(KsDbClientAsync client, string objCode, string propCode,
        SettingsUser user)
    {
        var value = await GetValueAsync(client, objCode, propCode, user).ConfigureAwait(false);
        // Any nonzero integer reads as true, so "1" or "2" gives true and "0" gives false.
        return value.To<int>() != 0;
    }

    public async Task<string> GetValueAsync(KsDbClientAsync client, string objCode, string propCode,
        SettingsUser user)
    {
        return await _settingsAdapter
            .GetValueAsync(client.Connection, objCode, propCode, (int)user, client.CancellationToken)
            .ConfigureAwait(false);
    }

    public async Task SetValueAsync(KsDbClientAsync client, string objCode, string propCode, string propValue,
        SettingsUser user)
    {
        await _settingsAdapter.SetValueAsync(client.Connection, objCode, propCode, propValue, (int)user,
            client.CancellationToken).ConfigureAwait(false);
    }

    #endregion

    #region SysObjSettingsLinks

    /// <summary>
    /// The client is opened against DataSource and disposed by the using declaration after the save
    /// completes; the string from the private overload is converted to ObjectResult&lt;string&gt;
    /// on return.
    /// </summary>
    public async Task<ObjectResult<string>> SaveReferAsync(SaveReferData referData, CancellationToken cancellationToken)
    {
        using var client = await m_ksDbClientFactory.GetDbClientAsync(DataSource, cancellationToken).ConfigureAwait(false);
        return await SaveReferAsync(client, referData).ConfigureAwait(false);
    }

    private async Task<string> SaveReferAsync(KsDbClientAsync client, SaveReferData referData)
    {
        // When Reset is set, a first call runs with null for both the insert and delete link lists
        // before the real save. Its result is discarded, and only the second call's value is
        // returned.
        if (referData.Reset)
            await _objSettingsAdapter.SaveReferAsync(client.Connection, null, null, referData.ObjCode,
                referData.PropCode, referData.DictCode, referData.UserId, client.CancellationToken).ConfigureAwait(false);
        return await _objSettingsAdapter.SaveReferAsync(client.Connection, referData.InsLinks, referData.DelLinks,
            referData.ObjCode, referData.PropCode, referData.DictCode, referData.UserId, client.CancellationToken).ConfigureAwait(false);
    }

    #endregion

    #region HtmlReport

    /// <summary>
    /// Unlike SaveReferAsync, the client here is built from the command arguments rather than from
    /// DataSource.
    /// </summary>
    public async Task<HtmlResult> GetHtmlCodeAsync(CommandArguments arguments, DataSet data, CancellationToken cancellationToken)
    {
        using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
        return await GetHtmlCodeAsync(client, data).ConfigureAwait(false);
    }
    /// <summary>
    /// Shared by the overload above and by callers that already hold a client.
    /// </summary>
    public async Task<HtmlResult> GetHtmlCodeAsync(KsDbClientAsync client, DataSet data, int? result = null)
    {
        var ret = await m_htmlReportAdapter.GetHtmlCodeAsync(client.Connection, data, client.CancellationToken).ConfigureAwait(false);
        // The input DataSet is attached to the result, so callers get the data back along with the
        // HTML.
        ret.Data = data;
        // The adapter's Result is overridden only when a value is given: passing 5 sets Result to
        // 5, while null keeps what the report adapter returned.
        if (result != null)
            ret.Result = result.Value;
        return ret;
    }

    #endregion

}
