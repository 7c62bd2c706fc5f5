using System.Data.Common;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.DbClient;
using Allabex.EOD.DomainModels.Settings;

namespace Allabex.EOD.DomainModels.Models;

/// <summary>
/// The exchange protocols of objects and the exchange settings of the server.
/// </summary>
public class ProtocolCodeModel : EodModelBase
{
    public ProtocolCodeModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps, dbAccessProvider)
    {
    }

    /// <summary>
    /// Code of the object's protocol for documents of the direction (incoming: import); null when
    /// the object has none.
    /// </summary>
    public async Task<string> GetProtocolCodeAsync(string objCode, EODDirection direction, CancellationToken cancellationToken = default)
    {
        var protocol = await Adapter.GetObjectProtocolAsync(objCode,
            direction == EODDirection.Incoming ? EodProtocolDirection.Import : EodProtocolDirection.Export, cancellationToken).ConfigureAwait(false);
        return protocol?.Code;
    }

    /// <summary>
    /// The exchange folders of the server: the common values, or the user's own when not common.
    /// </summary>
    public async Task<EodServiceSettings> GetEodServiceSettingAsync(bool common, CancellationToken cancellationToken = default)
    {
        var user = common ? -1 : DataSource?.ConnectionSettings?.UserId ?? -1;
        return new EodServiceSettings
        {
            ExportDirectory = await SettingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EOD_EXPORT_DIR", "CHAR_VALUE", user, cancellationToken).ConfigureAwait(false),
            ImportDirectory = await SettingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EOD_IMPORT_DIR", "CHAR_VALUE", user, cancellationToken).ConfigureAwait(false)
        };
    }
}
