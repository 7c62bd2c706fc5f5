using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The model of the report navigation: the mode it was opened in (its identifier), the time stamp of the budget tree it last loaded and the navigation settings of the user.
    /// </summary>
    public class ReportNavigationModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The identifier the navigation was opened with (its mode); opened with none, the default mode.</summary>
        public ReportNavigationIdentifier OutcomeIdentifier { get; private set; } = new ReportNavigationIdentifier();

        /// <summary>The same identifier, as the older presenters name it.</summary>
        public ReportNavigationIdentifier Identifier => OutcomeIdentifier;

        /// <summary>What the navigation loaded for its identifier; null until it is opened.</summary>
        public object Outcome { get; set; }

        /// <summary>The time stamp of the budget tree last loaded, passed back on the next load so an unchanged tree is not read again.</summary>
        public object BudgetTreeTimeStamp { get; set; }

        /// <summary>Whether the dictionaries are read through the client's internal cache.</summary>
        public bool InternalCacheMode { get; set; }

        /// <summary>The user's settings of the navigation.</summary>
        public ReportNavigationSettings Settings { get; set; } = new ReportNavigationSettings();

        /// <summary>
        /// The selections as the tree of the navigation shows them (in the selection mode, in place of the forms): the list of the
        /// selections (SVOD_LIST_SELECTION, dbo.selection_list_get), one node each, its link the selection's.
        /// </summary>
        public ITree<Allabex.Core.DomainObjects.Nodes.INavigationItem> LoadSelections(IBackgroundHandler backgroundHandler)
        {
            var table = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.selection_list_get",
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string> { { "v_entity_id", "SVOD_LIST_SELECTION" } }
            }, default, true).GetAwaiter().GetResult();
            var tree = NodeTree<Allabex.Core.DomainObjects.Nodes.INavigationItem>.Provider.NewTree();
            foreach (DataRow row in table.Rows)
            {
                var link = Convert.ToInt32(row["link_select"], CultureInfo.InvariantCulture);
                tree.AddChild(new Allabex.Core.DomainObjects.Nodes.NavigationItem
                {
                    Link = link.ToString(CultureInfo.InvariantCulture),
                    ObjectLink = link,
                    Code = Convert.ToString(row["code"], CultureInfo.InvariantCulture),
                    Name = Convert.ToString(row["name"], CultureInfo.InvariantCulture)
                });
            }
            return tree;
        }

        /// <summary>Replaces the identifier (the next reload works with the new mode).</summary>
        /// <summary>
        /// The hierarchy of the groups of report forms (dbo.report_group_tree_get: link_group, link_parent,
        /// code, name); a group whose parent is not among the groups is a top group.
        /// </summary>
        public ITree<ReportGroup> LoadGroupsTree(IBackgroundHandler backgroundHandler)
        {
            var table = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.report_group_tree_get"
            }, default, true).GetAwaiter().GetResult();
            var groups = new List<ReportGroup>();
            foreach (DataRow row in table.Rows)
            {
                groups.Add(new ReportGroup
                {
                    Link = Convert.ToInt32(row["link_group"], CultureInfo.InvariantCulture),
                    ParentLink = row["link_parent"] is DBNull ? null : Convert.ToInt32(row["link_parent"], CultureInfo.InvariantCulture),
                    Code = Convert.ToString(row["code"], CultureInfo.InvariantCulture),
                    Name = Convert.ToString(row["name"], CultureInfo.InvariantCulture)
                });
            }
            var tree = NodeTree<ReportGroup>.Provider.NewTree();
            foreach (var group in groups.Where(g => g.ParentLink == null || groups.All(p => p.Link != g.ParentLink)))
                AddGroup(tree.AddChild(group), groups);
            return tree;
        }

        private static void AddGroup(INode<ReportGroup> node, List<ReportGroup> groups)
        {
            foreach (var child in groups.Where(g => g.ParentLink == node.Data.Link))
                AddGroup(node.AddChild(child), groups);
        }

        public void ModifyOutcomeIdentifier(IOutcomeIdentifier identifier)
        {
            OutcomeIdentifier = (ReportNavigationIdentifier)identifier ?? new ReportNavigationIdentifier();
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
