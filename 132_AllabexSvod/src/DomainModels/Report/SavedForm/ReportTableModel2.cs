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
using Allabex.Core.Collections;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Presenters;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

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

        public TableDescriptionCollection.TableDescription TableDescription { get; set; }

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
        public void ModifyReportRow(DataRow row, string columnKey, object value, object sidewallTable, object groupTable, Dictionary<string, string> autoValues)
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

        /// <summary>The rows of the dictionaries the table has read (by the link of the dictionary).</summary>
        private readonly Dictionary<int, DataTable> m_dictionaries = new Dictionary<int, DataTable>();

        /// <summary>The rules of the control sums of the table (null: not made or failed).</summary>
        public object CheckSums { get; set; }

        /// <summary>The column with the link <paramref name="columnLink"/> (null: there is none).</summary>
        public ColumnDescription GetColumnDescription(int columnLink)
        {
            return Columns == null ? null : Columns.FirstOrDefault(c => c.ColumnLink == columnLink);
        }

        /// <summary>The group the user picked becomes the group the user works in.</summary>
        public void SetDefaultGroup(Dictionary<string, object> selectedValue)
        {
            ActiveGroup = selectedValue == null ? null : new ReportTableGroup(selectedValue);
        }

        /// <summary>
        /// The rows of the dictionary <paramref name="dictionLink"/> (kept once read); <paramref name="useDirty"/>: read
        /// them anew, not the copy kept.
        /// </summary>
        public DataSet LoadUniDict(int dictionLink, bool useDirty = false)
        {
            if (useDirty)
                m_dictionaries.Remove(dictionLink);
            return UniDictModel.LoadDictionary(DataSource, m_dictionaries, dictionLink);
        }

        /// <summary>The rows of the dictionary of the groups of the table (null: the table has no groups).</summary>
        public DataSet GetGroups(SidewallVisibleType visibleType)
        {
            return TableDescription != null && TableDescription.GroupDictionLink.HasValue ? LoadUniDict(TableDescription.GroupDictionLink.Value) : null;
        }

        /// <summary>The table of the groups of the table (null: the table has no groups).</summary>
        public object LoadGroups(SidewallVisibleType visibleType)
        {
            var groups = GetGroups(visibleType);
            return groups == null ? null : UniDictModel.GetDataTable(groups);
        }

        /// <summary>The rows of the dictionary of the sidewall of the table (null: the table has no sidewall dictionary).</summary>
        public DataTable GetSidewallTable(SidewallVisibleType visibleType)
        {
            return TableDescription != null && TableDescription.SidewallDictionLink.HasValue
                ? UniDictModel.GetDataTable(LoadUniDict(TableDescription.SidewallDictionLink.Value))
                : null;
        }

        /// <summary>The sidewall of the table (see <see cref="GetSidewallTable"/>).</summary>
        public object LoadSidewall(SidewallVisibleType visibleType)
        {
            return GetSidewallTable(visibleType);
        }

        /// <summary>The rows of the dictionaries the columns of the table take their values from, by the link of the dictionary.</summary>
        public SerializableDictionary<int, DataSet> GetDictionariesForAutoValue()
        {
            var result = new SerializableDictionary<int, DataSet>();
            if (Columns == null)
                return result;
            foreach (var dictionLink in Columns.Where(c => c.IsSelectableFromUniDict).Select(c => c.DictionLink.Value).Distinct())
                result[dictionLink] = LoadUniDict(dictionLink);
            return result;
        }

        /// <summary>
        /// The automatic values (column, value) of the code in the column <paramref name="columnKey"/> of <paramref name="row"/>:
        /// the link of the row of the column's dictionary (LINK_DICTION_ROW) that has the code; null when the column takes no
        /// values from a dictionary or no row has the code. <paramref name="dictionaries"/> are the dictionaries already read
        /// (by link; null: read them).
        /// </summary>
        public Dictionary<string, string> GetAutoValue(IBackgroundHandler bgHandler, DataRow row, object dictionaries, string columnKey)
        {
            var column = GetColumnDescription(columnKey);
            if (column == null || !column.IsSelectableFromUniDict)
                return null;
            var known = dictionaries as IDictionary<int, DataSet>;
            DataSet dictionary;
            if (known == null || !known.TryGetValue(column.DictionLink.Value, out dictionary))
                dictionary = LoadUniDict(column.DictionLink.Value);
            var code = row[columnKey].ToString();
            var found = UniDictModel.GetDataTable(dictionary).Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(r["code"].ToString(), code));
            if (found == null)
                return null;
            return new Dictionary<string, string> { { LINK_DICTION_ROW, found["link_diction_row"].ToString() } };
        }

        /// <summary>The column of the table that holds the link of the row of the sidewall dictionary.</summary>
        private const string LINK_DICTION_ROW = "LINK_DICTION_ROW";

        /// <summary>
        /// Writes the row <paramref name="selectedValue"/> picked from the dictionary of the sidewall column <paramref name="column"/>
        /// into <paramref name="row"/>: its CODE into the column and its link into LINK_DICTION_ROW (when the table has it).
        /// </summary>
        public void ModifySidewallFromDictionary(DataRow row, Dictionary<string, object> selectedValue, ColumnDescription column, object fullSidewallTable, DictionaryList selectedValues)
        {
            Dictionary<string, string> autoValues = null;
            object link;
            if (row.Table.Columns.Contains(LINK_DICTION_ROW) && selectedValue.TryGetValue(LINK_DICTION_ROW, out link) && link != null)
                autoValues = new Dictionary<string, string> { { LINK_DICTION_ROW, link.ToString() } };
            ModifyReportRow(row, column.Key, selectedValue, fullSidewallTable, null, autoValues);
        }

        /// <summary>Writes the CODE of the first value picked from the dictionary of the data column <paramref name="column"/> into <paramref name="row"/>.</summary>
        public void FillDataColumn(DataRow row, ColumnDescription column, DictionaryList selectedValues)
        {
            ModifyReportRow(row, column.Key, selectedValues.FirstOrDefault(), null, null, null);
        }

        /// <summary>Writes the code <paramref name="code"/> of the register of spending obligations into <paramref name="row"/>.</summary>
        public void ModifyRRORowCode(DataRow row, string code, object sidewallTable)
        {
            ModifyReportRow(row, KsRROReportColumns.RRO_CODE, code, sidewallTable, null, null);
        }

        public void UpdateRRORowData(string level, string columnKey, DataTable actData, DataRow row, bool modify)
        {
            throw new NotSupportedException("Which columns of the register of spending obligations take the data of a normative act is shown in no file.");
        }

        /// <summary>
        /// The columns of the dictionary of <paramref name="column"/> the picker shows, with their titles: the columns of the
        /// table that take their values from the same dictionary (null: the column takes no values from a dictionary).
        /// </summary>
        public SerializableDictionary<string, string> GetColumnDictionaryVisualSchema(ColumnDescription column)
        {
            if (column == null || !column.DictionLink.HasValue || Columns == null)
                return null;
            var result = new SerializableDictionary<string, string>();
            foreach (var c in Columns.Where(c => c.DictionLink == column.DictionLink))
                result[c.Key] = c.Title;
            return result;
        }

        /// <summary>The descriptions of the attributes of the task of the report, by their links.</summary>
        public SerializableDictionary<int, AttributeDescription> GetAttributesDictionary()
        {
            return AttributeUtils.GetAttributesDictionary(ReportModel == null ? null : ReportModel.AttributesDictionary);
        }

        /// <summary>
        /// The filters of the rows of the dictionary of <paramref name="column"/> a cell of <paramref name="row"/> may take. Which
        /// attributes of the task limit a dictionary's rows is shown in no file, so no filter is made (all rows are offered).
        /// </summary>
        public List<string> GetColumnDictionaryFilters(IBackgroundHandler bgHandler, object attributes, ColumnDescription column, DataRow row)
        {
            return new List<string>();
        }

        /// <summary>The filter of the rows of <paramref name="dictionary"/> a cell of <paramref name="row"/> may take (see <see cref="GetColumnDictionaryFilters"/>).</summary>
        public string GetUniDictTableFilter(IBackgroundHandler bgHandler, object attributes, DataTable dictionary, ColumnDescription column, DataRow row)
        {
            var filters = GetColumnDictionaryFilters(bgHandler, attributes, column, row);
            return filters.Count == 0 ? null : string.Join(" AND ", filters);
        }

        /// <summary>Puts the column among the columns the user blocked for himself in the report.</summary>
        public void AddSafeBlockedColumn(ReportModel2 reportModel, ColumnDescription column)
        {
            if (reportModel != null && !reportModel.SelfBlockedColumns.Contains(column.ColumnLink))
                reportModel.SelfBlockedColumns.Add(column.ColumnLink);
        }

        /// <summary>Takes the column out of the columns the user blocked for himself in the report.</summary>
        public void RemoveSelfBlockedColumn(ReportModel2 reportModel, ColumnDescription column)
        {
            if (reportModel != null)
                reportModel.SelfBlockedColumns.Remove(column.ColumnLink);
        }

        /// <summary>
        /// Writes the columns the user blocked for himself in the saved form (table tabSavedFormPermission of <paramref name="data"/>:
        /// DEL 0 = blocked, 1 = not) through dbo.saved_form_column_permission_save (031 sql/saved_form_column_permission.sql), a row at a time.
        /// </summary>
        public SvodSaveResult SaveColumnPermissions(DataSet data, object denyMode)
        {
            SvodSaveResult result = null;
            foreach (DataRow row in data.Tables["tabSavedFormPermission"].Rows)
            {
                result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
                {
                    EntityID = "SAVED_FORM_COLUMN_PERMISSION",
                    StoredProcedure = "dbo.saved_form_column_permission_save",
                    StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                    {
                        { "v_link_saved_form", SavedForm.LinkSavedForm },
                        { "v_link_user", DataSource.ConnectionSettings.UserLink },
                        { "v_link_col", Convert.ToInt32(row["LINK_COL"]) },
                        { "v_del", Convert.ToInt32(row["DEL"]) }
                    },
                    StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string>
                    {
                        { "v_deny_mode", denyMode == null ? null : denyMode.ToString() }
                    }
                }).GetAwaiter().GetResult();
            }
            return result ?? new SvodSaveResult();
        }

        /// <summary>Deletes the rows of the group <paramref name="groupLink"/> (LINK_DICTION_ROW_GROUP) from the table.</summary>
        public void DeleteReportGroup(int groupLink)
        {
            if (ReportEditTable == null || !ReportEditTable.Columns.Contains("LINK_DICTION_ROW_GROUP"))
                return;
            foreach (var row in ReportEditTable.Select(string.Format("[LINK_DICTION_ROW_GROUP] = {0}", groupLink)))
                row.Delete();
        }

        /// <summary>A summary of the table: its name, its columns and its rows.</summary>
        public System.Text.StringBuilder GetReportTableSummary()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(string.Format("Таблица: {0}", TableDescription == null ? null : TableDescription.Name));
            sb.AppendLine(string.Format("Колонок: {0}, колонок данных: {1}", Columns == null ? 0 : Columns.Count, DataColumns.Count));
            sb.AppendLine(string.Format("Строк: {0}, заполненных: {1}",
                ReportEditTable == null ? 0 : ReportEditTable.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted), GetNotEmptyRows().Count));
            return sb;
        }

        public void CreateCheckSums(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("The rules of the control sums (the automatic recount) of a report table are shown in no file.");
        }

        public System.Text.StringBuilder CreateCellCallAnalyzeProtocol(object args)
        {
            throw new NotSupportedException("The rules of the control sums that recount a cell are shown in no file.");
        }

        public void LoadCellColors(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Where the colours of the cells of a report table are kept is shown in no file.");
        }

        public void SetSidewallVisibleMode(IBackgroundHandler bgHandler, object attributes)
        {
            throw new NotSupportedException("Which rows of the sidewall the attributes of the task show is shown in no file.");
        }

        public void PrepareGroupByCode(SerializableDictionary<string, object> parameters)
        {
            throw new NotSupportedException("How the rows of a report table are grouped by a part of their code is shown in no file.");
        }

        /// <summary>What and how a table is printed.</summary>
        public class PrintTableContext
        {
            public PrintTableContext(ReportTableModel2 model)
            {
                Model = model;
            }

            public ReportTableModel2 Model { get; }

            public bool IgnoreEmptyColumns { get; set; }

            public System.IO.Stream Stream { get; set; }

            public string Filter { get; set; }

            public List<int> SavedRowLinks { get; set; }

            public List<string> PrintColumns { get; set; }

            public List<int> RowIndexes { get; set; }

            public string Sort { get; set; }
        }

        public void TryPrintTable(IBackgroundHandler bgHandler, PrintTableContext context)
        {
            throw new NotSupportedException("The format of the print template of a report table is shown in no file.");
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
