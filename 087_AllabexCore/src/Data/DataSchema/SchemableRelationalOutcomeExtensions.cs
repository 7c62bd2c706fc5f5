using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.Client;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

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

        /// <summary>
        /// Makes the data of a record of the object ready for the client: the data set is named after the
        /// object, its tables after the object's tables in document order (the first table takes the name of
        /// the alias of order 1, and so on; tables beyond the aliases, or whose name another table holds, keep
        /// theirs); with withSchema each table has its schema in DataSchema at its place, made from its
        /// columns where the outcome has none.
        /// </summary>
        public static void PrepareDocument(this SchemableRelationalOutcome outcome, string objectCode, Allabex.Core.DomainObjects.ObjectAliases aliases, bool withSchema)
        {
            var data = outcome?.Data;
            if (data == null)
                return;
            data.DataSetName = objectCode;
            var names = aliases?.GetTableAliases() ?? new string[0];
            for (var i = 0; i < data.Tables.Count && i < names.Length; i++)
            {
                if (!string.IsNullOrEmpty(names[i]) && !data.Tables.Contains(names[i]))
                    data.Tables[i].TableName = names[i];
            }
            if (!withSchema)
                return;
            outcome.DataSchema ??= new TableSchemaCollection();
            for (var i = 0; i < data.Tables.Count; i++)
            {
                var table = data.Tables[i];
                if (i < outcome.DataSchema.Count)
                {
                    outcome.DataSchema[i].TableName = table.TableName;
                    continue;
                }
                var schema = new TableSchema(table.TableName);
                foreach (DataColumn column in table.Columns)
                    schema.Columns[column.ColumnName] = new ColumnSchema
                    {
                        ColumnName = column.ColumnName, Caption = column.Caption, ColumnOrdinal = column.Ordinal,
                        DataType2 = column.DataType, AllowDBNull = column.AllowDBNull, MaxLength = column.MaxLength
                    };
                outcome.DataSchema.Add(schema);
            }
        }
    }
}
