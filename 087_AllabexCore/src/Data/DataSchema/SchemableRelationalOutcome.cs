using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.Data.DataSchema
{
    /// <summary>
    /// Result tables with their schemas, read from a data reader; AllRowsCount holds how many
    /// rows the whole result has when the tables hold only a part of it.
    /// </summary>
    [Serializable]
    public class SchemableRelationalOutcome : RelationalOutcome, ISchemableRelationalOutcome
    {
        public int AllRowsCount { get; set; }

        /// <summary>
        /// The file of the local database the outcome's rows are paged into (null: the rows are kept in memory only).
        /// </summary>
        public string PagingFileName { get; set; }

        /// <summary>
        /// Reads every result set of the reader as a table, with its schema; the schemas given in
        /// dataSchema are used instead of the reader's when there are as many. The tables are
        /// added to those already held.
        /// </summary>
        public async Task ReadAsync(DbDataReader reader, TableSchemaCollection dataSchema = null, CancellationToken token = default)
        {
            Data ??= new DataSet();
            DataSchema ??= new TableSchemaCollection();
            var index = 0;
            while (reader != null && !reader.IsClosed)
            {
                token.ThrowIfCancellationRequested();
                if (reader.FieldCount == 0)
                {
                    if (!await reader.NextResultAsync(token).ConfigureAwait(false))
                        break;
                    continue;
                }
                var schema = dataSchema != null && index < dataSchema.Count
                    ? dataSchema[index]
                    : TableSchemaProvider.CreateSchema(reader.GetSchemaTable());
                var table = new DataTable("Table" + (Data.Tables.Count + 1));
                table.Load(reader);
                schema.TableName ??= table.TableName;
                Data.Tables.Add(table);
                DataSchema.Add(schema);
                index++;
            }
        }

        /// <summary>
        /// Reads every result set of the reader as a table, with its schema, as ReadAsync does.
        /// </summary>
        public void Read(DbDataReader reader)
        {
            Data ??= new DataSet();
            DataSchema ??= new TableSchemaCollection();
            while (reader != null && !reader.IsClosed)
            {
                if (reader.FieldCount == 0)
                {
                    if (!reader.NextResult())
                        break;
                    continue;
                }
                var schema = TableSchemaProvider.CreateSchema(reader.GetSchemaTable());
                var table = new DataTable("Table" + (Data.Tables.Count + 1));
                table.Load(reader);
                schema.TableName ??= table.TableName;
                Data.Tables.Add(table);
                DataSchema.Add(schema);
            }
        }

        public Task ReadAsync(DbDataReader reader, CancellationToken cancellationToken)
        {
            return ReadAsync(reader, null, cancellationToken);
        }
    }
}
