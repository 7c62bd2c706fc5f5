/*
 * Reads and writes the relation table through the base adapter's DbAccess, always with named
 * parameters. The text of each placeholder comes from GetParameterPlaceholder, so the SQL follows
 * the provider's parameter syntax. Adding is guarded by "where not exists", so a pair is stored
 * only once. The result tells FileArchiveModel whether a row was inserted, and the model counts
 * those results.
 */
using System.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.FileArchive.DomainObjects.Adapters;

/// <summary>
/// Relations between the e-cards of the file archive (table dbo.fa_ecard_relations: parent card,
/// related card), and the cards themselves (dbo.fa_ecards).
/// </summary>
public class EcardRelationAdapter : BaseAdapter
{
    public EcardRelationAdapter(IAdapterContext context) : base(context)
    {
    }

    /// <summary>
    /// Relates the card to the parent card; false when they were related already.
    /// </summary>
    public async Task<bool> AddRelationAsync(int parentLink, int relatedLink, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var parent = dbAccess.CreateParameter("parent", parentLink);
        var related = dbAccess.CreateParameter("related", relatedLink);
        // Each placeholder appears twice in the insert, once in the values and once in the exists
        // check. Both uses bind to the same parameter object.
        var p = dbAccess.GetParameterPlaceholder(parent.ParameterName);
        var r = dbAccess.GetParameterPlaceholder(related.ParameterName);
        var count = await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text,
            $"insert into dbo.fa_ecard_relations (parent_link, related_link) select {p}, {r} " +
            $"where not exists (select 1 from dbo.fa_ecard_relations where parent_link = {p} and related_link = {r})",
            cancellationToken, parent, related).ConfigureAwait(false);
        // The affected row count is 1 when the pair was inserted and 0 when it already existed.
        // For example, adding parent 5 and related 7 twice gives true and then false.
        return count > 0;
    }

    public async Task DeleteRelationAsync(int parentLink, int relatedLink, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var parent = dbAccess.CreateParameter("parent", parentLink);
        var related = dbAccess.CreateParameter("related", relatedLink);
        // Deleting a pair that does not exist affects no rows, and that outcome is not reported to
        // the caller.
        await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text,
            $"delete from dbo.fa_ecard_relations where parent_link = {dbAccess.GetParameterPlaceholder(parent.ParameterName)} and related_link = {dbAccess.GetParameterPlaceholder(related.ParameterName)}",
            cancellationToken, parent, related).ConfigureAwait(false);
    }

    /// <summary>
    /// The parent cards of the card (columns link, name), by link.
    /// </summary>
    public async Task<DataTable> GetParentsAsync(int link, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var related = dbAccess.CreateParameter("related", link);
        // The rows come back ordered by link. A card with no parents gives an empty table, which
        // the model reports as having no parent cards.
        return await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
            "select e.link, e.name from dbo.fa_ecard_relations r join dbo.fa_ecards e on e.link = r.parent_link " +
            $"where r.related_link = {dbAccess.GetParameterPlaceholder(related.ParameterName)} order by e.link",
            cancellationToken, related).ConfigureAwait(false);
    }
}
