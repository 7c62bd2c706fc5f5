/*
 * Build loads every table and column right of the identifier's user, then keeps only the rows of
 * the identifier's table. It exposes both tables as a RelationalOutcome, with the key columns
 * locked against edits. ExportFormChanges, which Save also calls, sends the added and modified
 * rows as XML to the save procedure. After that call returns, it accepts them so that only later
 * edits count. DisableColumnRights and ConfigureColumnRights unlock and re-lock the key columns,
 * so a group operation calls them in that order.
 */
using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.User
{
    /// <summary>
    /// The rights of a user on one table of a form (Outcome table 0, "tables_access": LINK_FORM, LINK_TABLE,
    /// IS_READ_ONLY) and on the table's columns (table 1, "columns_access": LINK_TABLE, LINK_COLUMN,
    /// IS_READ_ONLY), read by dbo.get_user_columns_access; the changes are written by
    /// dbo.save_user_columns_access.
    /// </summary>
    public class UserFormTableRightsModel : BaseModel, ISimpleModel
    {
        /// <summary>
        /// Not every key is in both tables: LINK_FORM is only in tables_access and LINK_COLUMN only
        /// in columns_access. That is why ConfigureColumnRights checks Contains before locking.
        /// </summary>
        private static readonly string[] s_keyColumns = { "LINK_FORM", "LINK_TABLE", "LINK_COLUMN" };

        private readonly LoadDataProxy m_loadDataProxy;

        public UserFormTableRightsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>
        /// This is null when the base identifier is of another type.
        /// </summary>
        public new UserFormTableRightsIdentifier Identifier => base.Identifier as UserFormTableRightsIdentifier;

        public UserFormTableRightsIdentifier OutcomeIdentifier => Identifier;

        public new RelationalOutcome Outcome { get; private set; }

        /// <summary>Reads the user's rights and keeps those of the table.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.get_user_columns_access",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "user_link", Identifier.UserLink } }
            }).GetAwaiter().GetResult();
            // The procedure's first two result sets are renamed. These names become the table
            // element names in the XML that ExportFormChanges sends.
            data.Tables[0].TableName = "tables_access";
            data.Tables[1].TableName = "columns_access";
            foreach (DataTable table in data.Tables)
            {
                // For TableLink 7 the filter is "[LINK_TABLE] <> 7", so rows of any other table
                // are dropped. Select returns an array, which lets rows be removed while looping.
                foreach (DataRow row in table.Select(String.Format("[LINK_TABLE] <> {0}", Identifier.TableLink)))
                    table.Rows.Remove(row);
                // This marks the remaining rows unchanged, so only the user's later edits show up
                // in GetChanges.
                table.AcceptChanges();
            }
            ConfigureColumnRights(data.Tables[0], data.Tables[1]);
            // Both the hiding Outcome and the base one are set, so base-class code sees the same
            // data.
            Outcome = new RelationalOutcome { Data = data };
            base.Outcome = Outcome;
        }

        /// <summary>Lets every column of both tables be changed (for a group operation).</summary>
        public static void DisableColumnRights(DataTable tableRights, DataTable columnRights)
        {
            foreach (var table in new[] { tableRights, columnRights })
                foreach (DataColumn column in table.Columns)
                    column.ReadOnly = false;
        }

        /// <summary>Makes the key columns (form, table, column) of both tables read-only again.</summary>
        public static void ConfigureColumnRights(DataTable tableRights, DataTable columnRights)
        {
            foreach (var table in new[] { tableRights, columnRights })
                foreach (var key in s_keyColumns)
                    if (table.Columns.Contains(key))
                        table.Columns[key].ReadOnly = true;
        }

        /// <summary>Writes the changed table and column rights of the user.</summary>
        public void ExportFormChanges()
        {
            // Deleted rows are not sent. A null result means nothing was added or modified, and
            // then no call is made.
            var changes = Outcome.Data.GetChanges(DataRowState.Added | DataRowState.Modified);
            if (changes == null)
                return;
            // These are columns of the copy that GetChanges returns. Renaming LINK_TABLE to
            // link_table there changes only the XML element names, not Outcome.Data.
            foreach (DataTable table in changes.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ColumnName = column.ColumnName.ToLowerInvariant();
            m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.save_user_columns_access",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "user_link", Identifier.UserLink } },
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "xdata", changes.GetXml() } }
            }).GetAwaiter().GetResult();
            // Changes are accepted only after the save returns. A failed call leaves them pending
            // to be sent again.
            Outcome.Data.AcceptChanges();
        }

        /// <summary>
        /// saveParameters is not used.
        /// </summary>
        public ISaveResult Save(object saveParameters = null)
        {
            ExportFormChanges();
            return new SvodSaveResult();
        }
    }
}
