/*
 * Reads an object's registry entry in one round trip: a two-statement text batch selects its
 * header row from dbo.sys_objects and its document tables from dbo.sys_object_tables, both
 * filtered by the same object-code parameter. The first row of the first result fills the title,
 * close codes, procedures and modify time of the settings. Each row of the second result becomes
 * an alias, in the orders sequence the query sorts by. GetObjectAliasesAsync runs the full load
 * and returns only the aliases.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Reads the settings of an object from the object registry: dbo.sys_objects (title, close codes,
    /// list and edit procedures) and dbo.sys_object_tables (the tables of its document in order).
    /// </summary>
    public class DocumentSettingsAdapter : BaseDocumentSchemaAdapter<DocumentSettingsOutcome, DocumentSchemaIdentifier>
    {
        public DocumentSettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Settings of the object; an object missing from the registry gives settings with its code
        /// only (no title, no tables, no procedures).
        /// </summary>
        public override async Task<DocumentSettingsOutcome> LoadOutcomeAsync(DocumentSchemaIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = DbAccess;
            var objCode = dbAccess.CreateParameter("obj_code", identifier.ObjectCode);
            // The placeholder is built once and spliced into both statements, so the one parameter
            // binds both filters; the object code itself never enters the SQL text.
            var placeholder = dbAccess.GetParameterPlaceholder(objCode.ParameterName);
            var text = "select title, close_code, close_code_unique, list_proc, edit_proc, modify_time from dbo.sys_objects where obj_code = " + placeholder + ";" +
                       " select orders, name, key_field, close_code, close_code_unique, type from dbo.sys_object_tables where obj_code = " + placeholder + " order by orders";
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.Text, text, 0, cancellationToken, objCode).ConfigureAwait(false);

            // The code is set before the check, so an unknown object still returns settings
            // carrying it, with every other member left at its default.
            var settings = new DocumentSettingsOutcome { ObjectCode = identifier.ObjectCode };
            if (data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0)
                return settings;

            var row = data.Tables[0].Rows[0];
            // The as casts turn DBNull columns into null rather than throwing; for example, a null
            // list_proc leaves ListProcedure null.
            settings.Title = row["title"] as string;
            settings.CloseCode = row["close_code"] as string;
            settings.CloseCodeUnique = row["close_code_unique"] as string;
            settings.ListProcedure = row["list_proc"] as string;
            settings.EditProcedure = row["edit_proc"] as string;
            settings.ModifyTime = row["modify_time"] as DateTime?;
            // Alias order follows the order by of the second statement; Convert.ToInt32 accepts
            // whatever numeric type the orders column comes back as.
            settings.ObjectAliases = new ObjectAliases
            {
                Aliases = data.Tables[1].Rows.Cast<DataRow>().Select(table => new ObjectAliases.Alias
                {
                    Order = Convert.ToInt32(table["orders"]),
                    Name = table["name"] as string,
                    KeyField = table["key_field"] as string,
                    CloseCode = table["close_code"] as string,
                    CloseCodeUnique = table["close_code_unique"] as string,
                    Type = table["type"] as string
                }).ToList()
            };
            return settings;
        }

        /// <summary>
        /// The tables of the object's document.
        /// </summary>
        public async Task<ObjectAliases> GetObjectAliasesAsync(System.Data.Common.DbConnection connection, DocumentSchemaIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return (await LoadOutcomeAsync(identifier, cancellationToken).ConfigureAwait(false)).ObjectAliases;
        }
    }
}
