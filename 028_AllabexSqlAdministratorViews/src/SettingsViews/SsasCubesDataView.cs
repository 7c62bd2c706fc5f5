/*
 * Builds a cube list from the leaves of a tree structure. It defines ten display columns and a
 * matching ten-column table, then copies each leaf's property values into one row per leaf. The
 * base gets an empty placeholder table, which is replaced by the one built here. AcceptChanges at
 * the end marks all rows Unchanged. ResolveItemType is not overridden, so every row maps to
 * DataBase, and HasContextMenu stays false.
 */
namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.Nodes;
    using System.Collections.Generic;
    using System.Data;

    using SqlAdministrator.DomainObjects;

    public class SsasCubesDataView : SqlDataView
    {
        /// <summary>
        /// Each constant is the ColumnView key and also the DataTable column name. Most of them
        /// also match the SqlAdminProperties key read below.
        /// </summary>
        private const string COLUMN_ID = "ID";
        private const string COLUMN_NAME = "NAME";
        private const string COLUMN_NOTE = "NOTE";
        private const string COLUMN_CRSTAMP = "CreatedTimestamp";
        private const string COLUMN_LASTSHUPD = "LastSchemaUpdate";
        private const string COLUMN_STORAGELOCATION = "StorageLocation";
        private const string COLUMN_PROCESSINGMODE = "ProcessingMode";
        private const string COLUMN_SCPROCESSINGMODE = "ScriptCacheProcessingMode";
        private const string COLUMN_STATE = "State";
        private const string COLUMN_LASTPROC = "LastProcessed";

        public SsasCubesDataView(ITreeStruct<ILeaf> roleData)
            : base(new DataTable())
        {
            Columns = new Dictionary<string, ColumnView>();
            Columns.Add(COLUMN_ID, new ColumnView(COLUMN_ID, GridColumnType.Text, 100));
            Columns.Add(COLUMN_NAME, new ColumnView("Имя", GridColumnType.Text, 100));
            Columns.Add(COLUMN_NOTE, new ColumnView("Примечание", GridColumnType.Text, 200));
            Columns.Add(COLUMN_CRSTAMP, new ColumnView("Create Timestamp", GridColumnType.Text, 80));
            Columns.Add(COLUMN_LASTSHUPD, new ColumnView("Last Schema Update", GridColumnType.Text, 80));
            Columns.Add(COLUMN_STORAGELOCATION, new ColumnView("Storage Location", GridColumnType.Text, 100));
            Columns.Add(COLUMN_PROCESSINGMODE, new ColumnView("Processing Mode", GridColumnType.Text, 80));
            Columns.Add(COLUMN_SCPROCESSINGMODE, new ColumnView("Script Cache Processing Mode", GridColumnType.Text, 80));
            Columns.Add(COLUMN_STATE, new ColumnView(COLUMN_STATE, GridColumnType.Text, 80));
            Columns.Add(COLUMN_LASTPROC, new ColumnView("Last Processed", GridColumnType.Text, 80));

            Data = new DataTable();
            // Columns.Add with only a name creates string columns, so each value is stored as a
            // string in the row.
            Data.Columns.Add(COLUMN_ID);
            Data.Columns.Add(COLUMN_NAME);
            Data.Columns.Add(COLUMN_NOTE);
            Data.Columns.Add(COLUMN_CRSTAMP);
            Data.Columns.Add(COLUMN_LASTSHUPD);
            Data.Columns.Add(COLUMN_STORAGELOCATION);
            Data.Columns.Add(COLUMN_PROCESSINGMODE);
            Data.Columns.Add(COLUMN_SCPROCESSINGMODE);
            Data.Columns.Add(COLUMN_STATE);
            Data.Columns.Add(COLUMN_LASTPROC);
            // Each item must be a NavigatorLeaf, or the cast throws InvalidCastException; an empty
            // Items list gives an empty table.
            foreach (var item in roleData.Items)
            {
                var leaf = (NavigatorLeaf)item;
                var row = Data.NewRow();
                row[COLUMN_ID] = leaf.SqlAdminProperties[COLUMN_ID];
                // Two source keys differ from the column names: "Name" fills NAME and
                // "Description" fills NOTE.
                row[COLUMN_NAME] = leaf.SqlAdminProperties["Name"];
                row[COLUMN_NOTE] = leaf.SqlAdminProperties["Description"];
                row[COLUMN_CRSTAMP] = leaf.SqlAdminProperties[COLUMN_CRSTAMP];
                row[COLUMN_LASTSHUPD] = leaf.SqlAdminProperties[COLUMN_LASTSHUPD];
                row[COLUMN_STORAGELOCATION] = leaf.SqlAdminProperties[COLUMN_STORAGELOCATION];
                row[COLUMN_PROCESSINGMODE] = leaf.SqlAdminProperties[COLUMN_PROCESSINGMODE];
                row[COLUMN_SCPROCESSINGMODE] = leaf.SqlAdminProperties[COLUMN_SCPROCESSINGMODE];
                row[COLUMN_STATE] = leaf.SqlAdminProperties[COLUMN_STATE];
                row[COLUMN_LASTPROC] = leaf.SqlAdminProperties[COLUMN_LASTPROC];
                Data.Rows.Add(row);
            }
            Data.AcceptChanges();
        }
    }
}
