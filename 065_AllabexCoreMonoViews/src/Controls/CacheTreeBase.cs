// -----------------------------------------------------
// Проект "T3" (реорганизация системы управления торгами) 
// Подсистема "Клиентский интерфейс"
// Тип файла: исходный код
// Кодировка знаков: UTF-8
// Назначение: Cодержит логику работы с кэшем 
// (визуализирует кэш и обеспечивает взаимодействие с ним)

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Allabex.Core.Caching;
using Allabex.Core.Caching.Exceptions;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.CacheTree;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Webservice.Lib;
using Allabex.Core.Reflection;
using System.IO;
using Allabex.Core.MonoViews.Utils.NodeSearcher;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Визуализирует кэш и обеспечивает взаимодействие с ним.
    /// </summary>
    public class CacheTreeBase : MonoUserControl
    {
        /// <summary>
        /// Дополнительные действия над деревом кэша
        /// </summary>
        public enum EnumActions
        {
            /// <summary>
            /// Нет действия (стандартная операция)
            /// </summary>
            None,
            /// <summary>
            /// Выгрузка из кэша
            /// </summary>
            Unload,
            /// <summary>
            /// Загрузка в кэш из файлов
            /// </summary>
            Load,
            /// <summary>
            /// Загрузка кэша из папки
            /// </summary>
            LoadFolder,
            /// <summary>
            /// Обновление объектов кэша с сервера
            /// </summary>
            Update,
            /// <summary>
            /// Локальное удаление
            /// </summary>
            LocalDelete
        }

        #region Fields

        /// <summary>
        /// Модель дерева
        /// </summary>
        private ITreeStruct<LeafBase> m_treeModel;

        /// <summary>
        /// Этот компаратор специально вынесен сюда и сделан иммутабельным
        /// для предотвращения наследования почти идентичных компараторов.
        /// Также это позволяет не плодить лишние экземпляры делегатов,
        /// что было крайне нежелательно.
        /// </summary>
        private static readonly Utils.NodeSearcher.NodeComparer
            NodeComparerByObjectDescription =
            (node_, objectDescription_) =>
            {
                // Nodes whose Tag is null or a string never match. For other nodes, the match
                // needs the LeafBase's own Tag to be a CacheTreeTagContainer.
                if (node_.Tag is string || node_.Tag == null)
                    return false;

                // The ObjectId strings are compared case-insensitively, and only over the length
                // of the searched id. So a node id of "123" also compares equal to a searched id
                // of "12", because only the first two characters are looked at.
                return ((LeafBase)node_.Tag).Tag != null && (
                    ((LeafBase)node_.Tag).Tag is CacheTreeTagContainer)
                    && string.Compare(((CacheTreeTagContainer)
                            (((LeafBase)node_.Tag).Tag)).ObjectDescription.ObjectId.ToString(),
                            0,
                            ((ObjectDescription)objectDescription_).ObjectId.ToString(),
                            0, ((ObjectDescription)objectDescription_).ObjectId.ToString().Length, 
                            true)
                        == 0;
            };

        #endregion

        #region Constructor

        /// <summary>
        /// Конструктор.
        /// </summary>
        public CacheTreeBase()
        {
            // Builds the child controls first, because everything below uses utCachedObjects and
            // contextMenuStrip1.
            InitializeComponent();

            // Не выполнять код при design-time — в виду того что не определены необходимые зависимости
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            // настройка визуального представления дерева
            TreeUtils.Configure(utCachedObjects);

            #region подписка на события

            // Right-click opens the context menu, double-click runs the node's Open task, and
            // AfterCheck keeps parent and child check marks in step.
            utCachedObjects.MouseClick += UltraObjTree_MouseClick;

            // двойное нажатие мыши
            utCachedObjects.DoubleClick += utCasheObjects_DoubleClick;

            // событие проверки узлов
            utCachedObjects.AfterCheck += utCasheObjects_AfterCheck;

            #endregion
            
            //подключить tooltip
            utCachedObjects.HasTooltip = true;
            // Tooltip text comes from the node's CacheTreeTagContainer description. See
            // QueryTooltip.
            utCachedObjects.QueryTooltip += QueryTooltip;

			// Menu items are set by position, so this depends on InitializeComponent adding
			// btnSaveObjectToDisk first and btnUpdate second.
			contextMenuStrip1.Items [0].Image = ResourceProvider.ResourceProvider.LoadImage ("export");
			contextMenuStrip1.Items [1].Image = ResourceProvider.ResourceProvider.LoadImage ("refresh");
        }

        #endregion

        #region Interface

		/// <summary>
        /// Присвоить модель дерева
        /// </summary>
        public void Configure(ITreeStruct<LeafBase> model)
        {
			// Only stores the model. The tree is not rebuilt until Bind or ReDrawTree runs.
			m_treeModel = model;
        }
			
        /// <summary>
        /// Произвести байндинг модели к дереву
        /// </summary>
        /// <param name="model">Модель дерева</param>
        public void Bind(ITreeStruct<LeafBase> model)
        {
			// Stores the model so that later calls to ReDrawTree rebuild from this same model.
			Configure(model);
            Bind();
        }

        /// <summary>
        /// Произвести байндинг дерева моденли
        /// </summary>
        public void Bind()
        {
            // Clears first so that binding again does not duplicate nodes. With a null model the
            // tree is left empty.
            utCachedObjects.Nodes.Clear();
            if (m_treeModel != null)
            {
                // The built nodes carry the model's leaves in their Tag. The rest of the class
                // casts that Tag to LeafBase or CacheNode.
                TreeBuilder<LeafBase>.Build(utCachedObjects, m_treeModel, false);
            }

            // Runs after every rebuild to reset check marks and hide nodes with nothing to show,
            // or to show the disabled-cache label instead.
            HideEmptyNodes();
        }

        /// <summary>
        /// Обработка событий для показа tooltip-а
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void QueryTooltip(object sender, QueryTooltipEventArgs e)
        {
            // The tooltip is only set when the container has a non-empty Description. Otherwise
            // Handled stays unset and the tree's default behaviour applies.
            if (((LeafBase)e.Node.Tag).Tag is CacheTreeTagContainer)
                if (!string.IsNullOrEmpty(((CacheTreeTagContainer)((LeafBase)e.Node.Tag).Tag).Description))
                {
                    e.TooltipText = ((CacheTreeTagContainer)((LeafBase)e.Node.Tag).Tag).Description;
                    e.Handled = true;
                }
        }

        #endregion

        #region Event Handlers
        
        private void UltraObjTree_MouseClick(object sender, MonoMouseEventArgs e)
        {
            // Only the right button matters. The node used is the tree's current ActiveNode, not
            // looked up from the click position.
            if (e.Button != MonoMouseButtons.Right) return;
            MonoTreeNode node = utCachedObjects.ActiveNode;
            if (node == null) return;
            // Reasserts the active and selected node before showing the menu. SaveToDisk_Click and
            // btnUpdate_Click both act on utCachedObjects.ActiveNode.
            utCachedObjects.ActiveNode = node;
            node.Selected = true;
			contextMenuStrip1.Show();
        }

        /// <summary> Установка отметки узла (только при изменении состояния)
        /// </summary>
        private void utCasheObjects_AfterCheck(object sender, NodeEventArgs e)
        {
            // m_checked works as a reentrancy guard. Setting child and parent states below raises
            // AfterCheck again. While the flag is false those nested events do nothing, so
            // propagation runs once for each user click.
            if (m_checked)
            {
                m_checked = false;

                // A partially checked state is never pushed down to the children. Only a full
                // check or uncheck is copied to the whole subtree.
                if (e.TreeNode.CheckedState != CheckState.PartiallyChecked)
                {
                    TreeUtils.SetCheckStateAllChild(e.TreeNode, e.TreeNode.CheckedState);
                }

                // The parent is recomputed whenever the node has one.
                if (e.TreeNode.Parent != null)
                {
                    TreeUtils.SetCheckStateParent(e.TreeNode);
                }

                // Re-enabled only after both propagation steps have finished.
                m_checked = true;
            }
        }


        /// <summary>
        /// Скрывает пустые узлы и возвращает количество скрытых
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="parentNode"></param>
        /// <returns>кол-во скрытых узлов</returns>
        private static int HideEmptyNodes(MonoTreeNode parentNode, MonoTreeNodesCollection nodes)
        {
            // An empty or null collection counts as zero. This also ends the recursion at leaves.
            if (nodes == null || nodes.Count == 0) return 0;
            int num = 0;

            foreach (MonoTreeNode nd in nodes)
            {
                // Every node's Tag is cast to CacheNode here. Visiting a node also clears its
                // check mark, so each full pass unchecks the whole tree.
                CacheNode cnd = (CacheNode)nd.Tag;

                nd.CheckedState = CheckState.Unchecked;

                if (parentNode != null)
                {
                    CacheNode parent = (CacheNode)parentNode.Tag;
                    // Children of a parent marked HideSubNodes, or of a disabled parent, are
                    // disabled and hidden. Because a disabled parent passes this on, the effect
                    // reaches every level below it.
                    if (parent.HideSubNodes || !parentNode.Enabled)
                    {
                        nd.Enabled = false;
                        nd.Visible = false;
                    }
                }
                int numSubChild = 0;
                if (nd.Nodes.Count > 0)
                {
                    // Recurses depth-first, so a node's visibility is decided only after all of
                    // its descendants have been counted.
                    numSubChild = HideEmptyNodes(nd, nd.Nodes);
                }

                // A childless node whose description has no ObjectCode but has a LINK attribute is
                // hidden and adds nothing to the count.
                if (numSubChild == 0 && cnd.Tag is CacheTreeTagContainer && ((CacheTreeTagContainer)cnd.Tag).ObjectDescription.ObjectCode == null && ((CacheTreeTagContainer)cnd.Tag).ObjectDescription.ExistAttribute("LINK"))
                {
                    nd.Visible = false;
                }
                else
                {
                    // Frame nodes are never counted themselves. They stay visible only if
                    // something under them was counted.
                    if (cnd.IsFrameNode)
                    {
                        if (numSubChild == 0)
                        {
                            nd.Visible = false;
                        }
                    }
                    else
                    {
                        // Each ordinary non-frame node counts as one, even if it was hidden above
                        // because of its parent.
                        num++;
                    }
                    // Example: a frame with two ordinary childless children gets numSubChild = 2.
                    // It stays visible, and its parent receives 2 from it.
                    num += numSubChild;
                }
            } // foreach

            // This method only ever sets Visible to false. Nodes it hides become visible again
            // only through a rebuild in Bind or through AddLeafInternal.
            return num;
        }

        /// <summary>
        /// Скрывает пустые узлы
        /// </summary>
        public void HideEmptyNodes()
        {
            // When caching is off, the "Кэш отключен" label is shown and the tree is not traversed
            // at all.
            if (!CacheHelper.CachingEnabled)
            {
                uteCacheEmpty.Visible = true;
                return;
            }

            uteCacheEmpty.Visible = false;
            // Starts with a null parent, so the parent-based hiding rule is skipped for top-level
            // nodes.
            HideEmptyNodes(null, utCachedObjects.Nodes);
        }
        
        private void utCasheObjects_DoubleClick(object sender, EventArgs e)
        {
            // Acts on the tree's active node, which is read from the sender.
            MonoTreeNode node = ((MonoTree)sender).ActiveNode;
            if (node == null)
                return;

            CacheNode cachedNode = (CacheNode)node.Tag;
            if (cachedNode.Tag == null || !(cachedNode.Tag is CacheTreeTagContainer))
                return;

            // currentObjectDescription is updated even when the node turns out to have no Open
            // action below.
            currentObjectDescription = ((CacheTreeTagContainer)cachedNode.Tag).ObjectDescription; 
            if (currentObjectDescription == null)
                return;

            // Nodes without an Open task name are ignored.
            if (cachedNode.Action == null || string.IsNullOrEmpty(cachedNode.Action.Open))
                return;

            // The plugin task named by Action.Open receives the description under the key
            // "OBJECT_DESCRIPTION".
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("OBJECT_DESCRIPTION", currentObjectDescription);

            PluginHandler.ExecuteTask(args, new BasePluginEventArgs(cachedNode.Action.Open));
        }

        #endregion

        #region Service Methods
        
        /// <summary>
        /// Выполнить действия в зависимости от текущего состояния объектов
        /// и выбранного режима (указываемого в аргументе action)
        /// </summary>
        /// <param name="action">Действие до</param>
        /// <param name="checkedNodes">Последовательность отмеченных узлов, к которым будет применена данная операция</param>
        private void ActionHandler(EnumActions action, List<MonoTreeNode> checkedNodes)
        {
            // Unload is handed straight to UnloadFromCache. It does not reach the empty-list check
            // or the confirmation below.
            if (action == EnumActions.Unload)
            {
                UnloadFromCache(checkedNodes);
                return;
            }

            // With nothing checked the method returns before any dialog, so Update does not prompt
            // on an empty selection.
            if (checkedNodes.Count == 0)
                return;

            // если надо обновить, то спрашиваем разрешения
            if (action == EnumActions.Update)
            {
                // The confirmation is asked once for the whole batch, not once per node.
                ChooseBoxDialogResult ans =
                    ChooseBox.Show("Операция обновления объектов может занять продолжительное время. Продолжить?",
                        "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question);
                // Any answer other than Yes cancels everything, and HideEmptyNodes is not run
                // either.
                if (ans != ChooseBoxDialogResult.Yes)
                    return;
            }

            foreach (MonoTreeNode item in checkedNodes)
            {
                // Each item's Tag must be a CacheNode.
                CacheNode cachedNode = (CacheNode)item.Tag;

                // если выгружается пакет, то удалить утилитно
                if (cachedNode.IsFrameNode && action == EnumActions.LocalDelete)
                {
                    // A frame node is removed only when it hides its subnodes and its Tag is a
                    // non-empty string. That string becomes the value matched against OUTCOME.
                    if (cachedNode.HideSubNodes && !string.IsNullOrEmpty(cachedNode.Tag as string))
                    {
                        try
                        {
                            // A single criterion removes every cached entry whose OUTCOME equals
                            // the frame node's Tag.
                            List<ObjectSearchCriteria> criterias = new List<ObjectSearchCriteria>
                            {
                                new ObjectSearchCriteria("OUTCOME", "=", cachedNode.Tag)
                            };
                            CacheHelper<object>.RemoveListFromCache(criterias);
                        }
                        catch (Exception ex)
                        {
                            // Failures are logged and the loop goes on with the next node.
                            ErrorHelper.LogError("Локальное удаление узла в дереве кэша", ex);
                        }
                    }
                }

                // иначе продолжить работу с выделенным объектом
                else if (cachedNode.Tag == null || !(cachedNode.Tag is CacheTreeTagContainer) || ((CacheTreeTagContainer)cachedNode.Tag).ObjectDescription != null && ((CacheTreeTagContainer)cachedNode.Tag).ObjectDescription.ObjectCode == null)
                {
                    // Group-like nodes run no action. Their check state is just recomputed from
                    // their children. The && binds tighter than the ||, so a null description also
                    // lands in the final else branch.
                    item.CheckedState = TreeUtils.ScanCheckState(item);
                }
                else
                {
                    currentObjectDescription = ((CacheTreeTagContainer)cachedNode.Tag).ObjectDescription;
                    // Objects with no ObjectInfo are silently skipped.
                    if (currentObjectDescription == null || string.IsNullOrEmpty(currentObjectDescription.ObjectInfo))
                    {
                            continue;
                    }

                    // Actions other than Update and LocalDelete, such as None, match no case and
                    // do nothing for the node.
                    switch (action)
                    {
                        case EnumActions.Update:
                            // The update runs as a plugin task named by the node's Action.Update
                            // and gets the same "OBJECT_DESCRIPTION" argument as Open.
                            if (cachedNode.Action != null && !string.IsNullOrEmpty(cachedNode.Action.Update))
                            {
                                Dictionary<string, object> args = new Dictionary<string, object>();
                                args.Add("OBJECT_DESCRIPTION", currentObjectDescription);
                                PluginHandler.ExecuteTask(args, new BasePluginEventArgs(cachedNode.Action.Update));
                            }
                            break;

                        case EnumActions.LocalDelete:
                            try
                            {
                                // Removes the entry by object code together with its attribute
                                // array.
                                CacheHelper<object>.RemoveFromCache(
                                    currentObjectDescription.ObjectCode, currentObjectDescription.ToObjectAttributeArray());
                            }
                            catch (CacheException caEx)
                            {
                                // Only CacheException is caught here. Any other exception leaves
                                // the loop and skips HideEmptyNodes.
                                ErrorHelper.LogError("Локальное удаление объекта в дереве кэша", caEx);
                            }
                            break;
                    }

                    // Refreshes the control that shows the parent node after each object action.
                    if (item.Parent != null && item.Parent.Control != null)
                    {
                        item.Parent.Control.Update();
                    }
                }
            }

            // Runs once after the whole batch. It also clears every check mark, so the next batch
            // starts with nothing checked.
            HideEmptyNodes();
        }

        /// <summary>
        /// Выполнить действия в зависимости от текущего состояния объектов
        /// </summary>
        /// <param name="action">Действие до</param>
        public void ActionHandler(EnumActions action)
        {
            // Load and LoadFolder do not look at the checked nodes at all.
            if (action == EnumActions.Load)
            {
                LoadIntoCache();
                return;
            }

            if (action == EnumActions.LoadFolder)
            {
                LoadIntoCacheFromFolder();
                return;
            }

            // Any other action works on the nodes currently checked in the tree.
            List<MonoTreeNode> checkedNodes = TreeUtils.FindCheckedNodes(utCachedObjects, true);
            ActionHandler(action, checkedNodes);
        }
        
        /// <summary>
        /// Получить название изображения объекта по его состоянию
        /// в соответствии с ресурсами
        /// </summary>
        /// <param name="objectState">Состояние объекта</param>
        /// <returns>Название изображения</returns>
        public string GetImageName(int objectState)
        {
            // Returns the empty string when no case matches, for example for 16.
            string imgName = "";
            // Exactly 0 and 8 are matched first.
            if (objectState == 0 || objectState == 8)
            {
                imgName = "galka";
            }
            else if ((objectState & 4) != 0)
            {
                imgName = "refresh";
            }
            else if ((objectState & 2) != 0)
            {
                imgName = "delete";
            }
            else if ((objectState & 1) != 0)
            {
                imgName = "check";
            }
            return imgName;
        }

        #endregion


        #region Content Arguments 

        /// <summary>Текущая активная карта объекта
        /// </summary>
        private ObjectDescription currentObjectDescription = new ObjectDescription();

        /// <summary>
        /// Вернуть (извлечь из контекста приложения) значения аргументов
        /// </summary>
        /// <param name="key">Ключ параметра</param>
        /// <returns></returns>
        private object ReturnArgumentValue(string key)
        {
            // "OBJECT_DESCRIPTION" is the only key it knows. Any other key returns null.
            switch (key)
            {
                case "OBJECT_DESCRIPTION":
                    return currentObjectDescription;
            }
            return null;
        }

        #endregion


       
        /// <summary> Перерисовать узел с первоначальными параметрами, в том числе название и значки
        /// </summary>
        public void ReDrawTree()
        {
            // The label is hidden first. When caching is disabled, HideEmptyNodes shows it again.
            uteCacheEmpty.Visible = false;
            if (!CacheHelper.CachingEnabled)
            {
                // With caching off, the tree is disabled and not rebuilt.
                utCachedObjects.Enabled = false;
                HideEmptyNodes();
                return;
            }

            utCachedObjects.Enabled = true;
            // Rebuilds from the model last given to Configure or Bind.
            Bind(m_treeModel);
        }

        /// <summary>Очистка содержимого
        /// </summary>
        public void Clear()
        {
            uteCacheEmpty.Visible = false;
            // Only the nodes are removed. m_treeModel is kept, so ReDrawTree can rebuild
            // afterwards.
            utCachedObjects.Nodes.Clear();
            utCachedObjects.Visible = true;
        }

        /// <summary> Удалить лист (c проверкой, что он был добавлен)
        /// </summary>
        public void RemoveLeaf(int id)
        {
            // The numeric id is matched as a string against node keys, ignoring case. An unknown
            // id removes nothing.
            MonoTreeNode node = FindNode(id.ToString());
            if (node != null)
            {
                node.Remove();
            }
            HideEmptyNodes();
        }
        
        /// <summary> Добавить лист (повторно - заменить координаты и метку)
        /// </summary>
        public void AddLeaf(LeafBase leaf)
        {
            // The whole subtree is inserted first and hidden only once at the end, so visibility
            // rules do not run for each node.
            AddLeafInternal(leaf);
            HideEmptyNodes();
        }

        /// <summary> Добавить или заменить лист 
        /// </summary>
        private void AddLeafInternal(LeafBase leaf)
        {
            // The new node is built from the leaf. It is attached only if a node with the leaf's
            // ParentId already exists.
            MonoTreeNode node = TreeBuilder<LeafBase>.CreateNode(leaf, false);
            MonoTreeNode parentNode = FindNode(leaf.ParentId.ToString());
            if (parentNode != null && node != null)
            {
                CacheNode cachedNode = (CacheNode)parentNode.Tag;
                // Under a parent that hides subnodes, or under a disabled parent, the new node
                // starts hidden and disabled.
                if ((cachedNode != null && cachedNode.HideSubNodes) || !parentNode.Enabled)
                {
                    node.Visible = false;
                    node.Enabled = false;
                }

                // Walks up from the parent to the root and makes every enabled ancestor visible
                // again, undoing what HideEmptyNodes hid. Disabled ancestors stay hidden.
                for (MonoTreeNode tn = parentNode; tn != null; tn = tn.Parent)
                {
                    if (tn.Enabled )
                    {
                        tn.Visible = true;
                    }
                }

                // If a node with the same key exists, its text, colour, tag, enabled and visible
                // state are copied onto it instead of adding a duplicate.
                if (parentNode.Nodes.Exists(node.Key))
                {
                    MonoTreeNode newNode = parentNode.Nodes[node.Key];
                    newNode.Text = node.Text;
                    newNode.Override.NodeAppearance.ForeColor = node.Override.NodeAppearance.ForeColor;
                    newNode.Tag = node.Tag;
                    newNode.Override.NodeAppearance.ResetImage();
                    newNode.Enabled = node.Enabled;
                    newNode.Visible = node.Visible;
                    // This return also skips the loop over leaf.Items, so the children of a
                    // replaced leaf are neither added nor refreshed.
                    return;
                }
                parentNode.Nodes.Add(node);
            }
            // Children are still processed when the parent was not found. Each child then looks
            // for its own ParentId, so it attaches only if that node is already in the tree.
            foreach (LeafBase child in leaf.Items)
            {
                AddLeafInternal(child);
            }
        }

        /// <summary>Искать/вернуть узел по ключу
        /// </summary> 
        private MonoTreeNode FindNode(string id)
        {
            // Keys are compared ignoring case. Used by RemoveLeaf and AddLeafInternal with
            // stringified ids.
            return TreeUtils.Find(utCachedObjects, id, (node_, key) => string.Compare(node_.Key, (string)key, true) == 0);
        }

        #region Utility methods

        private static void LoadIntoCacheFromFolder()
        {
           
        }

        /// <summary>
        /// Загрузить файлы в кэш
        /// </summary>
        private static void LoadIntoCache()
        {
        }
        
        /// <summary>
        /// Загрузить файлы в кэш
        /// </summary>
        /// <param name="fileNames">Коллекция имен файлов</param>
        private static void LoadIntoCache(ICollection<string> fileNames)
        {
            // Once the user picks "replace all", this stays true, and no later file in the batch
            // is asked about.
            bool mulltyReceive = false;
            ObjectDescription objectDescription;

            foreach (string filename in fileNames)
            {
                // Each file's ObjectDescription is read first, to decide how the file is handled.
                CacheHelper<object>.GetFromFile(filename, out objectDescription);
                // ObjectInfo here comes from the description's ObjectInfo value.
                ObjectInfo objectInfo = ObjectInfo.Instance(objectDescription.ObjectInfo);

                //обработка специфичных объектов из файла
                if (objectInfo.ImportDescription != null)
                {
                    //может быть много разнотипных объектов в одном файле
                    object obj = ReflectionHelper.CreateTypeInstanceFromCurrent(objectInfo.ControllerAssemblyName, objectInfo.ControllerType);
                    // The controller's import method receives the file name, and the file is never
                    // written to the cache by this method.
                    ReflectionHelper.ExecuteMethod(obj, objectInfo.ImportDescription.ExecuteMethod, new Type[] {typeof(string)}, new string[] {filename});
                    continue;
                }
                //запись в кэш
                else
                {
                    if (!mulltyReceive)
                    {
                        if (CacheHelper<object>.IsFileExist(filename))
                        {
                            // A single file offers only Yes and No. Several files also offer
                            // "replace all" and "cancel".
                            string chooseBoxButtons = fileNames.Count <= 1 ? "Да;Нет" : "Да;Заменять все;Нет;Отмена";
                            int ans =
                            ChooseBox.Show(string.Format("Объект '{0}' уже существует в кэше. Заменить?", Path.GetFileName(filename))
                                , "Внимание", ChooseIcons.Question, chooseBoxButtons);
                            if (fileNames.Count > 1)
                            {
                                // The answers are handled by button order: 4 abandons the whole
                                // batch before ReDrawTree, 3 skips this file, and 2 switches on
                                // replace-all and continues as a Yes.
                                if (ans == 4) return;
                                if (ans == 3)
                                {
                                    continue;
                                }
                                if (ans == 2)
                                {
                                    mulltyReceive = true;
                                    ans = 1;
                                }
                            }
                            // For a single file, any answer other than the first button skips it.
                            if (ans != 1)
                            {
                                continue;
                            }
                        }
                    }

                    // Reached for new files, for answers of Yes, and for every file after
                    // replace-all was chosen.
                    PutFileToCache(filename);
                }
            } // end foreach

            // обновляем видимость узлов дерева
            CacheControl.ReDrawTree();
        }

        private static void PutFileToCache(string fileName)
        {
            // Uploads the file, then reads the object back so its USER attribute can be inspected.
            ObjectDescription objectDescription = CacheHelper<object>.UploadFileToCache(fileName);
            object obj = CacheHelper<object>.GetFromCache(null, ref objectDescription);
            // A missing or empty USER attribute ends here, and the uploaded entry is left as it
            // was.
            if (!objectDescription.Attributes.ContainsKey("USER") || (string)objectDescription.Attributes["USER"] == "")
            {
                return;
            }
            if (objectDescription.ObjectInfo != null)
            {
                // The stored USER is replaced with the current connection's user name before the
                // object is put back.
                objectDescription.Attributes["USER"] = ApplicationContext.Current.ConnectionSettings.UserName;
            }

            // Puts the object back with the possibly updated description. The last argument is
            // true.
            CacheHelper<object>.PutToCache(obj, null, objectDescription, true);
        }

        private static void UnloadFromCache(List<MonoTreeNode> checkedNodes)
        {
        }
        
        /// <summary>
        /// Context-menu handler for "Выгрузить в файл".
        /// </summary>
        private void SaveToDisk_Click(object sender, EventArgs e)
        {
            if (utCachedObjects.ActiveNode == null) return;
            // Acts only on the active node, wrapped in a one-item list, and not on the checked
            // nodes.
            List<MonoTreeNode> checkedNodes = new List<MonoTreeNode>(1);
            checkedNodes.Add(utCachedObjects.ActiveNode);
            UnloadFromCache(checkedNodes);
        }

        /// <summary>
        /// Finds the tree node for a description using the static ObjectId comparer defined at the
        /// top of the class.
        /// </summary>
        private MonoTreeNode GetNodeKeyByObjectDescritption(
            ObjectDescription objectDescription)
        {
            MonoTreeNode foundNode = TreeUtils.Find(
                utCachedObjects, objectDescription, NodeComparerByObjectDescription);
            
            return foundNode;
        }
        
        /// <summary>
        /// Обновление объекта. Выполняется всегда в отношении одного объекта.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Context-menu handler. Update is applied to the active node alone, but it still goes
            // through the confirmation in ActionHandler.
            if (utCachedObjects.ActiveNode == null) return;
            EnumActions action = EnumActions.Update;
            List<MonoTreeNode> checkedNodes = new List<MonoTreeNode>(1);
            checkedNodes.Add(utCachedObjects.ActiveNode);
            ActionHandler(action, checkedNodes);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, which owns contextMenuStrip1 because it was created
            // with this.components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tree, the disabled-cache label and the two-item context menu. The item order
        /// matters because the constructor sets icons by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.utCachedObjects = new MonoControls.MonoWinTree.MonoTree();
            this.uteCacheEmpty = new MonoControls.MonoGtkEditors.MonoTextEditor();
            this.contextMenuStrip1 = new MonoControls.Menu.MonoContextMenuStrip(this.components);

            this.btnSaveObjectToDisk = new MonoControls.Menu.MonoToolStripMenuItem("", null);
            this.btnUpdate = new MonoControls.Menu.MonoToolStripMenuItem("", null);
            // 
            // utCachedObjects
            // 
            this.utCachedObjects.Dock = MonoDockStyle.Fill;
            
            this.utCachedObjects.Location = new System.Drawing.Point(0, 0);
            this.utCachedObjects.Name = "utCachedObjects";
            this.utCachedObjects.Size = new System.Drawing.Size(253, 339);
            this.utCachedObjects.TabIndex = 14;
            // 
            // uteCacheEmpty
            // 
            this.uteCacheEmpty.Appearance = new MonoControls.MonoAppearance
            {
                ForeColor = System.Drawing.Color.SteelBlue,
                FontData = { Name = "Arial", SizeInPoints = 14, Bold = MonoDefaultableBoolean.True },
                TextHAlignAsString = "Center",
                TextVAlignAsString = "Middle"
            };
            this.uteCacheEmpty.Dock = MonoDockStyle.Top;
            
            this.uteCacheEmpty.Enabled = true;
            this.uteCacheEmpty.ReadOnly = true;
            this.uteCacheEmpty.Location = new System.Drawing.Point(0, 0);
            this.uteCacheEmpty.Name = "uteCacheEmpty";
            this.uteCacheEmpty.RightToLeft = MonoRightToLeft.No;
            this.uteCacheEmpty.Size = new System.Drawing.Size(253, 30);
            this.uteCacheEmpty.TabIndex = 13;
            this.uteCacheEmpty.Text = "Кэш отключен";
            this.uteCacheEmpty.Visible = false;
            
            this.contextMenuStrip1.Items.AddRange(new MonoToolStripItem[] {
            this.btnSaveObjectToDisk, this.btnUpdate});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(249, 70);

            this.btnSaveObjectToDisk.Name = "btnSaveObjectToDisk";
            this.btnSaveObjectToDisk.Text = "Выгрузить в файл";
            this.btnSaveObjectToDisk.Click += new System.EventHandler(this.SaveToDisk_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Text = "Обновить отмеченные объекты";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // CacheTreeBase
            //
            this.Controls.Add(this.uteCacheEmpty);
            this.Controls.Add(this.utCachedObjects);
            this.Name = "CacheTreeBase";
            this.Size = new System.Drawing.Size(253, 339);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The tree that shows the cache, and the only node source used by the methods above.
        /// </summary>
        private MonoControls.MonoWinTree.MonoTree utCachedObjects;
        /// <summary>
        /// Read-only label with "Кэш отключен", shown only while caching is disabled.
        /// </summary>
        private MonoControls.MonoGtkEditors.MonoTextEditor uteCacheEmpty;
        private MonoControls.Menu.MonoContextMenuStrip contextMenuStrip1;
        private MonoControls.Menu.MonoToolStripMenuItem btnSaveObjectToDisk;
        private MonoControls.Menu.MonoToolStripMenuItem btnUpdate;
        /// <summary>
        /// Starts as true, so the first AfterCheck event propagates. It is false only while
        /// propagation is in progress.
        /// </summary>
        private bool m_checked = true;

        /// <summary>
        /// Gives callers direct access to the underlying tree control.
        /// </summary>
        public MonoControls.MonoWinTree.MonoTree Tree { get { return utCachedObjects; } }
    }
}
