using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// The model of the screen that shows (and lets one choose from) the tree of organisations and
    /// budgets: its outcome is the tree of the version shown with the list of the tree's versions.
    /// Nothing is saved through it.
    /// </summary>
    public class BudgetHierarchyModel : BaseModel, IAsyncModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public BudgetHierarchyModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The tree of the version shown and the list of versions.</summary>
        public new BudgetHierarchyOutcome Outcome
        {
            get => (BudgetHierarchyOutcome)base.Outcome;
            set => base.Outcome = value;
        }

        /// <summary>The <see cref="BudgetHierarchyIdentifier"/> of the tree read (null before it is read).</summary>
        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>
        /// Reads the versions of the tree (<see cref="BudgetHierarchyOutcome.HistoryTable"/>, by date) and all the nodes of the
        /// version of <paramref name="outcomeIdentifier"/> (null: the one read before): its Link, else the version in force
        /// on its Version (today: none), as the editor reads them (dbo.get_budget_tree_for_admin), named as
        /// <see cref="BudgetHierarchyModel2.ConfigureVersionsTable(DataTable, DataTable, DataTable, DataTable)"/> names them.
        /// </summary>
        public async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            var identifier = OutcomeIdentifier as BudgetHierarchyIdentifier;
            var versions = await m_loadDataProxy.GetBudgetTreeVersionsListAsync(DataSource, cancellationToken).ConfigureAwait(false);
            var versionLink = identifier?.Link ?? BudgetHierarchyModel2.GetHistoryLink(versions, identifier?.Version ?? DateTime.Today);
            var nodes = (await m_loadDataProxy.GetBudgetTreeForAdminAsync(DataSource, versionLink, cancellationToken).ConfigureAwait(false)).Copy();
            BudgetHierarchyModel2.ConfigureVersionsTable(nodes,
                await m_loadDataProxy.GetDictBudgetsAsync(DataSource, null, cancellationToken).ConfigureAwait(false),
                await m_loadDataProxy.GetDictOrganizationsAsync(DataSource, null, null, cancellationToken).ConfigureAwait(false),
                await m_loadDataProxy.GetDictOrgTypesAsync(DataSource, null, cancellationToken).ConfigureAwait(false));
            Outcome = new BudgetHierarchyOutcome { Data = new DataSet { Tables = { nodes } }, HistoryTable = versions };
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Save(saveParameters));
        }

        /// <summary>
        /// The tree of budgets and organisations the connected user may see in the version of the tree in force on
        /// <paramref name="date"/> (dbo.get_budget_tree_for_user: a node whose parent the user may not see stands at the
        /// top), with the version's link as the key (<paramref name="timeStamp"/>: the key of the tree the caller has;
        /// the tree is read anew whatever it is). What the node settings change in the tree is shown in no part, so
        /// <paramref name="settings"/> change nothing.
        /// </summary>
        public static KeyValuePair<object, ITree<BudgetHierarchyItem>> GetTree(IBackgroundHandler bgHandler, DataSource dataSource, DateTime date,
            object timeStamp, LoadDataContext context = null, BudgetTreeNodeSettings settings = null)
        {
            var loadContext = new LoadDataContext2(dataSource, false);
            var tree = NodeTree<BudgetHierarchyItem>.Provider.NewTree();
            var versionLink = GetVersionLink(bgHandler, date, loadContext);
            if (versionLink == null)
                return new KeyValuePair<object, ITree<BudgetHierarchyItem>>(null, tree);
            var nodes = LoadDataModel2.GetBudgetTreeForUser(bgHandler, versionLink.Value, loadContext);
            var budgets = ByLink(LoadDataModel2.GetDictBudgets(bgHandler, null, loadContext), "link_budget");
            var organizations = ByLink(LoadDataModel2.GetDictOrganizations(bgHandler, null, null, loadContext), "link_organization");
            AddNodes(nodes, tree.AddChild, row =>
            {
                var budget = Find(budgets, row["link_budget"]);
                var organization = Find(organizations, row["link_organization"]);
                return new BudgetHierarchyItem
                {
                    BudgetHierarchyLink = Convert.ToInt32(row["link_budget_hierarchy"]),
                    Type = (BudgetHierarchyItemType)Convert.ToInt32(row["type"]),
                    BudgetLink = row["link_budget"] is DBNull ? null : Convert.ToInt32(row["link_budget"]),
                    BudgetCode = budget == null ? null : budget["code"].ToString(),
                    OrganizationLink = row["link_organization"] is DBNull ? 0 : Convert.ToInt32(row["link_organization"]),
                    OrganizationName = organization == null ? null : organization["name"].ToString()
                };
            });
            return new KeyValuePair<object, ITree<BudgetHierarchyItem>>(versionLink.Value, tree);
        }

        /// <summary>
        /// The tree of budgets and organisations of the navigation: the nodes of <see cref="GetTree"/> for the context's date as
        /// <see cref="BudgetTreeNodeItem"/>s; the types of organisations are left in the context. How the forms are put into
        /// the tree is shown in no part, so a context that asks for them is refused.
        /// </summary>
        public static ITree<INavigationItem> BuildBudgetTree(IBackgroundHandler bgHandler, DataSource dataSource, BudgetTreeBuildContext context)
        {
            if (context.InsertFormsTree)
                throw new NotSupportedException("How the forms are put into the tree of budgets and organisations is shown in no part.");
            var loadContext = new LoadDataContext2(dataSource, false);
            var orgTypes = LoadDataModel2.GetDictOrgTypes(bgHandler, null, loadContext);
            context.OrganizationsTypes = orgTypes.Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r[0]));
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var versionLink = GetVersionLink(bgHandler, context.Date, loadContext);
            if (versionLink == null)
                return tree;
            var nodes = LoadDataModel2.GetBudgetTreeForUser(bgHandler, versionLink.Value, loadContext);
            var budgets = ByLink(LoadDataModel2.GetDictBudgets(bgHandler, null, loadContext), "link_budget");
            var organizations = ByLink(LoadDataModel2.GetDictOrganizations(bgHandler, null, null, loadContext), "link_organization");
            AddNodes(nodes, tree.AddChild, row =>
            {
                var budget = Find(budgets, row["link_budget"]);
                var organization = Find(organizations, row["link_organization"]);
                var isOrganization = Convert.ToInt32(row["type"]) == (int)BudgetHierarchyItemType.Organization;
                var item = new BudgetTreeNodeItem
                {
                    NodeLink = Convert.ToInt32(row["link_budget_hierarchy"]),
                    BudgetLink = row["link_budget"] is DBNull ? 0 : Convert.ToInt32(row["link_budget"]),
                    BudgetCode = budget == null ? null : budget["code"].ToString(),
                    BudgetName = budget == null ? null : budget["name"].ToString(),
                    IsOrganizationNode = isOrganization,
                    OrganizationLink = row["link_organization"] is DBNull ? 0 : Convert.ToInt32(row["link_organization"]),
                    OrganizationName = organization == null ? null : organization["name"].ToString(),
                    OrganizationTypeLink = row["link_org_type"] is DBNull ? 0 : Convert.ToInt32(row["link_org_type"])
                };
                item.Name = isOrganization ? item.OrganizationName : item.BudgetName;
                return (INavigationItem)item;
            });
            return tree;
        }

        // the version of the tree in force on the date: the latest begun by then and not ended before it
        private static int? GetVersionLink(IBackgroundHandler bgHandler, DateTime date, LoadDataContext2 loadContext)
        {
            var version = LoadDataModel2.GetBudgetTreeVersionsList(bgHandler, loadContext).Rows.Cast<DataRow>()
                .Where(r => Convert.ToDateTime(r["date"]) <= date && (r["end_date"] is DBNull || Convert.ToDateTime(r["end_date"]) >= date.Date))
                .OrderByDescending(r => Convert.ToDateTime(r["date"]))
                .FirstOrDefault();
            return version == null ? null : Convert.ToInt32(version["link_history"]);
        }

        private static Dictionary<int, DataRow> ByLink(DataTable table, string linkColumn)
        {
            var rows = new Dictionary<int, DataRow>();
            foreach (DataRow row in table.Rows)
                rows[Convert.ToInt32(row[linkColumn])] = row;
            return rows;
        }

        private static DataRow Find(Dictionary<int, DataRow> rows, object link)
        {
            return link is DBNull || link == null ? null : rows.TryGetValue(Convert.ToInt32(link), out var row) ? row : null;
        }

        // the nodes under their parents in their order; a node whose parent is not among them stands at the top
        private static void AddNodes<T>(DataTable nodes, Func<T, INode<T>> addTop, Func<DataRow, T> makeItem)
        {
            var rows = nodes.Rows.Cast<DataRow>().ToList();
            var links = new HashSet<int>(rows.Select(r => Convert.ToInt32(r["link_budget_hierarchy"])));
            var byParent = rows.ToLookup(r => r["link_parent"] is DBNull || !links.Contains(Convert.ToInt32(r["link_parent"]))
                ? (int?)null
                : Convert.ToInt32(r["link_parent"]));
            AddChildren(byParent, null, addTop, makeItem);
        }

        private static void AddChildren<T>(ILookup<int?, DataRow> byParent, int? parent, Func<T, INode<T>> add, Func<DataRow, T> makeItem)
        {
            foreach (var row in byParent[parent].OrderBy(r => Convert.ToInt32(r["order"])))
            {
                var node = add(makeItem(row));
                AddChildren(byParent, Convert.ToInt32(row["link_budget_hierarchy"]), node.AddChild, makeItem);
            }
        }
    }
}
