using System.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the groups of the report forms (entity DICTIONARY_FORM_GROUP): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_FORM_GROUP")]
    public class ReportStructGroupsDictionaryModel : BaseDictionaryModel
    {
        public ReportStructGroupsDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Type of the node of a group in the tree of <see cref="BuildFormsTree"/>.</summary>
        public const string GROUP_NODE_TYPE = "FORM_GROUP";

        /// <summary>Type of the node of a form in the tree of <see cref="BuildFormsTree"/>.</summary>
        public const string FORM_NODE_TYPE = "FORM";

        /// <summary>
        /// The tree of the groups of the report forms <paramref name="groups"/> (LINK_GROUP, LINK_PARENT, CODE,
        /// NAME; a group under its parent) with, when <paramref name="context"/> shows forms, the forms
        /// <paramref name="forms"/> (LINK_FORM, FORM_CODE, NAME) under the groups <paramref name="groupsLinks"/>
        /// (LINK_GROUP, LINK_FORM) puts them in; with <paramref name="formRights"/> (LINK_FORM) only the forms it
        /// lists. A node's item keeps the link (Link, ObjectLink), code and name of its group or form; a group
        /// is a folder (node type <see cref="GROUP_NODE_TYPE"/>), a form is not (<see cref="FORM_NODE_TYPE"/>).
        /// </summary>
        public static ITree<INavigationItem> BuildFormsTree(IBackgroundHandler bgHandler, DataTable groups, DataTable groupsLinks, DataTable forms,
            DataTable formRights, BuildTreeFormsContext context)
        {
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var groupNodes = new Dictionary<int, INode<INavigationItem>>();
            var pending = groups.Rows.Cast<DataRow>().ToList();
            // a group goes in once its parent is in (the top groups first)
            while (pending.Count > 0)
            {
                var added = pending.Where(r => r["LINK_PARENT"] == DBNull.Value || groupNodes.ContainsKey(Convert.ToInt32(r["LINK_PARENT"])) ||
                                               !pending.Any(p => Convert.ToInt32(p["LINK_GROUP"]) == Convert.ToInt32(r["LINK_PARENT"]))).ToList();
                if (added.Count == 0)
                    break;
                foreach (var row in added)
                {
                    var link = Convert.ToInt32(row["LINK_GROUP"]);
                    var item = new NavigationItem
                    {
                        Link = link.ToString(), ObjectLink = link, Code = Convert.ToString(row["CODE"]), Name = Convert.ToString(row["NAME"]),
                        IsFold = true, NodeSType = GROUP_NODE_TYPE
                    };
                    INode<INavigationItem> parent;
                    if (row["LINK_PARENT"] != DBNull.Value && groupNodes.TryGetValue(Convert.ToInt32(row["LINK_PARENT"]), out parent))
                    {
                        item.SelfLink = parent.Data.Link;
                        groupNodes[link] = parent.AddChild(item);
                    }
                    else
                        groupNodes[link] = tree.AddChild(item);
                    pending.Remove(row);
                }
            }
            if (context == null || !context.ShowForms)
                return tree;

            var allowed = formRights == null ? null
                : new HashSet<int>(formRights.Rows.Cast<DataRow>().Where(r => r["LINK_FORM"] != DBNull.Value).Select(r => Convert.ToInt32(r["LINK_FORM"])));
            var formRows = forms.Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["LINK_FORM"]));
            foreach (DataRow groupLink in groupsLinks.Rows)
            {
                INode<INavigationItem> groupNode;
                DataRow form;
                var formLink = Convert.ToInt32(groupLink["LINK_FORM"]);
                if (!groupNodes.TryGetValue(Convert.ToInt32(groupLink["LINK_GROUP"]), out groupNode) || !formRows.TryGetValue(formLink, out form) ||
                    (allowed != null && !allowed.Contains(formLink)))
                    continue;
                groupNode.AddChild(new NavigationItem
                {
                    Link = formLink.ToString(), SelfLink = groupNode.Data.Link, ObjectLink = formLink, Code = Convert.ToString(form["FORM_CODE"]),
                    Name = Convert.ToString(form["NAME"]), NodeSType = FORM_NODE_TYPE
                });
            }
            return tree;
        }
    }
}
