/*
 * Reads the stored login settings and the current access token for an external service, and saves
 * a renewed access token back through a stored procedure. The service host is read separately from
 * the general settings store through the injected SettingsAdapter.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Utilities;

namespace Allabex.WebNext.GZ.Models.Adapters;

/// <summary>
/// Filled field by field from one row of the settings procedure; when that procedure returns no
/// rows, the text fields stay null and tokenexpires stays at default(DateTime).
/// </summary>
public class RtsZmoSettingsOutcome
{
    public string login;
    public string key;
    public string encodedcode;
    public string accesstoken;
    public DateTime tokenexpires;
}

/// <summary> Адаптер ЗМО Росреестра </summary>
public class RtsZmoAdapter : BaseDataAdapter
{
    private readonly SettingsAdapter m_settingsAdapter;
    public RtsZmoAdapter(IAdapterContext context,
        SettingsAdapter settingsAdapter) : base(context)
    {
        m_settingsAdapter = settingsAdapter;
    }

    /// <summary>
    /// Настройки подключения ЗМО Росреестра.
    /// </summary>
    /// <returns>Outcome с настройками подключения.</returns>
    public async Task<RtsZmoSettingsOutcome> GetSettingsAsync(CancellationToken cancellationToken = default)
    {
        var data = await ExecuteDataTableAsync(CommandType.StoredProcedure, "gzw_rts_zmo_auth_settings", 1, cancellationToken);

        RtsZmoSettingsOutcome outcome = new RtsZmoSettingsOutcome();

        // The loop runs over every row, so with several rows the last one wins.
        foreach (DataRow row in data.Rows)
        {
            outcome.login = row["login"].ToString();
            outcome.key = row["key"].ToString();
            outcome.encodedcode = row["encodedcode"].ToString();
            outcome.accesstoken = row["accesstoken"].ToString();
            outcome.tokenexpires = Allabex.Utilities.Utils.ConvertToDateTime(row["tokenexpires"]);
        }

        return outcome;
    }

    /// <summary>
    /// Сохранение accessToken.
    /// </summary>
    /// <param name="accessToken">Действующий токен.</param>
    public async Task SaveAccessTokenAsync(string accessToken, CancellationToken cancellationToken = default)
    {
        var parameters = Param("cAccessToken", accessToken);
        // The returned data set is discarded; the call exists only for its effect of storing the
        // token.
        await ExecuteDataSetAsync(CommandType.StoredProcedure, "gzw_rts_zmo_save_access_token", 1, cancellationToken, parameters);
    }

    /// <summary>
    /// Хост ЗМО Росреестра.
    /// </summary>
    /// <returns>Outcome с хостом ЗМО Росреестра.</returns>
    public async Task<string> GetHostAsync(CancellationToken cancellationToken = default)
    {
        // Reads the host from the settings store, not from the auth settings procedure.
        return await m_settingsAdapter.GetValueAsync("NASTR_WT_RTS_ZMO_HOST", "CHAR_VALUE", cancellationToken);
    }
}
