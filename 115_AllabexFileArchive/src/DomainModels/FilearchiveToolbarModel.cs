using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.FileArchive.DomainModels;

/// <summary>
/// The file archive's commands for an object's form: the toolbar the archive database keeps for the
/// object, read from the archive's own data source.
/// </summary>
public class FilearchiveToolbarModel
{
    private readonly DbAccessProvider m_dbAccessProvider;

    public FilearchiveToolbarModel(DbAccessProvider dbAccessProvider)
    {
        m_dbAccessProvider = dbAccessProvider;
    }

    /// <summary>
    /// The archive's toolbar of the object, read from the archive data source.
    /// </summary>
    public Task<ToolbarOutcome> LoadFilearchiveToolbarAsync(string objectCode, DataSource fileArchiveDataSource, CancellationToken cancellationToken)
    {
        var adapter = new ToolbarAdapter(new AdapterContext(fileArchiveDataSource, m_dbAccessProvider));
        return adapter.LoadOutcomeAsync(new ToolbarIdentifier { ObjectCode = objectCode }, cancellationToken);
    }
}
