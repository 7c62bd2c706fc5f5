using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.Utils.Constants;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The card of one universal dictionary (the link of its identifier): its description
    /// (dbo.unidict_item_get), its columns (dbo.unidict_col_get) and its rows (dbo.unidict_row_get),
    /// with the tables of its composite code, its hierarchies, its history and its rights that the
    /// screen edits locally.
    /// </summary>
    public class UniDictItemModel : BaseDictionaryModel
    {
        public const string RELATION_NAME_UNIDICT_TREE = "RELATION_NAME_UNIDICT_TREE";
        public const string RELATION_NAME_UNIDICT_COLUMN_AUTOVALUE = "RELATION_NAME_UNIDICT_COLUMN_AUTOVALUE";
        public const string RELATION_NAME_UNIDICT_ITEM = "RELATION_NAME_UNIDICT_ITEM";
        public const string RELATION_NAME_CHANGE_DICTION_CODE_ITEM = "RELATION_NAME_CHANGE_DICTION_CODE_ITEM";

        /// <summary>The group operations of the rows (UniDictOperationEventArgs.OperationCode).</summary>
        public const string FORM_USING = "FORM_USING";
        public const string USING_IN_REPORT = "USING_IN_REPORT";
        public const string ROWS_DELETE = "ROWS_DELETE";
        public const string CLEAR_HISTORY = "CLEAR_HISTORY";
        public const string MERGING_ROWSOFREPORT = "MERGING_ROWSOFREPORT";

        private const string ORDER = "ORDER";

        private readonly LoadDataProxy m_loadDataProxy;
        private UniDictItemIdentifier m_identifier;
        private StringBuilder m_readProtocol;

        public UniDictItemModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>What the checks of the dictionary before its save may do.</summary>
        public class UniDictItemValidateSettings
        {
            /// <summary>A row whose code exists already gets a new version instead of being refused.</summary>
            public bool AddNewVersionIfCodeExists { get; set; }
        }

        /// <summary>The outcome of the load of rows from Excel: its protocol.</summary>
        public class LoadDataFromExcelResult
        {
            public StringBuilder Protocol { get; set; }
        }

        /// <summary>The settings of the card (the caption of its own import button, none: no button).</summary>
        public class UniDictItemSettings
        {
            public string CustomImport { get; set; }
        }

        public new UniDictItemIdentifier Identifier => m_identifier ?? ((BaseModel)this).Identifier as UniDictItemIdentifier;

        public UniDictItemSettings Settings { get; } = new UniDictItemSettings();

        /// <summary>The date the dictionary is shown for (null: today's rows).</summary>
        public DateTime? UniDictDate { get; set; }

        /// <summary>Rows are deleted even where they are used.</summary>
        public bool ForceDelete { get; set; }

        /// <summary>The dictionaries the composite code's parts are read from, by their links.</summary>
        public Dictionary<int, DataTable> Dictionaries { get; } = new Dictionary<int, DataTable>();

        /// <summary>The (budget, organisation) points whose rows are loaded.</summary>
        public HashSet<KeyValuePair<int, int>> DictionaryPoints { get; } = new HashSet<KeyValuePair<int, int>>();

        public DataTable TabDiction { get; private set; }
        public DataTable TabDictionCol { get; private set; }
        public DataTable TabDictionHierarchy { get; private set; }
        public DataTable TabDictionCode { get; private set; }
        public DataTable TabDictionRowHierarchy { get; private set; }
        public DataTable TabDictionRowHierarchyHistory { get; private set; }
        public DataTable TabDictionRow { get; private set; }
        public DataTable TabDictionRowHistory { get; private set; }
        public DataTable TabDictionRowHistoryOverride { get; private set; }
        public DataTable TabDictionRowFilter { get; private set; }
        public DataTable DictionAccess { get; private set; }

        private IEnumerable<DataTable> EditedTables => new[]
        {
            TabDiction, TabDictionCol, TabDictionHierarchy, TabDictionCode, TabDictionRowHierarchy, TabDictionRowHierarchyHistory,
            TabDictionRow, TabDictionRowHistory, TabDictionRowHistoryOverride, TabDictionRowFilter, DictionAccess
        }.Where(t => t != null);

        /// <summary>Reads the description, the columns and the rows of the dictionary of the identifier's link.</summary>
        public override async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier is UniDictItemIdentifier identifier)
                m_identifier = identifier;
            var link = Identifier.Link.ToString();
            m_readProtocol = null;
            TabDiction = await GetTableAsync("dbo.unidict_item_get", link, cancellationToken).ConfigureAwait(false);
            TabDictionCol = await GetTableAsync("dbo.unidict_col_get", link, cancellationToken).ConfigureAwait(false);
            if (TabDictionCol.Columns.Contains("link_col"))
                TabDictionCol.PrimaryKey = new[] { TabDictionCol.Columns["link_col"] };
            TabDictionRow = await GetTableAsync("dbo.unidict_row_get", link, cancellationToken).ConfigureAwait(false);
            TabDictionCode = new DataTable("TabDictionCode")
            {
                Columns =
                {
                    { SvodConstants.LINK_DICTION_CODE, typeof(int) }, { SvodConstants.LINK_DICTION, typeof(int) }, { "LINK_DICTION_PART", typeof(int) },
                    { ORDER, typeof(byte) }, { SvodConstants.PARENT, typeof(string) }, { SvodConstants.CHILD, typeof(string) }
                }
            };
            TabDictionHierarchy = new DataTable("TabDictionHierarchy")
            {
                Columns = { { "LINK_SELF", typeof(int) }, { SvodConstants.LINK_DICTION, typeof(int) }, { ORDER, typeof(short) } }
            };
            if (TabDiction.Rows.Count == 0)
                (m_readProtocol = new StringBuilder()).AppendFormat("Справочник {0} не найден", link);
        }

        private Task<DataTable> GetTableAsync(string procedure, string link, CancellationToken cancellationToken)
        {
            return m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = procedure,
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_link_diction", link } }
            }, cancellationToken, true);
        }

        public override Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("How the tables of a universal dictionary are written is not known");
        }

        /// <summary>The protocol of the read (null: nothing to show).</summary>
        public StringBuilder GetReadProtocol()
        {
            return m_readProtocol;
        }

        /// <summary>Drops the local changes of every table.</summary>
        public void RejectChanges()
        {
            foreach (var table in EditedTables)
                table.RejectChanges();
        }

        /// <summary>Frees the tables of the card.</summary>
        public void ClearResources()
        {
            foreach (var table in EditedTables)
                table.Dispose();
            Dictionaries.Clear();
            DictionaryPoints.Clear();
            CleanUpManagedResources();
        }

        /// <summary>Puts the dictionary under the item of the dictionaries' tree at the order (adds the entry or changes its order).</summary>
        public void ModifyTabDictionHierarchy(int selfLink, int dictionLink, short order, bool acceptChanges, DataTable uniDictList)
        {
            var row = TabDictionHierarchy.Select(string.Format("[LINK_SELF] = {0} AND [{1}] = {2}", selfLink, SvodConstants.LINK_DICTION, dictionLink)).FirstOrDefault();
            if (row == null)
            {
                row = TabDictionHierarchy.NewRow();
                row["LINK_SELF"] = selfLink;
                row[SvodConstants.LINK_DICTION] = dictionLink;
                TabDictionHierarchy.Rows.Add(row);
            }
            row[ORDER] = order;
            if (acceptChanges)
                TabDictionHierarchy.AcceptChanges();
        }

        /// <summary>Adds (or changes) the part of the composite code: the dictionary of the part at the order.</summary>
        public DataRow ModifyTabDictionCode(int dictionCodeLink, int dictionLink, int partDictionLink, byte order)
        {
            var row = TabDictionCode.Select(string.Format("[{0}] = {1}", SvodConstants.LINK_DICTION_CODE, dictionCodeLink)).FirstOrDefault();
            if (row == null)
            {
                row = TabDictionCode.NewRow();
                row[SvodConstants.LINK_DICTION_CODE] = dictionCodeLink;
                TabDictionCode.Rows.Add(row);
            }
            row[SvodConstants.LINK_DICTION] = dictionLink;
            row["LINK_DICTION_PART"] = partDictionLink;
            row[ORDER] = order;
            return row;
        }

        /// <summary>Merges the auto values chosen on the columns into the columns' table (by the column's link).</summary>
        public void ApplyAutoValueChanges(DataTable autoValueTab)
        {
            TabDictionCol.Merge(autoValueTab, false, MissingSchemaAction.Ignore);
        }

        /// <summary>Deletes the history of the row (its versions), the row itself stays.</summary>
        public void ClearHistory(int dictionRowLink)
        {
            if (TabDictionRowHistory == null)
                return;
            foreach (var row in TabDictionRowHistory.Select(string.Format("[{0}] = {1}", SvodConstants.LINK_DICTION_ROW, dictionRowLink)))
                row.Delete();
        }

        /// <summary>Changes the part of the composite code of a row to the row chosen in the part's dictionary.</summary>
        public void ModifyCompositeCodeItem(DataTable uniDictList, int dictionCodeLink, int dictionLink, int dictionRowLink, int selectedRowLink, string code)
        {
            throw new NotSupportedException("How a composite code is stored on a row of a universal dictionary is not known");
        }

        public void SyncDictWithIXTEREN(DataTable dataTable, int colNameIdx, IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("The synchronisation of a universal dictionary with IXTEREN is not known");
        }

        public void LoadUniDictRowsHierarchyList(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Where the hierarchies of the rows of a universal dictionary are stored is not known");
        }

        public void LoadRowsHierarchy(IBackgroundHandler bgHandler, int historyLink, DateTime date)
        {
            throw new NotSupportedException("Where the hierarchies of the rows of a universal dictionary are stored is not known");
        }

        public void CloneRowsHierarchy(IBackgroundHandler bgHandler, int historyLink, int newHistoryLink)
        {
            throw new NotSupportedException("Where the hierarchies of the rows of a universal dictionary are stored is not known");
        }

        public void RebuildRowsHierarchy(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Where the hierarchies of the rows of a universal dictionary are stored is not known");
        }

        public void LoadDictionaryRights(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Where the rights on a universal dictionary are stored is not known");
        }

        public void LoadUniDictReadOnlyRights(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Where the rights on a universal dictionary are stored is not known");
        }

        public LoadDataFromExcelResult LoadDataFromExcel(DataTable excelData, object options, IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("The layout of a universal dictionary's Excel form is not known");
        }

        public void LoadUniDictPoint(IBackgroundHandler bgHandler, int budgetLink, int organizationLink)
        {
            throw new NotSupportedException("Where the rows of a universal dictionary's points are stored is not known");
        }

        public void ChangeCompositeCodeItem(IBackgroundHandler bgHandler, int linkFrom, int linkTo, object order)
        {
            throw new NotSupportedException("How a composite code is stored on a row of a universal dictionary is not known");
        }

        public UniDictItemValidateResult ValidateDictionary(IBackgroundHandler bgHandler, UniDictItemValidateSettings settings)
        {
            throw new NotSupportedException("The checks of a universal dictionary before its save are not known");
        }

        public void LoadBudgetTree(IBackgroundHandler bgHandler, DateTime date)
        {
            throw new NotSupportedException("The budget tree of a universal dictionary is not known");
        }
    }
}
