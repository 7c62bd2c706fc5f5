using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Shows the rows of a list as a tree: a row's key column (<see cref="DocumentListIdentifier.RelKey"/>)
    /// is its node's link, the parent key column (<see cref="DocumentListIdentifier.RelUp"/>) the link
    /// of the node it hangs under; rows whose parent is not in the list are top nodes.
    /// </summary>
    public class ListTreeAdapter
    {
        private static readonly Regex PatternColumn = new Regex(@"\{([^{}]+)\}", RegexOptions.Compiled);

        /// <summary>
        /// The tree of all rows of the first table of <paramref name="data"/>.
        /// </summary>
        public Task<NavigationTreeOutcome> BuildNavigationTreeOutcomeAsync(DocumentListIdentifier identifier, DataSet data, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Build(identifier, data, 0, null, cancellationToken));
        }

        /// <summary>
        /// The branch under the node <paramref name="linkSelf"/> (the whole tree when null), down to
        /// <paramref name="depth"/> levels (all levels when 0).
        /// </summary>
        public Task<NavigationTreeOutcome> BuildNavigationTreeOutcomeAsync(CommandArguments arguments, DocumentListIdentifier identifier, DataSet data, int depth, string linkSelf, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Build(identifier, data, depth, linkSelf, cancellationToken));
        }

        private static NavigationTreeOutcome Build(DocumentListIdentifier identifier, DataSet data, int depth, string linkSelf, CancellationToken cancellationToken)
        {
            var outcome = new NavigationTreeOutcome();
            if (data == null || data.Tables.Count == 0)
                return outcome;

            var table = data.Tables[0];
            var items = new List<NavigationItem>();
            foreach (DataRow row in table.Rows)
            {
                cancellationToken.ThrowIfCancellationRequested();
                items.Add(new NavigationItem
                {
                    Link = Value(row, identifier.RelKey),
                    SelfLink = Value(row, identifier.RelUp),
                    Name = NodeText(row, identifier),
                    Image = string.IsNullOrEmpty(identifier.LeafImageColumnName) ? null : Value(row, identifier.LeafImageColumnName)
                });
            }

            var links = new HashSet<string>(items.Where(i => i.Link != null).Select(i => i.Link));
            // A branch may come without its node (the PostgreSQL list cache gives only the rows under it).
            if (linkSelf != null)
                links.Add(linkSelf);
            var children = items.ToLookup(i => i.SelfLink != null && links.Contains(i.SelfLink) ? i.SelfLink : null);
            var top = linkSelf == null ? children[null] : children[linkSelf];
            var visited = new HashSet<NavigationItem>();
            foreach (var item in top)
            {
                if (visited.Add(item))
                    AddBranch(outcome.Tree.AddChild(item), item, children, visited, depth, 1);
            }
            return outcome;
        }

        private static void AddBranch(INode<INavigationItem> node, NavigationItem item, ILookup<string, NavigationItem> children, HashSet<NavigationItem> visited, int depth, int level)
        {
            if (item.Link == null || (depth > 0 && level >= depth))
                return;
            foreach (var child in children[item.Link])
            {
                // A row that is its own ancestor is shown once.
                if (visited.Add(child))
                    AddBranch(node.AddChild(child), child, children, visited, depth, level + 1);
            }
        }

        private static string NodeText(DataRow row, DocumentListIdentifier identifier)
        {
            if (!string.IsNullOrEmpty(identifier.Pattern))
                return PatternColumn.Replace(identifier.Pattern, m => Value(row, m.Groups[1].Value) ?? string.Empty);
            if (!string.IsNullOrEmpty(identifier.ShownColumnName))
                return Value(row, identifier.ShownColumnName);
            return row.Table.Columns.Contains("name") ? Value(row, "name") : Value(row, identifier.RelKey);
        }

        private static string Value(DataRow row, string column)
        {
            if (string.IsNullOrEmpty(column) || !row.Table.Columns.Contains(column))
                return null;
            var value = row[column];
            return value == null || value is DBNull ? null : Convert.ToString(value);
        }
    }
}
