using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Core.Tree;
using Allabex.Core.Views.Objects;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The users and groups to choose from (<see cref="UsersGroupsIdentifier"/>): the accounts as
    /// <see cref="UsersGroupsAdapter"/> reads them, as a tree of <see cref="UsersGroupsItem"/> (each under its group).
    /// </summary>
    public class UsersGroupsModel : BaseViewableOutcomeInfo, ISimpleModel, IUsersGroupsModel
    {
        private readonly DbAccessProvider m_dbAccessProvider = new DbAccessProvider();

        public UsersGroupsModel(DataSource dataSource, UsersGroupsIdentifier identifier)
        {
            DataSource = dataSource;
            OutcomeIdentifier = identifier;
        }

        public EntityIdentifier EntityID { get; set; }

        public string Title { get; set; }

        public NavigationTreeOutcome TreeOutcome { get; private set; }

        /// <summary>
        /// Loads the users and groups and builds their tree (a group before its members: the adapter gives the groups first).
        /// </summary>
        public void Load()
        {
            var identifier = (UsersGroupsIdentifier)OutcomeIdentifier;
            if (identifier.FilteredLinks != null && identifier.FilteredLinks.Count > 0)
                throw new NotSupportedException("How the filters of the users and groups (\"~FIELD=value\") are applied is shown in no part.");
            var outcome = new UsersGroupsAdapter(new AdapterContext(DataSource, m_dbAccessProvider))
                .LoadOutcomeAsync(new CommandArguments(DataSource), identifier).GetAwaiter().GetResult();
            Outcome = outcome;

            var treeOutcome = new NavigationTreeOutcome();
            var nodes = new Dictionary<string, INode<INavigationItem>>();
            foreach (DataRow row in outcome.Data.Tables[0].Rows)
            {
                var link = Convert.ToString(row["link"]);
                var linkUp = row["link_up"] is DBNull ? null : Convert.ToString(row["link_up"]);
                var name = Convert.ToString(row["name"]);
                var item = new UsersGroupsItem
                {
                    NodeId = link,
                    Name = name,
                    UID = link,
                    DefaultName = name,
                    Note = string.Empty,
                    Type = Convert.ToBoolean(row["is_group"]) ? "G" : "U"
                };
                INode<INavigationItem> parent;
                nodes[link] = linkUp != null && nodes.TryGetValue(linkUp, out parent) ? parent.AddChild(item) : treeOutcome.Tree.AddChild(item);
            }
            TreeOutcome = treeOutcome;
        }

        /// <summary>The choice only picks: there is nothing to save.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return new SaveResult();
        }
    }
}
