/*
 * Sends the tables a document names as temporary tables and then runs dbo.bind_ds on the same
 * connection, returning the data set it gives as the outcome's data. The temporary tables are
 * created first because they exist only on that connection. The parameters are built afterwards,
 * and any of them whose value is null or empty is not sent.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// Runs the action of selecting records for a document (dbo.bind_ds): the document's tables named
    /// by the identifier go to the server as temporary tables of the connection first; the action's
    /// answer is the document's data.
    /// </summary>
    public class BindDSAdapter : BaseAdapter
    {
        public BindDSAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Uses the adapter's own Arguments, so the connection is the one the adapter was made
        /// with.
        /// </summary>
        public Task<DocumentEditOutcome> LoadOutcomeAsync(BindDSIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return LoadOutcomeAsync(Arguments, identifier, cancellationToken);
        }

        /// <summary>
        /// Runs the action on the connection of the arguments.
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(CommandArguments arguments, BindDSIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            // One open connection serves both the temporary tables and the procedure, and it is
            // disposed when the method ends.
            await using var connection = await dbAccess.GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken).ConfigureAwait(false);

            // A null map of temporary tables gives no temporary tables, and the procedure runs
            // anyway.
            foreach (var temp in identifier.TempTableNames ?? new Dictionary<string, string>())
            {
                var tables = identifier.FilterData?.DocumentData?.Tables;
                // The lookup tries the key as given and then without leading '#'. For example,
                // "#lines" finds a document table named "#lines" or "lines". A key matching
                // neither is skipped.
                var table = tables?[temp.Key] ?? tables?[temp.Key.TrimStart('#')];
                if (table == null)
                    continue;
                // "*" copies every column. Otherwise the value is a comma list, such as "id, qty",
                // which gives a table of just those columns. Its rows follow the table's default
                // view, with distinct off. Either way a new table is made, so renaming it leaves
                // the document's own table alone.
                table = temp.Value == "*" ? table.Copy() : table.DefaultView.ToTable(false, temp.Value.Split(',').Select(c => c.Trim()).ToArray());
                table.TableName = temp.Key;
                await dbAccess.CreateTempTableAsync(arguments.ConnectionSettings, connection, null, table, cancellationToken).ConfigureAwait(false);
            }

            var parameters = new List<DbParameter>();
            // Leaves the parameter out when the value is null or empty.
            void Add(string name, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    parameters.Add(dbAccess.CreateParameter(name, value));
            }
            Add("_cDocCode", identifier.FilterData?.DocCode);
            Add("_cMode", identifier.Mode);
            // Links are joined with commas, so ["1","2"] gives "1,2". An empty list gives "", so
            // no parameter is sent.
            Add("_cLinks", identifier.Links == null ? null : string.Join(",", identifier.Links));
            Add("_cValues", identifier.Values == null ? null : string.Join(",", identifier.Values));
            Add("_cVariantXml", identifier.VariantXML);
            Add("_cTableAliases", identifier.TableAliases);

            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, connection, null, CommandType.StoredProcedure, "dbo.bind_ds", 0,
                cancellationToken, parameters.ToArray()).ConfigureAwait(false);
            return new DocumentEditOutcome { Data = data };
        }
    }
}
