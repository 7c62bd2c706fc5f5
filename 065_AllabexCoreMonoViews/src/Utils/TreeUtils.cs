using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Text;

using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.ResourceProvider;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Представляет набор полезныx расширений для работы с деревом.
    /// </summary>
    public static class TreeUtils
    {
        /// <summary>
        /// Инициализирует дерево.
        /// </summary>
        public static void Configure(this MonoTree tree)
        {
            tree.Configure(false);
        }

        /// <summary>
        /// Инициализирует дерево.
        /// </summary>
        /// <param name="tree">Дерево.</param>
        /// <param name="useFormattedText">Использовать отображение текста с форматированием а-ля HTML.</param>
        public static void Configure(this MonoTree tree, bool useFormattedText)
        {
            tree.Font = SystemSettings.Config.Font;
            tree.UseOsThemes = MonoDefaultableBoolean.True;
            tree.Appearance.BorderColor = System.Drawing.Color.DarkGray;

            // Добавить JIT редактор форматированного текста. 
            if (useFormattedText && !tree.Controls.ContainsKey(COL_FORMATTEDTEXTEDITOR))
            {
                var ed = new MonoTextEditor();
                ed.Name = COL_FORMATTEDTEXTEDITOR;
                ed.ReadOnly = true;
                ed.Size = new System.Drawing.Size(2000, 23);
                ed.Visible = false;
                tree.Controls.Add(ed);
            }

            // Removing the handler before adding it keeps a single subscription when Configure is
            // called on the same tree more than once.
            tree.KeyDown -= tree_KeyDown;
            tree.KeyDown += tree_KeyDown;
        }

        #region PrintUltraTree

        private const string COL_FORMATTEDTEXTEDITOR = "ultraFormattedTextEditor1";

        /// <summary>
        /// Покаывает дерево в формате Html.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        /// <param name="title"> Заголовок формы просмотра Html-формата. </param>
        public static void PrintUltraTree(this MonoTree tree, string title)
        {
            var stringBuilderHtml = new StringBuilder();
            string html1 = "<html>\r\n<head>\r\n<title>"
                + title
                + "</title>\r\n<meta http-equiv=content-type content='text/html; charset=windows-1251'>\r\n\t<style type='text/css'>\r\n\tul, li { list-style: none; margin: 0; padding: 0; }\r\n\tul { padding-left: 1em; }\r\n\tli { padding-left: 1em; border: 1px dotted black; border-width: 0 0 1px 1px; }\r\n\tli.container { border-bottom: 0px; }\r\n\tli.empty { font-style: italic; color: silver; border-color: silver; }\r\n\tli p { margin: 0; background: white; position: relative; top: 0.5em; }\r\n\tli ul { border-top: 1px dotted black; margin-left: -1em; padding-left: 2em; }\r\n\t</style>\r\n\t\r\n</head>"
                + "\r\n<body>\r\n"
                + "<h3>" 
                + title 
                + "</h3>\r\n<br>\r\n<ul>\r\n";

            // A fresh random folder per call keeps the page and its icons apart from earlier
            // printouts, because icon files are reused by name inside one folder.
            var folderName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folderName);
            // Получить Html-код.
            stringBuilderHtml.Append(html1);
            // Printing starts at the children of the first root node, so the root itself never
            // appears in the page. An empty tree throws here.
            BuildTreeForNodes(tree.Nodes[0].Nodes, stringBuilderHtml, folderName);
            stringBuilderHtml.Append("</ul></body></html>");

            // Ассоциировать с компонентом просмотра Html - текста.
            var html = Path.Combine(folderName, "tree.html");
            try
            {
                // Code page 1251 must match the charset declared in the meta tag of the header,
                // otherwise the browser shows the text garbled.
                File.WriteAllText(html, stringBuilderHtml.ToString(), Encoding.GetEncoding(1251));
            }
            catch
            {
                // Only an empty folder can be removed this way. Any failure of the cleanup is
                // swallowed so that the original write error is the one rethrown.
                try { Directory.Delete(folderName); }
                catch { }
                throw;
            }

            var htmlForm = new HtmlForm(title, false);
            htmlForm.MinimizeBox = true;
            htmlForm.ShowInTaskbar = false;
            htmlForm.OpenHtmlFile(html);
            htmlForm.Show();
        }

        /// <summary>
        /// Рекурсивный построитель Html-описания объекта из корневых узлов векторной структуры данных.
        /// </summary>
        /// <param name="nodes"> Узлы ветви. </param>
        /// <param name="html"> Построитель Html-текста. </param>
        /// <param name="path"> Папка для иконок. </param>
        private static void BuildTreeForNodes(MonoTreeNodesCollection nodes, StringBuilder html, string path)
        {
            foreach (MonoTreeNode node in nodes)
            {
                // Checkbox nodes that are unchecked are left out of the printout together with
                // their whole subtree. Nodes of other styles are always printed.
                if (node.Override.NodeStyle == NodeStyle.CheckBox && node.CheckedState == CheckState.Unchecked)
                    continue;

                string image = string.Empty; // узел дерева
                string image2 = string.Empty; // иконка

                // Получить иконку узла.
                if (node.Tag is INode<INavigationItem>)
                {
                    if (!string.IsNullOrEmpty((node.Tag as INode<INavigationItem>).Data.Image))
                    {
                        try
                        {
                            // Image holds one resource name or two separated by a comma. The first
                            // becomes the node icon, the second is drawn after it. With three or
                            // more parts only the first is used.
                            string nameResourse = (node.Tag as INode<INavigationItem>).Data.Image.Split(',')[0].Trim();
                            if ((node.Tag as INode<INavigationItem>).Data.Image.Split(',').Length == 2)
                            {
                                string nameResourse2 = (node.Tag as INode<INavigationItem>).Data.Image.Split(',')[1].Trim();
                                var image22 = nameResourse2 + ".png";
                                // Icons are written once per folder and reused, so nodes with the
                                // same image share one file.
                                if (!File.Exists(Path.Combine(path, image22)))
                                {
                                    var im22 = ResourceProvider.ResourceProvider.LoadImage(Path.GetFileNameWithoutExtension(nameResourse2));
                                    im22.Save(Path.Combine(path, image22));
                                }
                                image2 = string.Format("<img align='top' src='{0}'/>&nbsp;", image22);
                            }
                            var image1 = nameResourse + ".png";
                            // Проверить наличие иконки на диске.
                            if (!File.Exists(Path.Combine(path, image1)))
                            {
                                var im = ResourceProvider.ResourceProvider.LoadImage(Path.GetFileNameWithoutExtension(nameResourse));
                                im.Save(Path.Combine(path, image1));
                            }
                            image = string.Format("<img align='top' src='{0}'/>", image1);
                            
                        }
                        catch (Exception)
                        {
                            // On an icon failure the folder is deleted before the exception is
                            // rethrown. Directory.Delete without the recursive flag only removes
                            // an empty folder, so when files are already written the deletion
                            // fails silently and the folder stays.
                            try { Directory.Delete(path); }
                            catch { }
                            throw;
                        }
                    }
                }

                if (node.Nodes != null && node.Nodes.Count != 0)
                {
                    html.AppendFormat("<li class='container'>{0}{2}&nbsp;{1}<p></p>", image, node.Text, image2);
                    html.Append("<ul>");
                    BuildTreeForNodes(node.Nodes, html, path);
                    html.Append("</ul>");
                    html.Append("</li>");
                }
                else
                {
                    html.AppendFormat("<li>{0}{2}&nbsp;{1}<p></p></li>", image, node.Text, image2);
                }
            }
        }
        #endregion

        /// <summary>
        /// Обрабатывает нажатия клавиш 
        /// </summary>
        private static void tree_KeyDown(object sender, MonoKeyEventArgs e)
        {
            var tree = sender as MonoTree;
            if (tree == null)
                return;
        }

        #region поиск кодов узлов в дереве

        /// <summary>
        /// Производит поиск первого узла дерева, удовлетворяющего условию.
        /// </summary>
        /// <param name="tree">Дерево.</param>
        /// <param name="obj">Искомое значение.</param>
        /// <param name="comparer">Условие сравнения узла со значением.</param>
        /// <returns>Найденный узел или null.</returns>
        public static MonoTreeNode Find(this MonoTree tree, object obj, NodeSearcher.NodeComparer comparer)
        {
            // The first root is tested on its own, and then only its subtree is searched. Further
            // root nodes are never searched.
            return tree == null || tree.Nodes.Count == 0 
                ? null 
                : comparer(tree.Nodes[0], obj) ? tree.Nodes[0] : Find(tree.Nodes[0], obj, comparer);
        }

        /// <summary>
        /// Производит поиск первого узла, удовлетворяющего условию, начиная с указанного узла.
        /// </summary>
        /// <param name="startNode">Начальный узел.</param>
        /// <param name="obj">Искомое значение.</param>
        /// <param name="comparer">Условие сравнения узла со значением.</param>
        /// <returns>Найденный узел или null.</returns>
        public static MonoTreeNode Find(this MonoTreeNode startNode, object obj, NodeSearcher.NodeComparer comparer)
        {
            return startNode == null ? null : NodeSearcher.FindFirstNode(startNode, obj, comparer);
        }

        /// <summary>
        /// Производит поиск всех узлов дерева, удовлетворяющих условию.
        /// </summary>
        /// <param name="tree">Дерево.</param>
        /// <param name="obj">Искомое значение.</param>
        /// <param name="comparer">Условие сравнения узла со значением.</param>
        /// <returns>Найденные узлы или null.</returns>
        public static List<MonoTreeNode> FindAll(this MonoTree tree, object obj, NodeSearcher.NodeComparer comparer)
        {
            return tree == null ? null : NodeSearcher.FindAllNodes(tree, obj, comparer);
        }
        
        /// <summary>
        /// Получить узел веток.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        /// <param name="code"> Код элемента дерева. </param>
        /// <returns> Найденный узел или null. </returns>
        public static MonoTreeNode GetNodeByCode(this MonoTree tree, string code)
        {
            if (tree == null || tree.Nodes.Count == 0)
                return null;

            // The first root is tested here because FindByCode then searches from the root. The
            // comparer is picked from the root's tag type and is applied to every node, so all
            // nodes in the tree must carry the same tag type.
            if (tree.Nodes[0].Tag is ILeaf)
            {
                if (Equals(((ILeaf)tree.Nodes[0].Tag).Code, code))
                {
                    return tree.Nodes[0];
                }
            }
            else if (tree.Nodes[0].Tag is INode<INavigationItem>)
            {
                if (Equals(((INode<INavigationItem>)tree.Nodes[0].Tag).Data.Code, code))
                {
                    return tree.Nodes[0];
                }
            }

            return FindByCode(tree.Nodes[0], code);
        }

        /// <summary>
        /// Получить узел веток.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        /// <param name="code"> Код элемента дерева. </param>
        /// <returns> Найденный узел или null. </returns>
        public static MonoTreeNode FindByCode(this MonoTree tree, string code)
        {
            return tree == null || tree.Nodes.Count == 0 ? null : FindByCode(tree.Nodes[0], code);
        }

        /// <summary>
        /// Получить узел веток.
        /// </summary>
        /// <param name="startNode"> Начальный узел. </param>
        /// <param name="code"> Код элемента дерева. </param>
        /// <returns> Найденный узел или null. </returns>
        public static MonoTreeNode FindByCode(this MonoTreeNode startNode, string code)
        {
            // A start node whose tag is neither ILeaf nor INode gives null without searching. A
            // null start node throws.
            if (startNode.Tag is ILeaf)
                return Find(startNode, code, (node_, code_) => Equals(((ILeaf)node_.Tag).Code, code_));
            else if (startNode.Tag is INode<INavigationItem>)
                return Find(startNode, code, (node_, code_) => Equals(((INode<INavigationItem>)node_.Tag).Data.Code, code_));
            return null;
        }

        /// <summary>
        /// Получить узел веток.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        /// <param name="link"> Ссылка элемента дерева. </param>
        /// <returns> Найденный узел или null. </returns>
        public static MonoTreeNode GetNodeByLink(this MonoTree tree, string link)
        {
            if (tree == null || tree.Nodes.Count == 0)
                return null;

            if (tree.Nodes[0].Tag is ILeaf)
            {
                if (Equals(((ILeaf)tree.Nodes[0].Tag).Link, link))
                {
                    return tree.Nodes[0];
                }
            }
            else if (tree.Nodes[0].Tag is INode<INavigationItem>)
            {
                if (Equals(((INode<INavigationItem>)tree.Nodes[0].Tag).Data.Link, link))
                {
                    return tree.Nodes[0];
                }
            }

            return FindByLink(tree.Nodes[0], link);
        }

        /// <summary>
        /// Получить узел веток.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        /// <param name="link"> Ссылка элемента дерева. </param>
        /// <returns> Найденный узел или null. </returns>
        public static MonoTreeNode FindByLink(this MonoTree tree, string link)
        {
            return tree == null || tree.Nodes.Count == 0 ? null : FindByLink(tree.Nodes[0], link);
        }

        /// <summary>
        /// Получить узел веток.
        /// </summary>
        /// <param name="startNode"> Начальный узел. </param>
        /// <param name="link"> Ссылка элемента дерева. </param>
        /// <returns> Найденный узел или null. </returns>
        public static MonoTreeNode FindByLink(this MonoTreeNode startNode, string link)
        {
            if (startNode.Tag is ILeaf)
                return Find(startNode, link, (node_, link_) => Equals(((ILeaf)node_.Tag).Link, link_));
            else if (startNode.Tag is INode<INavigationItem>)
                return Find(startNode, link, (node_, link_) => Equals(((INode<INavigationItem>)node_.Tag).Data.Link, link_));
            return null;
        }

        #endregion

        #region манипуляции иконками с проверкой узлов

        /// <summary>
        /// Выделить иконки всех объектов.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        public static void SetCheckStateAll(this MonoTree tree, CheckState state)
        {
            foreach (MonoTreeNode node in tree.Nodes)
            {
                node.CheckedState = state;
                node.SetCheckStateAllChild(state);
            }
        }

        /// <summary>
        /// Выделить иконки всех дочерних объектов.
        /// </summary>
        /// <param name="node"> Дерево. </param>
        public static void SetCheckStateAllChild(this MonoTreeNode node, CheckState state)
        {
            foreach (MonoTreeNode n in node.Nodes)
            {
                n.CheckedState = state;
                n.SetCheckStateAllChild(state);
            }
        }

        /// <summary>
        /// Выделить иконки всех дочерних объектов.
        /// </summary>
        /// <param name="node"> Дерево. </param>
        public static void SetCheckStateAllChild2(this MonoTreeNode node, CheckState state)
        {
            // A node whose only child is a leaf is left alone. With two or more children, or a
            // single child that has children of its own, the state is pushed to the whole subtree.
            if (node.Nodes.Count == 1 && node.Nodes[0].Nodes.Count == 0) return;
            
            foreach (MonoTreeNode n in node.Nodes)
            {
                n.CheckedState = state;
                n.SetCheckStateAllChild(state);
            }
        }

        /// <summary>
        /// Выделить иконки всех выделенных объектов.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        public static void SetCheckStateAllSelected(this MonoTree tree, CheckState state)
        {
            foreach (MonoTreeNode node in tree.Nodes)
            {
                if (node.Selected)
                {
                    node.CheckedState = state;
                    node.SetCheckStateAllChild(state);
                }

                if (node.Nodes.Count != 0)
                {
                    node.SetCheckStateAllSelected(state);
                }
            }
        }

        /// <summary>
        /// Выделить иконки всех выделенных объектов.
        /// </summary>
        /// <param name="node"> Дерево. </param>
        public static void SetCheckStateAllSelected(this MonoTreeNode node, CheckState state)
        {
            foreach (MonoTreeNode n in node.Nodes)
            {
                if (n.Selected)
                {
                    n.CheckedState = state;
                    n.SetCheckStateAllChild(state);
                }

                if (n.Nodes.Count != 0)
                {
                    n.SetCheckStateAllSelected(state);
                }
            }
        }

        /// <summary>
        /// Выделить иконку объекта.
        /// </summary>
        /// <param name="node"> Узел дерева. </param>
        public static void SetCheckState(this MonoTreeNode node, CheckState state)
        {
            node.CheckedState = state;

            foreach (MonoTreeNode n in node.Nodes)
                n.CheckedState = state;
        }

        /// <summary>
        /// Установить иконки узлам - предкам объекта.
        /// </summary>
        /// <param name="node"> Дерево. </param>
        public static void SetCheckStateParent(this MonoTreeNode node)
        {
            // Each ancestor is recomputed from its own children, walking upward, so the loop must
            // go from the nearest parent to the root. Computing a higher level first would read
            // stale child states.
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
                parent.CheckedState = parent.ScanCheckState();
        }

        /// <summary>
        /// Отметить узлы.
        /// </summary>
        /// <param name="nodes">Узел дерева.</param>
        /// <remarks>Состояние узлов зависит от полномочий пользователя.</remarks>
        public static void CheckNodes(this MonoTreeNodesCollection nodes)
        {
            foreach (MonoTreeNode treeNode in nodes)
            {
                // Bit 4 of ILeaf.Expand decides the initial check: any Expand value with that bit
                // set gives Checked, for example 5 or 4 give Checked and 3 gives Unchecked. Every
                // node must carry an ILeaf tag or the cast throws.
                treeNode.CheckedState = (((ILeaf)treeNode.Tag).Expand & 4) > 0 ? CheckState.Checked : CheckState.Unchecked;
                CheckNodes(treeNode.Nodes);
            }
        }

        /// <summary>
        /// Выделить иконки всех объектов.
        /// </summary>
        /// <param name="treeNode"> Узел дерева. </param>
        public static void SetCheckStateAll(this MonoTreeNode treeNode)
        {
            // Nodes not drawn as checkboxes are left untouched, including their children and
            // parents.
            if (treeNode.Override.NodeStyle != NodeStyle.CheckBox) return;

            // An Indeterminate state is only recomputed for the parents and is never pushed down,
            // so the children keep their mixed states.
            if (treeNode.CheckedState != CheckState.Indeterminate)
            {
                treeNode.SetCheckStateAllChild(treeNode.CheckedState);
            }

            treeNode.SetCheckStateParent();
        }

        /// <summary>
        /// Узел, в котором исследуется состяние объекта.
        /// </summary>
        /// <param name="node"> Дерево. </param>
        public static CheckState ScanCheckState(this MonoTreeNode node)
        {
            int checkedCounter = 0;
            bool independedChildExist = false;

            foreach (MonoTreeNode treeNode in node.Nodes)
            {
                if (treeNode.CheckedState == CheckState.Checked)
                {
                    checkedCounter++;
                }
                else if (treeNode.CheckedState == CheckState.Indeterminate)
                {
                    independedChildExist = true;
                }
            }
            // An Indeterminate child takes priority over the count, so the state spreads upward
            // unchanged through every ancestor.
            if (independedChildExist)
                return CheckState.Indeterminate;

            if (checkedCounter == 0)
                return CheckState.Unchecked;

            // A node with some but not all children checked is Indeterminate, for example 2 of 3
            // gives Indeterminate and 3 of 3 gives Checked. One Indeterminate child makes the
            // parent Indeterminate whatever the counts are. With no children the result is
            // Unchecked.
            return checkedCounter >= node.Nodes.Count ? CheckState.Checked : CheckState.Indeterminate;
        }

        /// <summary>
        /// Получить список отмеченных элементов дерева.
        /// </summary>
        /// <param name="tree"> Дерево. </param>
        public static List<MonoTreeNode> FindCheckedNodes(this MonoTree tree, bool includeRootLevel)
        {
            var retArr = new List<MonoTreeNode>();
            foreach (MonoTreeNode node in tree.Nodes)
                FindCheckedChildren(node, retArr, includeRootLevel);
            return retArr;
        }

        /// <summary>
        /// Получить список отмеченных узлов.
        /// </summary>
        private static void FindCheckedChildren(MonoTreeNode node, List<MonoTreeNode> nodesLst, bool includeRootLevel)
        {
            // The root level filter only decides whether a root is added. Its children are always
            // scanned.
            if(includeRootLevel || node.Parent != null)
            if (node.CheckedState == CheckState.Checked)
            {
                nodesLst.Add(node);
            }
            foreach (MonoTreeNode n in node.Nodes)
                FindCheckedChildren(n, nodesLst, includeRootLevel);
        }

        #endregion

        #region Manipulate MonoTree nodes

        /// <summary>
        /// Получить набор данных описывающих состояние дерева.
        /// </summary>
        /// <param name="tree">Дерево</param>
        /// <returns> Сериализуемые данные. </returns>
        private static TreeSettings GetTreeSettings(this MonoTree tree)
        {
            var treeSettings = new TreeSettings();

            // Если нет выбранного узла - больше ничего сохранять не надо
            if (tree.ActiveNode == null)
                return treeSettings;

            // Активный узел.
            if (tree.ActiveNode.Tag is ILeaf)
            {
                treeSettings.Link = (tree.ActiveNode.Tag as ILeaf).Link;
                if (tree.ActiveNode.PrevVisibleNode != null)
                {
                    // The cast assumes the previous visible node has the same tag type as the
                    // active node. Any other type gives a null reference exception.
                    treeSettings.PreviousLink = (tree.ActiveNode.PrevVisibleNode.Tag as ILeaf).Link;
                }
            }
            else if (tree.ActiveNode.Tag is INode<INavigationItem>)
            {
                treeSettings.Link = (tree.ActiveNode.Tag as INode<INavigationItem>).Data.Link;
                if (tree.ActiveNode.PrevVisibleNode != null)
                {
                    treeSettings.PreviousLink = (tree.ActiveNode.PrevVisibleNode.Tag as INode<INavigationItem>).Data.Link;
                }
            }

            GetExpandedNodes(tree.Nodes, treeSettings);

            return treeSettings;
        }

        /// <summary>
        /// Получить ссылки на все развернутые узлы дерева.
        /// </summary>
        private static void GetExpandedNodes(MonoTreeNodesCollection nodes, TreeSettings treeSettings)
        {
            foreach (MonoTreeNode node in nodes)
            {
                if (node.Tag is ILeaf)
                {
                    if (node.Expanded) treeSettings.ExpandedLinks.Add((node.Tag as ILeaf).Link);
                }
                else if (node.Tag is INode<INavigationItem>)
                {
                    if (node.Expanded) treeSettings.ExpandedLinks.Add((node.Tag as INode<INavigationItem>).Data.Link);
                }
                GetExpandedNodes(node.Nodes, treeSettings);
            }
        }

        /// <summary>
        /// Восстановить состояние дерева.
        /// </summary>
        private static bool SetTreeSettings(this MonoTree tree, TreeSettings treeSettings)
        {
            // A null tree counts as restored, so the caller does not try to fall back to the first
            // root.
            if (tree == null) return true;
            if (treeSettings == null) return false;

            // Развернуть найденные разделы.
            if (treeSettings.ExpandedLinks != null)
            {
                foreach (var link in treeSettings.ExpandedLinks)
                {
                    var node = GetNodeByLink(tree, link);
                    if (node != null) node.Expanded = true;
                }
            }

            // If the saved active node is gone, the node that was shown just above it is tried
            // instead.
            var treeNode = GetNodeByLink(tree, treeSettings.Link);
            if (treeNode == null)
            {
                // Выбрать верхний узел в списке.
                treeNode = GetNodeByLink(tree, treeSettings.PreviousLink);
                if (treeNode == null) return false;
            }
            try
            {
                ActivateNode(tree, treeNode);
            }
            catch
            {
                treeNode = GetNodeByLink(tree, treeSettings.Link);
                // Only Link is searched again here, not PreviousLink, so when the first activation
                // used the PreviousLink node and threw, the fallback returns false.
                if (treeNode == null) return false;
                ActivateNode(tree, treeNode);
            }

            return true;
        }

        /// <summary>
        /// Сохранить состояние дерева.
        /// </summary>
        public static void SaveProfile(this MonoTree tree, string key)
        {
            // Trees are saved and loaded with the same TREE_ prefix before their key. SaveProfile
            // and LoadProfile must build the key the same way.
            new Profile<TreeSettings>().Add(string.Format("TREE_{0}", key), tree.GetTreeSettings());
        }

        /// <summary>
        /// Загрузить состояние дерева.
        /// </summary>
        public static void LoadProfile(this MonoTree tree, string key)
        {
            var profileKey = string.Format("TREE_{0}", key);
            bool done = false;
            try
            {
                var treeSettings = new Profile<TreeSettings>().Get(profileKey);
                done = tree.SetTreeSettings(treeSettings);
            }
            catch (Exception ex)
            {
                try
                {
                    // A profile that cannot be read or applied is removed so the next load does
                    // not fail in the same way. Errors raised during the cleanup are ignored.
                    new Profile<object>().Remove(profileKey);
                    ErrorHelper.LogError("Ошибка загрузки профиля дерева", ex);
                }
                catch { }
            }
            // When nothing was restored, the first root becomes active so that the tree always has
            // an active node when it has any nodes.
            if (!done)
            {
                if (tree.Nodes != null && tree.Nodes.Count > 0)
                {
                    tree.ActiveNode = tree.Nodes[0];
                }
            }
        }

        /// <summary>
        /// Перейти к указанному разделу.
        /// </summary>
        public static void ActivateNode(this MonoTree tree, object node)
        {
            var treeNode = node as MonoTreeNode;
            if (treeNode == null) return;

            // Развернуть узлы, включая заданный.
            for (var parent = treeNode.Parent; parent != null; parent = parent.Parent)
            {
                parent.Expanded = true;
            }

            tree.ActiveNode = treeNode;
            treeNode.Selected = true;
        }

        public static void ActivateNodeByLink(this MonoTree tree, string link)
        {
            var treeNode = FindByLink(tree, link);
            if (treeNode == null) return;

            tree.ActiveNode = treeNode;
            treeNode.Selected = true;
        }

        /// <summary>
        /// Получить код элемента дерева.
        /// </summary>
        public static string GetNodeId(this MonoTreeNode node)
        {
            // The tag must be an INode of INavigationItem, otherwise a null reference exception is
            // thrown.
            return node == null ? null : (node.Tag as INode<INavigationItem>).Data.NodeId;
        }

        public static MonoTreeNode GetNode(this MonoTree tree, string nodeId)
        {
            return string.IsNullOrEmpty(nodeId) ? null : Find(tree, nodeId, (node, id) => Equals(((INode<INavigationItem>)node.Tag).Data.NodeId, id));
        }

        /// <summary>
        /// Содержит ли узел1 дочерний узел2.
        /// </summary>
        /// <param name="node1">Родительский узел</param>
        /// <param name="node2">Последующий узел</param>
        /// <returns>Если истина - узел1 содержит узел2</returns>
        public static bool ContainsNode(this MonoTreeNode node1, MonoTreeNode node2)
        {
            // A node never contains itself, and a root never counts as contained. The parent chain
            // is walked up to the root.
            if (node2 == null)
            {
                return false;
            }
            else if (node2.Parent == null)
            {
                return false;
            }
            else
                return node2.Parent.Equals(node1) || ContainsNode(node1, node2.Parent);
        }

        #region Find

        /// <summary>
        /// Подготовить таблицу для поиска по изменяемым параметрам.
        /// </summary>
        /// <param name="tree">Дерево</param>
        /// <param name="caption">Заголовок формы</param>
        /// <param name="text">Текст поиска</param>
        /// <param name="columns">Набор колонок, в которых производится поиск</param>
        /// <param name="fillDataRowForSearchGrid">Делегат заполнения строки таблицы для поиска. Должен возвращать заполненную строку.</param>
        /// <returns>Всегда null.</returns>
        public static MonoTreeNode ShowSearchForm(this MonoTree tree, string caption, string text, OrderedDictionary columns,
            FillDataRowForSearchGridDelegate fillDataRowForSearchGrid)
        {
            // The exception names the parameters in capitals, not as they are declared.
            if (columns == null)
            {
                throw new ArgumentNullException("Columns", "Не инициализированы параметры поиска");
            }
            if (fillDataRowForSearchGrid == null)
            {
                throw new ArgumentNullException("CreateDataRowForSearchGrid", "Не инициализированы параметры поиска");
            }
            DataTable dt = new DataTable("Nodes");

            DataColumn col;
            foreach (var k in columns.Keys)
            {
                col = dt.Columns.Add((string)k);
                col.Caption = (string)columns[k];
            }

            // The extra column holds the tree node itself, so a row found in the table leads back
            // to its node.
            col = new DataColumn(COL_NODE);
            col.DataType = typeof(MonoTreeNode);
            col.Caption = "~H_";
            dt.Columns.Add(col);

            // The table is built but not returned. The method always returns null.
            return null;
        }

        private static readonly OrderedDictionary SearchColumnsDictionary = new OrderedDictionary
                                                                            {
                                                                                {COL_NODE_TEXT, "Наименование"},
                                                                                {COL_NODE_PATH, "Размещение"}
                                                                            };

        /// <summary>
        /// Подготовить таблицу для поиска 
        /// </summary>
        /// <param name="tree">Дерево</param>
        /// <param name="caption">Заголовок формы</param>
        /// <param name="text">Текст поиска</param>
        /// <returns>Результат поиска</returns>
        public static MonoTreeNode ShowSearchForm(this MonoTree tree, string caption, string text)
        {
            return tree.ShowSearchForm(caption, text, SearchColumnsDictionary, FillDataRowForSearchGrid);
        }

        /// <summary>
        /// Заполнить строку для поиска
        /// </summary>
        /// <param name="dataRow">Строка</param>
        /// <returns>Заполненную строку</returns>
        public delegate DataRow FillDataRowForSearchGridDelegate(DataRow dataRow, MonoTreeNode node);

        private const string COL_NODE = "$Node";
        private const string COL_NODE_TEXT = "NodeText";
        private const string COL_NODE_PATH = "NodePath";

        private static DataRow FillDataRowForSearchGrid(DataRow dataRow, MonoTreeNode node)
        {
            dataRow[COL_NODE_TEXT] = node.Text;
            dataRow[COL_NODE_PATH] = node.FullPath;
            return dataRow;
        }

        /// <summary>
        /// Поиск
        /// </summary>
        /// <param name="dt">Таблица узлов.</param>
        /// <param name="nodes">Узлы дерева.</param>
        /// <param name="fillDataRowForSearchGrid">Делегат заполнения строки.</param>
        private static void AddAllNodes(DataTable dt, MonoTreeNodesCollection nodes, FillDataRowForSearchGridDelegate fillDataRowForSearchGrid)
        {
            foreach (MonoTreeNode node in nodes)
            {
                var dr = fillDataRowForSearchGrid(dt.NewRow(), node);
                // The row is filled by the delegate first, and the node column is set afterwards
                // so the delegate cannot overwrite it. Rows are added in depth-first order, each
                // parent before its children.
                dr[COL_NODE] = node;
                dt.Rows.Add(dr);
                AddAllNodes(dt, node.Nodes, fillDataRowForSearchGrid);
            }
        }

        #endregion

        #endregion // Manipulate MonoTree nodes 
    }
}
