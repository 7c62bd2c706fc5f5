using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Meta.Views;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What a document form is built from and edits: the document's data (Outcome), its form schema, its
    /// settings, the data source it came from and the view that shows it.
    /// </summary>
    /// <remarks>
    /// A document view's outcome info (<see cref="DocumentOutcomeInfo"/>) whose data are the document's
    /// tables: the identifier, data source, schema, settings, view, object code and links come from it.
    /// </remarks>
    public class DocumentEditOutcomeInfo : DocumentOutcomeInfo
    {
        public new Core.DomainObjects.DocumentEditOutcome Outcome
        {
            get { return (Core.DomainObjects.DocumentEditOutcome)base.Outcome; }
            set { base.Outcome = value; }
        }

        /// <summary>
        /// Tells whether a tool of the form's toolbar is enabled for the document (null: all are, as far as
        /// the document's rights allow).
        /// </summary>
        public Predicate<Core.Tree.INode<Core.DomainObjects.Nodes.INavigationItem>> IsEnableTool { get; set; }

        /// <summary>The document is new and not saved yet.</summary>
        public bool IsDocumentDraft { get; set; }

        /// <summary>
        /// Length limit of the column of the document's table (MaxLength of the data column); 0 when the
        /// table or column is not in the data or has no limit.
        /// </summary>
        public static int GetFieldLength(DocumentEditOutcomeInfo outcomeInfo, string tableName, ControlSchema2 schema, string columnName)
        {
            if (outcomeInfo == null || outcomeInfo.Outcome == null || outcomeInfo.Outcome.Data == null
                || string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(columnName))
                return 0;
            var table = outcomeInfo.Outcome.Data.Tables[tableName];
            if (table == null || !table.Columns.Contains(columnName))
                return 0;
            return Math.Max(table.Columns[columnName].MaxLength, 0);
        }

        /// <summary>The document's data has changes not accepted yet.</summary>
        public bool HasChanges
        {
            get { return Outcome != null && Outcome.Data != null && Outcome.Data.HasChanges(); }
        }

        /// <summary>Accepts the changes of the document's data (its rows become unchanged).</summary>
        public void AcceptChanges()
        {
            if (Outcome != null && Outcome.Data != null)
                Outcome.Data.AcceptChanges();
        }

        /// <summary>
        /// A new row of the document's table, tied to the parent rows the form points at (the row at the
        /// index of each parent table in <paramref name="dataRowIndexes"/>): its key columns take their values.
        /// </summary>
        /// <param name="addToTable">The row is added to the table (otherwise only created).</param>
        public System.Data.DataRow AddNewDocumentRow(string tableName, System.Collections.Generic.IDictionary<string, int> dataRowIndexes, bool addToTable)
        {
            var table = Outcome.Data.Tables[tableName];
            var row = table.NewRow();
            foreach (System.Data.DataRelation relation in table.ParentRelations)
            {
                int index;
                if (dataRowIndexes == null || !dataRowIndexes.TryGetValue(relation.ParentTable.TableName, out index)
                    || index < 0 || index >= relation.ParentTable.Rows.Count)
                    continue;
                var parentRow = relation.ParentTable.Rows[index];
                for (var i = 0; i < relation.ChildColumns.Length; i++)
                    row[relation.ChildColumns[i]] = parentRow[relation.ParentColumns[i]];
            }
            if (addToTable)
                table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Fills the empty cells (null or DBNull) of <paramref name="row"/> of the document's table from the parent rows
        /// the form points at (the row at the index of each parent table in <paramref name="dataRowIndexes"/>): its
        /// key columns take their values; cells that hold a value are kept.
        /// </summary>
        /// <param name="addToTable">The row is then added to the table (if it is not in it yet).</param>
        public void FillRowByRelationDataIfValueIsEmpty(System.Data.DataRow row, string tableName, System.Collections.Generic.IDictionary<string, int> dataRowIndexes, bool addToTable)
        {
            var table = Outcome.Data.Tables[tableName];
            foreach (System.Data.DataRelation relation in table.ParentRelations)
            {
                int index;
                if (dataRowIndexes == null || !dataRowIndexes.TryGetValue(relation.ParentTable.TableName, out index)
                    || index < 0 || index >= relation.ParentTable.Rows.Count)
                    continue;
                var parentRow = relation.ParentTable.Rows[index];
                for (var i = 0; i < relation.ChildColumns.Length; i++)
                    if (row.IsNull(relation.ChildColumns[i]))
                        row[relation.ChildColumns[i]] = parentRow[relation.ParentColumns[i]];
            }
            if (addToTable && row.RowState == System.Data.DataRowState.Detached)
                table.Rows.Add(row);
        }

        /// <summary>A new row of the document's table, added to the table (no parent rows to tie it to).</summary>
        public System.Data.DataRow AddNewDocumentRow(string tableName)
        {
            return AddNewDocumentRow(tableName, null, true);
        }

        /// <summary>
        /// Copies into <paramref name="row"/> the values of the row at <paramref name="rowIndex"/> of the
        /// document's table: the grid's copy columns (CopyFields of its schema) when it names them, else
        /// every column but the table's key and auto-numbered ones.
        /// </summary>
        public void CopyData(ControlSchema2 schema, System.Data.DataRow row, string tableName, int rowIndex)
        {
            var table = Outcome.Data.Tables[tableName];
            if (table == null || rowIndex < 0 || rowIndex >= table.Rows.Count)
                return;
            var source = table.Rows[rowIndex];
            var fields = schema != null && !string.IsNullOrEmpty(schema.CopyFields)
                ? System.Linq.Enumerable.Select(schema.CopyFields.Split(','), field => field.Trim())
                : System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.Cast<System.Data.DataColumn>(table.Columns),
                    column => !column.AutoIncrement && System.Array.IndexOf(table.PrimaryKey, column) < 0), column => column.ColumnName);
            foreach (var field in fields)
                if (table.Columns.Contains(field) && row.Table.Columns.Contains(field) && !row.Table.Columns[field].ReadOnly)
                    row[field] = source[field];
        }

        /// <summary>The schemas of the form's controls (those of the document schema).</summary>
        public ControlSchemasDictionary ControlSchemas
        {
            get { return DocumentSchema != null ? DocumentSchema.ControlSchemas : null; }
        }

        /// <summary>The type of the form's control with the object code given; None when the form has none.</summary>
        public ControlType GetControlType(string objectCode)
        {
            ControlSchema2 schema;
            return ControlSchemas != null && objectCode != null && ControlSchemas.TryGetValue(objectCode, out schema) ? schema.Type : ControlType.None;
        }
    }
}
