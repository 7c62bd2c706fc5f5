using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.EOD.DomainObjects.Adapters;

namespace Allabex.EOD.DomainModels.Models;

/// <summary>
/// Base of the exchange models: the exchange adapter and the settings adapter on the data source
/// the model was resolved for.
/// </summary>
public abstract class EodModelBase : BaseModel
{
    private readonly DbAccessProvider m_dbAccessProvider;
    private EodAdapter m_adapter;
    private SettingsAdapter m_settingsAdapter;

    protected EodModelBase(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
    {
        m_dbAccessProvider = dbAccessProvider;
    }

    protected EodAdapter Adapter => m_adapter ??= new EodAdapter(new AdapterContext(DataSource, m_dbAccessProvider));

    protected SettingsAdapter SettingsAdapter => m_settingsAdapter ??= new SettingsAdapter(new AdapterContext(DataSource, m_dbAccessProvider));
}
