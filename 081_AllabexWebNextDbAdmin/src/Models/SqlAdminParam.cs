namespace Allabex.WebNext.DbAdmin.Models
{
    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.Tree;
    using System.Collections.Generic;
    using System.Linq;

    public class SqlAdminParam
    {
        /// <summary>
        /// Null and empty lists both add no child nodes.
        /// </summary>
        public List<SqlAdminParam> children;
        /// <summary>
        /// Only this parent chain goes into the tree; siblings of this node or its ancestors are
        /// not added.
        /// </summary>
        public SqlAdminParam parent;
        public SqlAdminNavigationItem INode = new();

        /// <summary>
        /// Сконвертировать в <see cref="INode"/>
        /// </summary>
        public INode<INavigationItem> ToINode()
        {
            // Each call builds a new tree, so nodes from earlier calls are never reused.
            ITree<INavigationItem> tree = NodeTree<INavigationItem>.Provider.NewTree();

            //Создадим условие для проверки родтильских узлов, если родительского узла не существует
            //то просто добавим текущий узел в корневой
            if (parent != null)
            {
                // Ancestors go in root first, so the returned node is the direct parent of this
                // one.
                INode<INavigationItem> parentNode = AddParentChain(tree, parent);
                // The returned node is this param's own node, not the tree root.
                INode<INavigationItem> newNode = parentNode.AddChild(INode);

                if (children != null)
                {
                    foreach (SqlAdminParam childrenParam in children)
                    {
                        // Every descendant is added recursively, so the whole subtree below this
                        // node is built.
                        AddChildINode(newNode, childrenParam);
                    }
                }

                return newNode;
            }
            else
            {
                // With no parent this node becomes the only root child of the new tree.
                var newNode = tree.AddChild(INode);

                if (children != null)
                {
                    foreach (SqlAdminParam childrenParam in children)
                    {
                        AddChildINode(newNode, childrenParam);
                    }
                }

                // The tree has just one direct child here, so this returns the node added above.
                return tree.DirectChildren.Nodes.FirstOrDefault();
            }
        }

        //рекурсивная функция добавления цепочки родительских узлов
        //Если у родительского узла есть родительский узел, вызываем ее же, для формирования всей цепочки
        private static INode<INavigationItem> AddParentChain(ITree<INavigationItem> tree, SqlAdminParam parentParam)
        {
            // Recursion goes up to the top ancestor first, so each call attaches to an ancestor
            // that is already in the tree.
            if (parentParam.parent != null)
            {
                INode<INavigationItem> parentNode = AddParentChain(tree, parentParam.parent);
                return parentNode.AddChild(parentParam.INode);
            }
            else
            {
                // The top ancestor, the one with no parent, is the only node attached to the tree
                // root.
                return tree.AddChild(parentParam.INode);
            }
        }

        //рекурсивная функция для того, чтобы добавить дочерние и дочерние-дочерние узлы
        private static void AddChildINode(INode<INavigationItem> parentNode, SqlAdminParam node)
        {
            // The child is attached before its own children, so each recursive call has an
            // existing parent.
            var newNode = parentNode.AddChild(node.INode);

            if (node.children != null)
            {
                foreach (SqlAdminParam child in node.children)
                {
                    AddChildINode(newNode, child);
                }
            }
        }
    }
}
