/*
 * Navigator tasks that add calculation variants or filter variants under a folder node. Both tasks
 * go through OpenVariants, which moves up to the folder node, prepares a getDict dictionary
 * selection over dbo.navigator_manage and runs it as a macro whose completion task is
 * OpenVariantsTaskCompleted. The navigator, node, node id and variant kind travel to that task
 * inside the macro arguments. Filter variants are then added at once; calculation variants first
 * have their properties fetched on a background thread, and GetVariantPropertyCompleted adds them,
 * while GetVariantPropertyFailed shows and logs the error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.Tasks
{
    public class AddVariant
    {
        #region Methods

        /// <summary>
        /// Добавление варианта расчета.
        /// </summary>
        /// <param name="navigator">Навигатор.</param>
        /// <param name="nodeItem">Выбранный узел.</param>
        /// <param name="node">Текущий узел навигатора.</param>
        [Task("Meta.AddCalculationVariant")]
        [SupportOffline(false, "Создание варианта расчета")]
        public void AddCalculationVariant(NavigatorPresenter navigator, INode<INavigationItem> nodeItem, string node)
        {
            // false selects calculation variants.
            OpenVariants(nodeItem, navigator, node, false);
        }

        /// <summary>
        /// Добавление варианта фильтра.
        /// </summary>
        /// <param name="navigator">Навигатор.</param>
        /// <param name="nodeItem">Выбранный узел.</param>
        /// <param name="node">Текущий узел навигатора.</param>
        [Task("Meta.AddFilterVariant", "Allabex.Budget.Plugins.DocumentPlugins.AddFilterVariantPlugin")]
        [SupportOffline(false, "Создание варианта фильтра")]
        public void AddFilterVariant(NavigatorPresenter navigator, INode<INavigationItem> nodeItem, string node)
        {
            // true selects filter variants.
            OpenVariants(nodeItem, navigator, node, true);
        }

        /// <summary>
        /// Открытие списка вариантов расчета.
        /// </summary>
        /// <param name="nodeItem">Выбранный узел.</param>
        /// <param name="navigator">Навигатор.</param>
        /// <param name="nodeId">Текущий узел навигатора.</param>
        /// <param name="filterVariant">Признак варианта фильтра.</param>
        private void OpenVariants(INode<INavigationItem> nodeItem, NavigatorPresenter navigator, string nodeId, bool filterVariant)
        {
            // ищем узел папки
            INode<INavigationItem> folderNode = NavigatorPresenter.GetFolderNode(nodeItem);
            // With no folder at or above the selected node, nothing is opened.
            if (folderNode == null) return;
            // When a child node was selected, both the node and its id are replaced by the
            // folder's, so the variants end up under the folder.
            if (folderNode != nodeItem)
            {
                nodeItem = folderNode;
                nodeId = nodeItem.Data.NodeId;
            }

            // формируем параметры макроса
            SerializableStringDictionary parameters = new SerializableStringDictionary();
            // The mode picks the user variant query; filter mode also sends the folder item's Link
            // as nLinkNode, which int.Parse needs as an integer string.
            parameters.Add("cMode", filterVariant ? "get_squery_user_filter_variant" : "get_squery_user_variant");
            if (filterVariant) parameters.Add("nLinkNode", int.Parse(((ITreeItem)nodeItem.Data).Link));

            // готовим функцию выбора значения из словаря
            var function = MacroFunctionsManager2.PrepareFunction("getDict",
                new Dictionary<string, object> { { "cDict", "DICTIONARY_FILTERS" }, 
                                                 { "SPName", "dbo.navigator_manage" },
                                                 { "SPParams", parameters }, 
                                                 { "Mode", "1" } });

            // готовим макрос
            MacroSequence macro = new MacroSequence(function) { DataSource = navigator == null ? null : navigator.DataSource };

            // The completion task checks this slot for DictionaryArguments and reads the selected
            // records from it.
            macro.Arguments.Add(MacroSequenceArguments.ResultBuilder, new DictionaryArguments());
            // These keys are read back under the same names in OpenVariantsTaskCompleted, so both
            // places must change together.
            macro.Arguments.Add("NAVIGATOR", navigator);
            macro.Arguments.Add("NODEITEM", nodeItem);
            macro.Arguments.Add("NODE", nodeId);
            macro.Arguments.Add("FILTERVARIANT", filterVariant);

            // Must match the Task attribute name on OpenVariantsTaskCompleted, which is how the
            // macro resumes.
            macro.OnCompleteTaskName = "OpenVariantsTaskCompleted";

            // выполняем макрос
            MacroFunctionsManager2.ExecuteNextStep(macro: macro);
        }

        /// <summary>
        /// Открытие списка вариантов расчета.
        /// </summary>
        /// <param name="macro">Макрос.</param>
        [Task("OpenVariantsTaskCompleted")]
        public static void OpenVariantsTaskCompleted(MacroSequence macro)
        {
            // Without a DictionaryArguments result there is nothing to read.
            if (!(macro.Arguments[MacroSequenceArguments.ResultBuilder] is DictionaryArguments)) return;
            DictionaryArguments args = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.ResultBuilder];
            // Nothing is added when the selection was cancelled or no record was chosen.
            if (args.CancelNextPlugins || args.SelectedRecords == null || args.SelectedRecords.Count == 0) return;

            // параметры макроса
            NavigatorPresenter navigator = (NavigatorPresenter)macro.Arguments["NAVIGATOR"];
            INode<INavigationItem> nodeItem = (INode<INavigationItem>)macro.Arguments["NODEITEM"];
            string nodeId = (string)macro.Arguments["NODE"];
            bool filterVariant = (bool)macro.Arguments["FILTERVARIANT"];

            // формируем список значений
            List<NavigatorNode> variants = new List<NavigatorNode>(args.SelectedRecords.Count);
            // Filter records fill Code from CODE and Link from OBJECT; calculation records leave
            // both null. Every record gives Name from VAR_N and Link_Var from VAR_LINK.
            variants.AddRange(args.SelectedRecords.Select(record => new NavigatorNode { Code = filterVariant ? record["CODE"].ToString() : null, Name = record["VAR_N"].ToString(), Link = filterVariant ? record["OBJECT"].ToString() : null, Link_Var = record["VAR_LINK"].ToString() }));

            if (!filterVariant)
            {
                // получим свойства выбранных вариантов расчета
                BackgroundHelper helper = new BackgroundHelper(navigator.SimpleModel.GetVariantsProperty, new object[] { variants, navigator, nodeItem, nodeId });
                // The handler key combines the hash of the node and the hash of the task name,
                // both written with invariant culture. The argument array order (variants,
                // navigator, node, node id) is relied on by index in GetVariantPropertyCompleted.
                IBackgroundHandler handler = MTManager.GetBGHandler(BGHandlerTypes.Thread, new BackgroundHandlerKey(new[] { nodeItem.GetHashCode().ToString(CultureInfo.InvariantCulture), "Meta.AddCalculationVariant".GetHashCode().ToString(CultureInfo.InvariantCulture) }), helper, GetVariantPropertyCompleted, GetVariantPropertyFailed);
                // If no handler is returned, no properties are fetched and no nodes are added.
                if (handler != null) handler.ExecuteOperation();
            }
            else AddVariants(navigator, nodeItem, nodeId, variants);
        }

        /// <summary>
        /// Обработчик события успешного получения свойств выбранных вариантов расчета.
        /// </summary>
        /// <param name="sender">Объект, инициировавший данное событие.</param>
        /// <param name="completestate">Состояние операции.</param>
        private static void GetVariantPropertyCompleted(object sender, CompleteState completestate)
        {
            // Indexes 1 to 3 match the argument array built in OpenVariantsTaskCompleted; the
            // variant list is taken from the handler's Result, not from index 0.
            NavigatorPresenter navigator = (NavigatorPresenter)((object[])((IBackgroundHandler)sender).Arguments)[1];
            INode<INavigationItem> nodeItem = (INode<INavigationItem>)((object[])((IBackgroundHandler)sender).Arguments)[2];
            string nodeId = (string)((object[])((IBackgroundHandler)sender).Arguments)[3];
            List<NavigatorNode> variants = (List<NavigatorNode>)((IBackgroundHandler)sender).Result;
            AddVariants(navigator, nodeItem, nodeId, variants);
        }

        /// <summary>
        /// Обработчик события ошибки получения свойств выбранных вариантов расчета.
        /// </summary>
        /// <param name="sender">Объект, инициировавший данное событие.</param>
        /// <param name="error">Ошибка.</param>
        private static void GetVariantPropertyFailed(object sender, Exception error)
        {
            // After a failure no variants are added to the navigator.
            ErrorHelper.ShowAndLogError("Ошибка при получении свойств варианта", error);
        }

        /// <summary>
        /// Добавление вариантов в навигатор.
        /// </summary>
        /// <param name="navigator">Навигатор.</param>
        /// <param name="nodeItem">Выбранный узел.</param>
        /// <param name="nodeId">Текущий узел навигатора.</param>
        /// <param name="variants">Список добавляемых вариантов.</param>
        private static void AddVariants(NavigatorPresenter navigator, INode<INavigationItem> nodeItem, string nodeId, List<NavigatorNode> variants)
        {
            // Both the filter path and the background calculation path end here.
            navigator.AddNodes(nodeItem, nodeId, variants);
        }

        #endregion Methods
    }
}
