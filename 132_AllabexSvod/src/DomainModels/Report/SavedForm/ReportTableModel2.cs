using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of a table of a saved form of the second generation: what it was opened for, the
    /// report it belongs to, the data the user edits and the active group of rows.
    /// </summary>
    public class ReportTableModel2 : ISimpleModel, Allabex.Core.DomainModels.IOutcomeInfo
    {
        public ReportTableModel2()
        {
        }

        public ReportTableModel2(ReportTableIdentifier2 identifier)
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the table was opened for.</summary>
        public ReportTableIdentifier2 OutcomeIdentifier { get; set; }

        /// <summary>The model of the report the table belongs to.</summary>
        public ReportModel2 ReportModel { get; set; }

        /// <summary>The data of the table the user edits.</summary>
        public DataTable ReportEditTable { get; set; }

        /// <summary>The group of rows the user works in (null: none).</summary>
        public ReportTableGroup ActiveGroup { get; set; }

        /// <summary>The entity the model of the report of a table is kept under.</summary>
        private const string REPORT_ENTITY_ID = "REPORT_FORM";

        /// <summary>What the table was opened for (the same as <see cref="OutcomeIdentifier"/>).</summary>
        public ReportTableIdentifier2 Identifier
        {
            get { return OutcomeIdentifier; }
            set { OutcomeIdentifier = value; }
        }

        /// <summary>The task the saved form is filled for.</summary>
        public ReportTask ReportTask { get; set; }

        /// <summary>The saved form the table belongs to.</summary>
        public Allabex.Svod.DomainObjects.MetaData.SavedForm SavedForm { get; set; }

        /// <summary>The date the report is filled on.</summary>
        public DateTime Date { get; set; }

        public TableDescription TableDescription { get; set; }

        /// <summary>The columns of the table.</summary>
        public List<ColumnDescription> Columns { get; set; }

        /// <summary>The data columns of the table.</summary>
        public List<ColumnDescription> DataColumns
        {
            get { return Columns == null ? new List<ColumnDescription>() : Columns.Where(c => c.IsData).ToList(); }
        }

        /// <summary>The group columns of the table.</summary>
        public List<ColumnDescription> GroupColumns
        {
            get { return Columns == null ? new List<ColumnDescription>() : Columns.Where(c => c.IsGroup).ToList(); }
        }

        /// <summary>The column that holds the codes of the groups.</summary>
        public ColumnDescription GroupCodeColumn { get; set; }

        /// <summary>The rights of the user on the columns (CHECKED per column).</summary>
        public DataTable ColumnRights { get; set; }

        /// <summary>The table is shown as html.</summary>
        public bool IsHtmlForm { get; set; }

        /// <summary>The html form has templates to make a new report from.</summary>
        public bool HasCreationTemplates { get; set; }

        /// <summary>The table is a table of the register of spending obligations.</summary>
        public bool IsRROFormTable { get; set; }

        /// <summary>The groups are shown as a tree.</summary>
        public bool ShowGroupTree { get; set; }

        /// <summary>The column of the federal normative act of a row of the register of spending obligations.</summary>
        public ColumnDescription RROFedNpaColumn { get; set; }

        /// <summary>The column of the act of the subject of the federation.</summary>
        public ColumnDescription RROSubNpaColumn { get; set; }

        /// <summary>The column of the act of the municipality.</summary>
        public ColumnDescription RROMoNpaColumn { get; set; }

        /// <summary>The columns of a table of the register of spending obligations the control sums know.</summary>
        public static class KsRROReportColumns
        {
            public const string RRO_CODE = "RRO_CODE";
        }

        /// <summary>
        /// The key of the open model of the report of the saved form <paramref name="savedFormLink"/>;
        /// null when its screen is not open.
        /// </summary>
        public static ModelKey GetReportModelKey(int savedFormLink)
        {
            return ModelSeeker.FindModelKey<ReportModel2>(
                key => key.OutcomeID is ReportIdentifier2 && ((ReportIdentifier2)key.OutcomeID).SavedFormLink == savedFormLink,
                REPORT_ENTITY_ID);
        }

        /// <summary>The column <paramref name="key"/> of the table (null: there is none).</summary>
        public ColumnDescription GetColumnDescription(string key)
        {
            return Columns == null ? null : Columns.FirstOrDefault(c => c.Key == key);
        }

        /// <summary>Every code column of <paramref name="row"/> is filled.</summary>
        public bool IsFullCode(DataRow row)
        {
            return Columns != null && Columns.Where(c => c.IsCode).All(c => !IsEmpty(row[c.Key]));
        }

        /// <summary>After a save: the identifier takes the link of the saved form as it is now.</summary>
        public void ModifyOutcomeIdentifier()
        {
            if (OutcomeIdentifier != null && SavedForm != null)
                OutcomeIdentifier.SavedFormLink = SavedForm.LinkSavedForm;
        }

        /// <summary>Lets go the data the table holds.</summary>
        public void ClearResources()
        {
            if (ReportEditTable != null)
                ReportEditTable.Dispose();
            ReportEditTable = null;
            ColumnRights = null;
            ActiveGroup = null;
        }

        /// <summary>
        /// Writes <paramref name="value"/> into the column <paramref name="columnKey"/> of <paramref name="row"/> (a null value
        /// empties the cell; a chosen dictionary row gives its CODE), then the automatic values <paramref name="autoValues"/>
        /// (column, value) into their columns. <paramref name="sidewallTable"/> and <paramref name="groupTable"/> are the tables
        /// the sidewall and group rows come from; how their columns map to the row's is shown in no file, so they are not read.
        /// </summary>
        public void ModifyReportRow(DataRow row, string columnKey, object value, DataTable sidewallTable, DataTable groupTable, Dictionary<string, string> autoValues)
        {
            var chosen = value as IDictionary<string, object>;
            if (chosen != null)
                value = chosen.ContainsKey("CODE") ? chosen["CODE"] : null;
            row[columnKey] = value ?? DBNull.Value;
            if (autoValues == null)
                return;
            foreach (var autoValue in autoValues)
            {
                if (row.Table.Columns.Contains(autoValue.Key))
                    row[autoValue.Key] = (object)autoValue.Value ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Puts <paramref name="value"/> into the column <paramref name="columnKey"/> of <paramref name="row"/> as the column
        /// keeps it (converted to the column's type; null empties the cell), so it can be read back in that form.
        /// </summary>
        public void PreModifyReportRowInternal(DataRow row, string columnKey, object value)
        {
            row[columnKey] = IsEmpty(value) && row.Table.Columns[columnKey].DataType != typeof(string) ? DBNull.Value : value ?? DBNull.Value;
        }

        /// <summary>The column of the table that holds the link of a saved row.</summary>
        private const string LINK_SAVED_ROW = "LINK_SAVED_ROW";

        /// <summary>The row of the table with the saved row link <paramref name="savedRowLink"/> (null: none).</summary>
        public DataRow FindDataRow(int savedRowLink)
        {
            if (ReportEditTable == null)
                return null;
            return ReportEditTable.Select(string.Format("[{0}] = {1}", LINK_SAVED_ROW, savedRowLink)).FirstOrDefault();
        }

        /// <summary>The rows of the table (not deleted) with a value in at least one data column.</summary>
        public List<DataRow> GetNotEmptyRows()
        {
            if (ReportEditTable == null)
                return new List<DataRow>();
            var dataColumns = DataColumns;
            return ReportEditTable.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && dataColumns.Any(c => !IsEmpty(r[c.Key])))
                .ToList();
        }

        /// <summary>Sets the data cells of the saved rows <paramref name="savedRowLinks"/> to zero.</summary>
        public void SetToZero(IBackgroundHandler bgHandler, List<int> savedRowLinks)
        {
            foreach (var row in GetRows(savedRowLinks))
                foreach (var column in DataColumns)
                    row[column.Key] = 0m;
        }

        /// <summary>Rounds the data cells of the saved rows <paramref name="savedRowLinks"/> to whole numbers.</summary>
        public void RoundToInt(IBackgroundHandler bgHandler, List<int> savedRowLinks)
        {
            foreach (var row in GetRows(savedRowLinks))
                foreach (var column in DataColumns)
                    if (!IsEmpty(row[column.Key]))
                        row[column.Key] = Math.Round(Convert.ToDecimal(row[column.Key]));
        }

        public void Share(IBackgroundHandler bgHandler, List<int> savedRowLinks)
        {
            throw new NotSupportedException("The share the cells of a report table are taken to is shown in no file.");
        }

        public void Multiply(IBackgroundHandler bgHandler, List<int> savedRowLinks)
        {
            throw new NotSupportedException("The factor the cells of a report table are multiplied by is shown in no file.");
        }

        public void RoundToFloat(IBackgroundHandler bgHandler, List<int> savedRowLinks)
        {
            throw new NotSupportedException("The number of decimals the cells of a report table are rounded to is shown in no file.");
        }

        /// <summary>Empties the column <paramref name="columnLink"/> in the saved rows <paramref name="savedRowLinks"/> (null: in all rows).</summary>
        public void ClearColumn(IBackgroundHandler bgHandler, int columnLink, List<int> savedRowLinks)
        {
            var column = Columns == null ? null : Columns.FirstOrDefault(c => c.ColumnLink == columnLink);
            if (column == null)
                return;
            foreach (var row in GetRows(savedRowLinks))
                row[column.Key] = DBNull.Value;
        }

        /// <summary>
        /// Copies the column <paramref name="sourceLink"/> into the columns <paramref name="destinationLinks"/> in the saved
        /// rows <paramref name="savedRowLinks"/> (null: in all rows).
        /// </summary>
        public void CopyColumn(IBackgroundHandler bgHandler, int sourceLink, List<int> destinationLinks, List<int> savedRowLinks)
        {
            var source = Columns == null ? null : Columns.FirstOrDefault(c => c.ColumnLink == sourceLink);
            if (source == null || destinationLinks == null)
                return;
            var destinations = Columns.Where(c => destinationLinks.Contains(c.ColumnLink)).ToList();
            foreach (var row in GetRows(savedRowLinks))
                foreach (var destination in destinations)
                    row[destination.Key] = row[source.Key];
        }

        /// <summary>Deletes the rows <paramref name="rows"/> (rows of the table or links of saved rows) from the table.</summary>
        public void DeleteRows(object rows, IBackgroundHandler bgHandler)
        {
            var items = rows as System.Collections.IEnumerable;
            if (items == null || ReportEditTable == null)
                return;
            var toDelete = new List<DataRow>();
            foreach (var item in items)
            {
                var row = item is DataRow ? (DataRow)item : item is int ? FindDataRow((int)item) : null;
                if (row != null)
                    toDelete.Add(row);
            }
            foreach (var row in toDelete)
                row.Delete();
        }

        /// <summary>The rows (not deleted) of the saved rows <paramref name="savedRowLinks"/>; all of them when null.</summary>
        private List<DataRow> GetRows(List<int> savedRowLinks)
        {
            if (ReportEditTable == null)
                return new List<DataRow>();
            return ReportEditTable.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted &&
                            (savedRowLinks == null || (!IsEmpty(r[LINK_SAVED_ROW]) && savedRowLinks.Contains(Convert.ToInt32(r[LINK_SAVED_ROW])))))
                .ToList();
        }

        private static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString());
        }

        /// <summary>The data of the screen.</summary>
        public object Outcome { get; set; }

        Allabex.Core.Identifiers.IOutcomeIdentifier Allabex.Core.DomainModels.IOutcomeInfo.OutcomeIdentifier
        {
            get { return OutcomeIdentifier; }
            set { OutcomeIdentifier = (ReportTableIdentifier2)value; }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
