using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Multithreading;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the structure of a table of a report form: what it was opened for, the description of
    /// the table and its columns.
    /// </summary>
    public class ReportTableStructModel : ISimpleModel, Allabex.Core.DomainModels.IOutcomeInfo
    {
        public ReportTableStructModel()
        {
            Columns = new List<ColumnDescription>();
        }

        public ReportTableStructModel(ReportTableStructIdentifier identifier) : this()
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the table structure was opened for.</summary>
        public ReportTableStructIdentifier OutcomeIdentifier { get; set; }

        /// <summary>What the model loaded, as a view shows it (the pickers of attributes read the identifier beside it).</summary>
        public object Outcome { get; set; }

        Allabex.Core.Identifiers.IOutcomeIdentifier Allabex.Core.DomainModels.IOutcomeInfo.OutcomeIdentifier
        {
            get { return OutcomeIdentifier; }
            set { OutcomeIdentifier = (ReportTableStructIdentifier)value; }
        }

        public TableDescription TableDescription { get; set; }

        public List<ColumnDescription> Columns { get; set; }

        /// <summary>The link of the table.</summary>
        public int TableLink
        {
            get { return TableDescription.TableLink; }
        }

        /// <summary>The description of the table (<see cref="TableDescription"/>).</summary>
        public TableDescription TableDesc
        {
            get { return TableDescription; }
        }

        private readonly Dictionary<int, DataTable> m_dictionaryRows = new Dictionary<int, DataTable>();

        /// <summary>The universal dictionaries read for the table (by link).</summary>
        public Dictionary<int, DataSet> Dictions { get; } = new Dictionary<int, DataSet>();

        /// <summary>The rows of the universal dictionary <paramref name="dictionLink"/>, read once and kept in <see cref="Dictions"/>.</summary>
        public DataSet LoadDictionary(IBackgroundHandler bgHandler, DataSource dataSource, int dictionLink)
        {
            var dictionary = UniDictModel.LoadDictionary(bgHandler, dataSource, m_dictionaryRows, dictionLink);
            Dictions[dictionLink] = dictionary;
            return dictionary;
        }

        /// <summary>Takes the sidewall columns off the table and unbinds the sidewall's dictionary.</summary>
        public void ClearSidewall()
        {
            Columns.RemoveAll(c => c.IsSidewall);
            TableDescription.SidewallDictionLink = null;
        }

        /// <summary>Takes the group columns off the table and unbinds the group's dictionary.</summary>
        public void ClearGroup()
        {
            Columns.RemoveAll(c => c.IsGroup);
            TableDescription.GroupDictionLink = null;
        }

        /// <summary>Binds the sidewall to the universal dictionary <paramref name="dictionLink"/>, a sidewall column for each of its columns.</summary>
        public void SetSidewall(IBackgroundHandler bgHandler, int dictionLink)
        {
            TableDescription.SidewallDictionLink = dictionLink;
            foreach (DataRow column in ReadDictionaryColumns(dictionLink).Rows)
                Columns.Add(NewDictionaryColumn(dictionLink, column, true));
        }

        /// <summary>Binds the group to the universal dictionary <paramref name="dictionLink"/>, a group column for each of its columns.</summary>
        public void SetGroup(IBackgroundHandler bgHandler, int dictionLink)
        {
            TableDescription.GroupDictionLink = dictionLink;
            foreach (DataRow column in ReadDictionaryColumns(dictionLink).Rows)
                Columns.Add(NewDictionaryColumn(dictionLink, column, false));
        }

        /// <summary>Rebinds the sidewall (and its columns) from the dictionary <paramref name="oldDictionLink"/> to <paramref name="newDictionLink"/>.</summary>
        public void ChangeSidewall(IBackgroundHandler bgHandler, int oldDictionLink, int newDictionLink)
        {
            foreach (var column in Columns.Where(c => c.IsSidewall && c.DictionLink == oldDictionLink))
            {
                column.DictionLink = newDictionLink;
                column.HasChanges = true;
            }
            TableDescription.SidewallDictionLink = newDictionLink;
        }

        /// <summary>Adds a sidewall column showing the dictionary's column picked (<paramref name="row"/>: LINK_DICTION, DICTION_COL_ORDER, COLUMN_NAME).</summary>
        public void AddSidewallColumn(int dictionLink, Allabex.Core.Collections.SerializableDictionary<string> row)
        {
            var column = NewColumn(true, false);
            column.DictionLink = dictionLink;
            column.ColumnDictionType = ColumnDictionType.UniDict;
            column.DictionColOrderSidewall = Convert.ToByte(row["DICTION_COL_ORDER"]);
            column.Name = Convert.ToString(row["COLUMN_NAME"]).Trim();
            Columns.Add(column);
        }

        /// <summary>
        /// The group columns (<see cref="ColumnDescription.IsGroup"/>) of <paramref name="columns"/>, the columns of the table
        /// <paramref name="tableDescription"/>. What a true <paramref name="extended"/> would add is shown in no part, so only false is taken.
        /// </summary>
        public static List<ColumnDescription> GetGroupColumns(TableDescription tableDescription, List<ColumnDescription> columns, bool extended)
        {
            if (extended)
                throw new NotSupportedException("Which further columns count as group columns is shown in no part.");
            return columns.Where(c => c.IsGroup).ToList();
        }

        /// <summary>Adds a group column showing the column picked of the group's dictionary.</summary>
        public void AddGroupColumn(System.Collections.Generic.IDictionary<string, object> row)
        {
            var column = NewColumn(false, true);
            column.DictionLink = TableDescription.GroupDictionLink;
            column.ColumnDictionType = ColumnDictionType.UniDict;
            column.DictionColOrderBrick = Convert.ToByte(row["DICTION_COL_ORDER"]);
            column.Name = Convert.ToString(row["COLUMN_NAME"]).Trim();
            Columns.Add(column);
        }

        /// <summary>Moves the column one place up (swaps its order with the column before it).</summary>
        public void ColumnUp(object column)
        {
            MoveColumn((ColumnDescription)column, -1);
        }

        /// <summary>Moves the column one place down (swaps its order with the column after it).</summary>
        public void ColumnDown(object column)
        {
            MoveColumn((ColumnDescription)column, 1);
        }

        /// <summary>Drops the table built for the preview, if one was built (nothing is built: see <see cref="CreateSidewallTable"/>).</summary>
        public void TryDropSidewallDb()
        {
        }

        /// <summary>Builds the preview of the table from the sidewall's dictionary on a date; the form of the preview's storage is shown in no file.</summary>
        public void CreateSidewallTable(IBackgroundHandler bgHandler, DateTime date)
        {
            throw new NotSupportedException("Построение таблицы предпросмотра боковика не известно.");
        }

        private void MoveColumn(ColumnDescription column, int step)
        {
            var ordered = Columns.OrderBy(c => c.Order).ToList();
            var index = ordered.IndexOf(column);
            var other = index + step;
            if (index < 0 || other < 0 || other >= ordered.Count)
                return;
            var order = column.Order;
            column.Order = ordered[other].Order;
            ordered[other].Order = order;
            column.HasChanges = true;
            ordered[other].HasChanges = true;
        }

        private ColumnDescription NewColumn(bool isSidewall, bool isGroup)
        {
            return new ColumnDescription
            {
                IsSidewall = isSidewall,
                IsGroup = isGroup,
                Order = (byte)(Columns.Count == 0 ? 1 : Columns.Max(c => c.Order) + 1),
                HasChanges = true
            };
        }

        private ColumnDescription NewDictionaryColumn(int dictionLink, DataRow dictionaryColumn, bool isSidewall)
        {
            var column = NewColumn(isSidewall, !isSidewall);
            column.DictionLink = dictionLink;
            column.ColumnDictionType = ColumnDictionType.UniDict;
            column.Name = Convert.ToString(dictionaryColumn["name"]);
            if (isSidewall)
                column.DictionColOrderSidewall = Convert.ToByte(dictionaryColumn["ord"]);
            else
                column.DictionColOrderBrick = Convert.ToByte(dictionaryColumn["ord"]);
            return column;
        }

        /// <summary>The columns of the universal dictionary (dbo.unidict_col_get).</summary>
        private DataTable ReadDictionaryColumns(int dictionLink)
        {
            return new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_col_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_link_diction", dictionLink.ToString() } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>The preview of the table (its data, sorted, filtered and marked in the grid); null until one is built.</summary>
        public SchemableRelationalOutcome TablePreviewOutcome { get; set; }

        /// <summary>Adds a data column to the column group <paramref name="groupIndex"/>; what the groups and the kinds of column are is shown in no file.</summary>
        public void AddColumn(int groupIndex, object typeCol)
        {
            throw new NotSupportedException("Группы граф таблицы и виды граф не известны.");
        }

        /// <summary>Adds a column group; what the groups are is shown in no file.</summary>
        public void AddGroup()
        {
            throw new NotSupportedException("Группы граф таблицы не известны.");
        }

        /// <summary>Splits the code column as the view's split result says; that result's form is shown in no file.</summary>
        public void SplitCodeColumn(object splitResult)
        {
            throw new NotSupportedException("Разбиение графы кода не известно.");
        }

        /// <summary>Makes the code of the table's rows a single one; how the code columns change is shown in no file.</summary>
        public void SwitchToSingleCode(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            throw new NotSupportedException("Переход к простому коду строк не известен.");
        }

        /// <summary>Makes the code of the table's rows a composite one; how the code columns change is shown in no file.</summary>
        public void SwitchToCompositeCode(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            throw new NotSupportedException("Переход к составному коду строк не известен.");
        }

        /// <summary>Puts the autofill group picked into the table; where the table keeps its autofill groups is shown in no file.</summary>
        public void ModifyAutoFillGroup(Allabex.Core.Collections.SerializableDictionary<string> row)
        {
            throw new NotSupportedException("Группы автозаполнения таблицы не известны.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
