using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Builds the form of an object's document from its control rows (dbo.sys_object_controls: name,
    /// table_name, column_name, caption, asptype, field_alias, orders, key_column, dict_code, attributes).
    /// </summary>
    public class DocumentEditSchemaAdapter : BaseDocumentSchemaAdapter<DocumentEditSchemaOutcome, DocumentSchemaIdentifier>
    {
        public DocumentEditSchemaAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The form of the object, its controls in order.
        /// </summary>
        public override async Task<DocumentEditSchemaOutcome> LoadOutcomeAsync(DocumentSchemaIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var controls = await LoadControlsAsync(identifier.ObjectCode, cancellationToken).ConfigureAwait(false);
            var schema = new DocumentEditSchemaOutcome { ObjectCode = identifier.ObjectCode };
            await BuildEditSchemaAsync(null, schema, controls, cancellationToken).ConfigureAwait(false);
            return schema;
        }

        /// <summary>
        /// Adds a control to the schema for each row of the control table; a row without a name is
        /// named after its column. The document is the record the form is built for; null builds
        /// the form from the table alone.
        /// </summary>
        public Task BuildEditSchemaAsync(DocumentEditOutcome document, DocumentEditSchemaOutcome schema, DataTable controls, CancellationToken cancellationToken = default)
        {
            foreach (DataRow row in controls.Rows)
            {
                var control = new ControlSchema2
                {
                    Name = Text(row, "name") ?? Text(row, "column_name"),
                    ObjectCode = schema.ObjectCode,
                    TableName = Text(row, "table_name"),
                    ColumnName = Text(row, "column_name"),
                    Caption = Text(row, "caption"),
                    AspType = Text(row, "asptype"),
                    FieldAlias = Value(row, "field_alias") == null ? null : Convert.ToInt32(Value(row, "field_alias")),
                    Orders = Value(row, "orders") == null ? 0 : Convert.ToInt32(Value(row, "orders")),
                    KeyColumnName = Text(row, "key_column"),
                    DictionaryCode = Text(row, "dict_code")
                };
                // "name=value;name=value"
                foreach (var attribute in (Text(row, "attributes") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var pair = attribute.Split(new[] { '=' }, 2);
                    control.Attributes[pair[0].Trim()] = pair.Length > 1 ? pair[1].Trim() : string.Empty;
                }
                schema.ControlSchemas[control.Name] = control;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Control rows of the object, in order.
        /// </summary>
        protected async Task<DataTable> LoadControlsAsync(string objectCode, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var objCode = dbAccess.CreateParameter("obj_code", objectCode);
            var text = "select name, table_name, column_name, caption, asptype, field_alias, orders, key_column, dict_code, attributes from dbo.sys_object_controls where obj_code = " +
                       dbAccess.GetParameterPlaceholder(objCode.ParameterName) + " order by orders";
            return await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text, text, cancellationToken, objCode).ConfigureAwait(false);
        }

        private static object Value(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? row[column] : null;
        }

        private static string Text(DataRow row, string column)
        {
            return Value(row, column)?.ToString();
        }
    }
}
