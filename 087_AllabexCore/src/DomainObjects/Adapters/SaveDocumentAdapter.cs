using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Checks, saves and finalizes an edited document through the functions the object registry names
    /// (dbo.sys_objects: control_proc, save_proc, finalize_proc). The record goes to them as its link
    /// and its tables as JSON ({"table": [{"column": value, ...}, ...], ...}).
    /// </summary>
    public class SaveDocumentAdapter : BaseAdapter
    {
        public SaveDocumentAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Checks the document: the control function answers null when it passes, else the message;
        /// a message starting with "!" is a warning that lets the save go on. An object without a
        /// control function passes.
        /// </summary>
        public async Task<HtmlResult> ControlDocumentAsync(DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var function = await GetFunctionAsync(identifier.ObjectCode, "control_proc", cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(function))
                return new HtmlResult { Link = identifier.Link };

            var message = await CallAsync(function, identifier, cancellationToken).ConfigureAwait(false) as string;
            if (string.IsNullOrEmpty(message))
                return new HtmlResult { Link = identifier.Link };
            return message.StartsWith("!", StringComparison.Ordinal)
                ? new HtmlResult(message.Substring(1)) { Result = HtmlResultTypes.Warning, Link = identifier.Link }
                : new HtmlResult(message) { Result = HtmlResultTypes.Error, Link = identifier.Link };
        }

        /// <summary>
        /// Saves the document through the save function, which answers the link of the saved record.
        /// </summary>
        public async Task<HtmlResult> SaveDocumentAsync(DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var function = await GetFunctionAsync(identifier.ObjectCode, "save_proc", cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(function))
                throw new Allabex.Core.Exceptions.SoftException($"Объект {identifier.ObjectCode} не сохраняется");

            var link = await CallAsync(function, identifier, cancellationToken).ConfigureAwait(false);
            return new HtmlResult { Result = HtmlResultTypes.Ok, Link = Convert.ToString(link, System.Globalization.CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Finishes the saving of the editing session rid: calls the object's finalize function with
        /// the session id, when the object has one.
        /// </summary>
        public async Task FinalizeSavingAsync(DbConnection connection, string objectCode, Guid rid, CancellationToken cancellationToken = default)
        {
            var function = await GetFunctionAsync(objectCode, "finalize_proc", cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(function))
                return;

            var dbAccess = DbAccess;
            var ridParameter = dbAccess.CreateParameter("rid", rid.ToString());
            await dbAccess.ExecuteScalarFunctionAsync(DataSource.ConnectionSettings, connection, null,
                $"{function}({dbAccess.GetParameterPlaceholder(ridParameter.ParameterName)})", cancellationToken, ridParameter).ConfigureAwait(false);
        }

        /// <summary>
        /// <see cref="ControlDocumentAsync(DocumentSaveIdentifier, CancellationToken)"/> on the data source of the
        /// caller's arguments.
        /// </summary>
        public Task<HtmlResult> ControlDocumentAsync(Allabex.Core.Data.CommandArguments arguments, DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return On(arguments).ControlDocumentAsync(identifier, cancellationToken);
        }

        /// <summary>
        /// <see cref="SaveDocumentAsync(DocumentSaveIdentifier, CancellationToken)"/> on the data source of the
        /// caller's arguments.
        /// </summary>
        public Task<HtmlResult> SaveDocumentAsync(Allabex.Core.Data.CommandArguments arguments, DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return On(arguments).SaveDocumentAsync(identifier, cancellationToken);
        }

        /// <summary>
        /// Finishes the saving of the identifier's editing session (its filter's Rid) on the data source of
        /// the caller's arguments; the result tells no error.
        /// </summary>
        public async Task<SaveResult> FinalizeSavingAsync(Allabex.Core.Data.CommandArguments arguments, DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            await On(arguments).FinalizeSavingAsync(null, identifier.ObjectCode, identifier.FilterData?.Rid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);
            return new SaveResult(false);
        }

        private SaveDocumentAdapter On(Allabex.Core.Data.CommandArguments arguments)
        {
            return arguments == null ? this : new SaveDocumentAdapter(ContextOf(arguments));
        }

        /// <summary>
        /// What <see cref="ExecuteDataAsync"/> is asked to write: the record through the object's save
        /// query, or the record's fields and detail rows.
        /// </summary>
        public enum ExecDataMode
        {
            SaveQueryExecute,
            FieldsAndDetails
        }

        /// <summary>
        /// Writes the edited document (<paramref name="outcome"/>) on the caller's connection and
        /// transaction, so the procedures the caller runs next on that connection see it. The object's
        /// save function writes the record's fields and detail rows together, so both modes run it (with
        /// the record's link and its tables as JSON, as <see cref="SaveDocumentAsync"/>); an object
        /// without a save function is not saved. The editing session (<paramref name="rid"/>) and the
        /// document's tables (<paramref name="aliases"/>) stay with the caller: the function takes the
        /// tables from the data.
        /// </summary>
        public async Task ExecuteDataAsync(DocumentEditOutcome outcome, DocumentSaveIdentifier identifier, DbConnection connection, DbTransaction transaction,
            DbParameter rid, ObjectAliases aliases, ExecDataMode mode, CancellationToken cancellationToken = default)
        {
            var function = await GetFunctionAsync(identifier.ObjectCode, "save_proc", cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(function))
                throw new Allabex.Core.Exceptions.SoftException($"Объект {identifier.ObjectCode} не сохраняется");

            var dbAccess = DbAccess;
            var link = dbAccess.CreateParameter("link", identifier.Link);
            var data = dbAccess.CreateParameter("data", JsonConvert.SerializeObject(outcome?.Data));
            await dbAccess.ExecuteScalarFunctionAsync(DataSource.ConnectionSettings, connection, transaction,
                $"{function}({dbAccess.GetParameterPlaceholder(link.ParameterName)}, {dbAccess.GetParameterPlaceholder(data.ParameterName)})",
                cancellationToken, link, data).ConfigureAwait(false);
        }

        /// <summary>
        /// Declarations ("name type") of the temporary table columns a table is saved into: one per
        /// entry of the columns (key: the table's column, value: the temporary column's name, with the
        /// prefix before it); the type comes from the schema of the table at tableIndex when it has the
        /// column, else from the data column, in the types of the server kind.
        /// </summary>
        public static System.Collections.Generic.List<string> CreateTempColumns(Allabex.DbClient.DataSchema.TableSchemaCollection dataSchema,
            Allabex.DbClient.DataSourceTypes dataSourceType, Allabex.Core.Collections.StringObjDictionary columns, DataTable table, string prefix, int tableIndex)
        {
            var tableSchema = dataSchema != null && tableIndex >= 0 && tableIndex < dataSchema.Count ? dataSchema[tableIndex] : null;
            var result = new System.Collections.Generic.List<string>();
            foreach (var column in columns)
            {
                var type = tableSchema != null && tableSchema.Contains(column.Key)
                    ? tableSchema[column.Key].DataType2
                    : table.Columns[column.Key].DataType;
                var sqlType = dataSourceType == Allabex.DbClient.DataSourceTypes.PostgreSql
                    ? Allabex.DbClient.DataSchema.ColumnSchema.GetPgType(type)
                    : GetSqlServerType(type);
                result.Add(prefix + Convert.ToString(column.Value) + " " + sqlType);
            }
            return result;
        }

        private static string GetSqlServerType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int)) return "int";
            if (type == typeof(long)) return "bigint";
            if (type == typeof(short) || type == typeof(byte)) return "smallint";
            if (type == typeof(bool)) return "bit";
            if (type == typeof(decimal)) return "decimal(38,19)";
            if (type == typeof(double)) return "float";
            if (type == typeof(float)) return "real";
            if (type == typeof(DateTime)) return "datetime";
            if (type == typeof(Guid)) return "uniqueidentifier";
            if (type == typeof(byte[])) return "varbinary(max)";
            return "nvarchar(max)";
        }

        private async Task<object> CallAsync(string function, DocumentSaveIdentifier identifier, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var link = dbAccess.CreateParameter("link", identifier.Link);
            var data = dbAccess.CreateParameter("data", JsonConvert.SerializeObject(identifier.DocumentEditOutcome?.Data));
            var result = await dbAccess.ExecuteScalarFunctionAsync(DataSource.ConnectionSettings, null, null,
                $"{function}({dbAccess.GetParameterPlaceholder(link.ParameterName)}, {dbAccess.GetParameterPlaceholder(data.ParameterName)})",
                cancellationToken, link, data).ConfigureAwait(false);
            return result is DBNull ? null : result;
        }

        /// <summary>
        /// The function of the object in the given column of the registry (the column name is one of
        /// this class's own, never the caller's).
        /// </summary>
        private async Task<string> GetFunctionAsync(string objectCode, string column, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var objCode = dbAccess.CreateParameter("obj_code", objectCode);
            var value = await dbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
                $"select {column} from dbo.sys_objects where obj_code = {dbAccess.GetParameterPlaceholder(objCode.ParameterName)}",
                cancellationToken, objCode).ConfigureAwait(false);
            return value as string;
        }
    }
}
