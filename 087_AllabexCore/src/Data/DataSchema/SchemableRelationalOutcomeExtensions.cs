using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.Client;
using Allabex.DbClient;

namespace Allabex.Core.Data.DataSchema
{
    /// <summary>
    /// Reading whole tables of a database into a result.
    /// </summary>
    public static class SchemableRelationalOutcomeExtensions
    {
        /// <summary>
        /// Reads all rows of the table of the database the settings name; with withSchema the
        /// schema of the table is read with them, otherwise only the data is kept.
        /// </summary>
        public static async Task ReadAsync(this SchemableRelationalOutcome outcome, ConnectionSettings connectionSettings, bool withSchema, string tableName,
            CancellationToken cancellationToken = default)
        {
            using var connection = await DataProvider.GetOpenConnectionAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
            using var command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = "select * from " + tableName;
            using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
            var schemaCount = outcome.DataSchema?.Count ?? 0;
            await outcome.ReadAsync(reader, null, cancellationToken).ConfigureAwait(false);
            if (!withSchema)
            {
                while (outcome.DataSchema.Count > schemaCount)
                    outcome.DataSchema.RemoveAt(outcome.DataSchema.Count - 1);
            }
        }
    }
}
