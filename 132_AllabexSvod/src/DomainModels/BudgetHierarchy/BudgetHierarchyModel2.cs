using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// The model of the editor of the tree of organisations and budgets (its outcome: the tree of
    /// a version and the list of versions), and what the screens that show the tree share: the
    /// names of its link columns, the version in force on a date and the tree of a version made
    /// ready to show.
    /// </summary>
    public class BudgetHierarchyModel2 : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The tree of the version shown and the list of versions.</summary>
        public BudgetHierarchyOutcome Outcome { get; set; }

        /// <summary>Nothing is saved through the model itself: the editor saves the tree by its commands.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>The run of the current long operation the progress messages are read for.</summary>
        public Guid Guid { get; set; }

        /// <summary>The data source the progress messages of the long operations are read from.</summary>
        public DataSource ProgressDataSource => DataSource;

        /// <summary>
        /// Reads the nodes of the version (dbo.get_budget_tree_for_admin) into the second table of
        /// the outcome (the nodes of the versions read), after the nodes already there.
        /// </summary>
        public void LoadVersion(IBackgroundHandler bgHandler, int versionLink)
        {
            var nodes = Load("dbo.get_budget_tree_for_admin", new SerializableDictionary<string, int?> { { "link_history", versionLink } });
            Outcome = Outcome ?? new BudgetHierarchyOutcome { Data = new DataSet() };
            Outcome.Data = Outcome.Data ?? new DataSet();
            while (Outcome.Data.Tables.Count < 2)
                Outcome.Data.Tables.Add();
            Outcome.Data.Tables[1].Merge(nodes, true, MissingSchemaAction.Add);
        }

        /// <summary>The organisations of the nodes of the version read (none when it is not read).</summary>
        public List<int> GetOrganizationsLinks(int historyLink)
        {
            if (Outcome?.Data == null || Outcome.Data.Tables.Count < 2 || !Outcome.Data.Tables[1].Columns.Contains(FieldNames.LINK_ORGANIZATION))
                return new List<int>();
            return Outcome.Data.Tables[1].Select(string.Format("[{0}] = {1}", FieldNames.LINK_HISTORY, historyLink))
                .Where(r => r[FieldNames.LINK_ORGANIZATION] != DBNull.Value)
                .Select(r => Convert.ToInt32(r[FieldNames.LINK_ORGANIZATION]))
                .Distinct()
                .ToList();
        }

        /// <summary>The dictionary of the budgets (dbo.get_dict_budgets).</summary>
        public DataTable GetBudgets(IBackgroundHandler bgHandler)
        {
            return Load("dbo.get_dict_budgets", null);
        }

        /// <summary>The dictionary of the organisations as of <paramref name="date"/> (dbo.get_dict_organizations).</summary>
        public DataTable GetOrganizations(IBackgroundHandler bgHandler, DateTime date)
        {
            return new LoadDataProxy().GetDictOrganizationsAsync(DataSource, null, date).GetAwaiter().GetResult();
        }

        /// <summary>Adds the nodes of an Excel form to the tree; the protocol.</summary>
        public StringBuilder AddExcelData(IBackgroundHandler bgHandler, object data, Dictionary<string, object> additional, DataTable budgets, DataTable organizations)
        {
            throw new NotSupportedException("The layout of the Excel form of the tree of organisations and budgets is not known");
        }

        /// <summary>
        /// Writes the organisations edited in the tree (LINK_ORGANIZATION, CODE, NAME, INN, KPP:
        /// dbo.save_budget_tree_organizations, budget_tree_organizations.sql); no table keeps the
        /// description of the change.
        /// </summary>
        public SvodSaveResult SaveOrganizations(IBackgroundHandler bgHandler, object rows, string description)
        {
            var table = rows as DataTable ?? (rows is IEnumerable<DataRow> dataRows && dataRows.Any() ? dataRows.CopyToDataTable() : null);
            if (table == null)
                return new SvodSaveResult();
            var copy = table.Copy();
            copy.TableName = "ORGANIZATIONS";
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "BUDGET_TREE_ORGANIZATIONS",
                StoredProcedure = "dbo.save_budget_tree_organizations",
                SaveData = new DataSet { Tables = { copy } }
            }).GetAwaiter().GetResult();
            if (result.ReportOutputTable != null && result.ReportOutputTable.Rows.Count > 0)
                result.ErrorID = 1;
            return result;
        }

        /// <summary>Builds the tree of the version from the data of the budgets' system; the protocol.</summary>
        public string TryImportBudgetTree(IBackgroundHandler bgHandler, int versionLink)
        {
            throw new NotSupportedException("The source the tree of organisations and budgets is built from is not known");
        }

        private DataTable Load(string procedure, SerializableDictionary<string, int?> arguments)
        {
            return new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "BUDGET_HIERARCHY",
                StoredProcedure = procedure,
                StoredProcedureIntParams = arguments
            }).GetAwaiter().GetResult();
        }

        /// <summary>The link columns of the tree's nodes.</summary>
        public static class FieldNames
        {
            public const string LINK_BUDGET = "LINK_BUDGET";
            public const string LINK_ORGANIZATION = "LINK_ORGANIZATION";
            public const string LINK_ORG_TYPE = "LINK_ORG_TYPE";
            public const string LINK_HISTORY = "LINK_HISTORY";
        }

        /// <summary>
        /// The version (LINK_HISTORY) in force on <paramref name="date"/>: the latest one that begins
        /// (DATE) on or before it, else the earliest; 0 when there are no versions.
        /// </summary>
        public static int GetHistoryLink(DataTable versions, DateTime date)
        {
            if (versions == null || versions.Rows.Count == 0)
                return 0;
            var rows = versions.Select(string.Empty, "[DATE] ASC");
            var found = rows[0];
            foreach (var row in rows)
            {
                if (row["DATE"] != DBNull.Value && Convert.ToDateTime(row["DATE"]) <= date)
                    found = row;
            }
            return Convert.ToInt32(found[FieldNames.LINK_HISTORY]);
        }

        /// <summary>The same as the other overload, for callers in a background command.</summary>
        public static DataTable ConfigureVersionsTable(IBackgroundHandler bgHandler, DataSource dataSource, DataTable tree, DataTable budgets,
            DataTable organizations, DataTable organizationTypes)
        {
            return ConfigureVersionsTable(tree, budgets, organizations, organizationTypes);
        }

        /// <summary>The same as the other overload, for callers with a data source.</summary>
        public static DataTable ConfigureVersionsTable(DataSource dataSource, DataTable tree, DataTable budgets, DataTable organizations,
            DataTable organizationTypes)
        {
            return ConfigureVersionsTable(tree, budgets, organizations, organizationTypes);
        }

        /// <summary>
        /// Gives each node of <paramref name="tree"/> the code and name of its budget (BUDGET_CODE,
        /// BUDGET_NAME), organisation (ORGANIZATION_CODE, ORGANIZATION_NAME, ORGANIZATION_NAME_SHORT)
        /// and organisation type (ORG_TYPE_NAME), found by link in the dictionaries (CODE, NAME,
        /// NAME_SHORT); a node whose link is not in a dictionary keeps empty names. The tree is
        /// changed in place and returned.
        /// </summary>
        public static DataTable ConfigureVersionsTable(DataTable tree, DataTable budgets, DataTable organizations, DataTable organizationTypes)
        {
            if (tree == null)
                return null;
            Fill(tree, budgets, FieldNames.LINK_BUDGET, ("BUDGET_CODE", "CODE"), ("BUDGET_NAME", "NAME"));
            Fill(tree, organizations, FieldNames.LINK_ORGANIZATION, ("ORGANIZATION_CODE", "CODE"), ("ORGANIZATION_NAME", "NAME"),
                ("ORGANIZATION_NAME_SHORT", "NAME_SHORT"));
            Fill(tree, organizationTypes, FieldNames.LINK_ORG_TYPE, ("ORG_TYPE_NAME", "NAME"));
            tree.AcceptChanges();
            return tree;
        }

        private static void Fill(DataTable tree, DataTable dictionary, string linkColumn, params (string Target, string Source)[] columns)
        {
            foreach (var column in columns)
            {
                if (!tree.Columns.Contains(column.Target))
                    tree.Columns.Add(column.Target, typeof(string));
            }
            if (dictionary == null || !tree.Columns.Contains(linkColumn) || !dictionary.Columns.Contains(linkColumn))
                return;
            var byLink = new Dictionary<string, DataRow>();
            foreach (DataRow row in dictionary.Rows)
                byLink[Convert.ToString(row[linkColumn])] = row;
            foreach (DataRow node in tree.Rows)
            {
                if (node[linkColumn] == DBNull.Value || !byLink.TryGetValue(Convert.ToString(node[linkColumn]), out var entry))
                    continue;
                foreach (var column in columns)
                {
                    if (dictionary.Columns.Contains(column.Source))
                        node[column.Target] = entry[column.Source];
                }
            }
        }
    }
}
