/*
 * Turns navigation-tree tasks, each bound to a name by a Task attribute, into presenters resolved
 * through DomainProvider and opened in a frame. Most handlers that receive a navigation node
 * forward to OpenBaseDictionaryList. When a calling presenter is given, that method first loads
 * data in a background command and opens the target only in the completion callback; without one,
 * it opens on the calling thread. OpenBaseDictionaryListInternal picks the presenter type from the
 * dictionary code through a two-level switch and falls back to BaseDictionaryPresenter. Codes
 * prefixed "UNIDICT_" are sent to a link lookup and then to OpenUniDictDictInternal, which opens
 * nothing while the link is 0.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Data;
    using System.Drawing;

    using Allabex.Core;
    using Allabex.Core.Data;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Multithreading;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Tasks;
    using Allabex.Core.Tree;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Abstract.Frame;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Svod.DomainModels.Abstract;
    using Allabex.Svod.DomainModels.Dictionary;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainModels.Dictionary.UniDict;
    using Allabex.Svod.DomainModels.Dictionary.RRO;
    using Allabex.Svod.DomainModels.RPN;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
    using Allabex.Svod.DomainPresenters.Presenters;
    using Allabex.Svod.DomainPresenters.Presenters.Admin;
    using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
    using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
    using Allabex.Svod.DomainPresenters.Presenters.CalculateOptions;
    using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
    using Allabex.Svod.DomainPresenters.Presenters.DataConvert;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Cache;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
    using Allabex.Svod.DomainPresenters.Presenters.EOD;
    using Allabex.Svod.DomainPresenters.Presenters.News;
    using Allabex.Svod.DomainPresenters.Presenters.Options;
    using Allabex.Svod.DomainPresenters.Presenters.Planner;
    using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
    using Allabex.Svod.DomainPresenters.Presenters.RPN;
    using Allabex.Svod.DomainPresenters.Presenters.Selection;
    using Allabex.Svod.DomainPresenters.Presenters.Wiki;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Utils.Structures.Dictionary;
    using Allabex.Svod.Views.UI.Admin;
    using Allabex.Svod.Views.UI.AppUpdate;
    using Allabex.Svod.Views.UI.BudgetHierarchy;
    using Allabex.Svod.Views.UI.CalculateOptions;
    using Allabex.Svod.Views.UI.CheckSums;
    using Allabex.Svod.Views.UI.DataConvert;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Cache;
    using Allabex.Svod.Views.UI.Dictionary.Heat;
    using Allabex.Svod.Views.UI.Dictionary.RRO;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
    using Allabex.Svod.Views.UI.Dictionary.UniDict;
    using Allabex.Svod.Views.UI.EOD;
    using Allabex.Svod.Views.UI.News;
    using Allabex.Svod.Views.UI.Options;
    using Allabex.Svod.Views.UI.Planner;
    using Allabex.Svod.Views.UI.Report.TaskList;
    using Allabex.Svod.Views.UI.ReportStruct;
    using Allabex.Svod.Views.UI.RPN;
    using Allabex.Svod.Views.UI.Selection;
    using Allabex.Svod.Views.UI.Wiki;
    using Allabex.Svod.Views.ViewStates;

    /// <summary>
    /// Задачи, предоставляющие пользователю возможность открыть
    /// элемент в дереве навигации
    /// </summary>
    public static class NavigatorTasks
    {
        /// <summary>
        /// Открытие настроек программы
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("OpenOptions")]
        public static void OpenOptions(DataSource dataSource, string code)
        {
            // Options open in the application frame rather than a tab. The identifier carries the
            // current user's link, resolved against this same dataSource, so the presenter is
            // bound to that user for that source.
            var presenter = (SvodOptionsPresenter)
                DomainProvider.ResolvePresenter<SvodOptionsPresenter>(
                    dataSource,
                    new SvodOptionsIdentifier { UserLink = SvodApplication.CurrentUser.GetUserLink(dataSource) },
                    new FrameContext(FrameType.ApplicationFrame));

            // Both arguments are null, so no view state and no override properties are supplied.
            // The frame's caption and icon are whatever the FrameContext above and the presenter
            // set up.
            presenter.BeginOpen(null, null);
        }

        /// <summary>
        /// Загрузить генератор отчетов по заданному источнику
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenReportGenerator")]
        public static void OpenReportGenerator(DataSource dataSource, ISimplePresenter presenter, INode<INavigationItem> nodeItem)
        {
            // Routes through the generic dispatcher with the fixed code "REPORT_GENERATOR". That
            // code has no "UNIDICT_" prefix and no trailing "2", so it reaches the inner-switch
            // case that opens ReportStructDictionaryPresenter unchanged.
            OpenBaseDictionaryList(dataSource, presenter, "REPORT_GENERATOR", nodeItem);
        }

        /// <summary>
        /// Загрузить дерево отчетов по заданному источнику
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenReportTree")]
        public static void OpenReportTree(DataSource dataSource, INode<INavigationItem> nodeItem)
        {
            // The report tree opens in a document frame. The caption and icon are filled only when
            // both the node and its Data are present; otherwise FrameInfo stays as the
            // FrameContext constructor left it.
            var frameContext = new FrameContext(FrameType.DocumentFrame);
            if (nodeItem != null && nodeItem.Data != null)
            {
                // The caption is the navigation item's name and the icon is the fixed image
                // "table_search24". This frame info is set on the frame context itself, not passed
                // as override properties.
                frameContext.FrameInfo = new FrameInfo
                    {
                        Text = nodeItem.Data.Name,
                        Icon = ResourceProvider.LoadIconFromImage("table_search24")
                    };
            }

            // Only the data source and frame context are passed; no identifier is given to this
            // presenter.
            var presenter = (ReportNavigationPresenter)DomainProvider.ResolvePresenter<ReportNavigationPresenter>(dataSource, frameContext);

            // No view state and no override properties are passed, so the caption set on
            // frameContext above is the only one supplied.
            presenter.BeginOpen(null, null);
        }

        /// <summary>
        /// Открытие окна справочника универсальных справочников
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("OpenUniDictTree")]
        public static void OpenUniDictTree(DataSource dataSource, string code)
        {
            // The universal-dictionary tree is resolved with only the data source, with no
            // identifier or frame context.
            var presenter = (UniDictTreePresenter)
                DomainProvider.ResolvePresenter<UniDictTreePresenter>(dataSource);

            presenter.BeginOpen();
        }

        /// <summary>
        /// Открыть справочник списка пользователей
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="title">Заголовок вкладки для вывода</param>
        [Task("OpenUserList")]
        public static void OpenUserList(DataSource dataSource, ISimplePresenter presenter, string code, string title)
        {
            // Builds a standalone node that is not attached to any tree. It exists only so the
            // dispatcher can make a tab frame captioned with title.
            var nodeItem = NodeTree<INavigationItem>.Provider.NewNode();
            // Only Name is set. Image stays unset, so the icon check in
            // OpenBaseDictionaryListInternal yields a null icon.
            nodeItem.Data = new NavigationItem { Name = title };
            // The caller's code goes through unchanged, so an "SVOD_USER_LIST",
            // "SVOD_USER_GROUP_LIST" or "SVOD_USER_TEMPLATE_LIST" code reaches UserAdmPresenter.
            // Any other code goes wherever the dispatcher sends it.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть иерархию бюджетов
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("OpenBudgetHierarchy")]
        public static void OpenBudgetHierarchy(DataSource dataSource, string code)
        {
            // Access check: only administrators or local administrators get the hierarchy. Any
            // other user sees a warning box and nothing is resolved.
            if (SvodApplication.CurrentUser.IsAdministrator || SvodApplication.CurrentUser.IsLocalAdmin)
            {
                // The presenter is resolved with the data source alone, so it opens with default
                // context.
                var budgetHierarchyPresenter =
                    (BudgetHierarchyPresenter2)DomainProvider.ResolvePresenter<BudgetHierarchyPresenter2>(dataSource);

                budgetHierarchyPresenter.BeginOpen();
            }
            else
            {
                // The message box is the only outcome for users without rights. No exception is
                // thrown and no presenter is created.
                ChooseBox.Show(
                    "Недостаточно прав для работы с режимом",
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Warning);
            }
        }

        /// <summary>
        /// Открыть окно редактирования универсального справочника
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenUniDictDict")]
        public static void OpenUniDictDict(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // Cuts off the first 8 characters, the length of "UNIDICT_"; for example,
            // "UNIDICT_ABC" becomes "ABC". The code must be at least 8 characters long, or
            // Substring throws ArgumentOutOfRangeException. Callers reach here after a
            // StartsWith("UNIDICT_") check, which guarantees that length.
            var dictCode = code.Substring(8); // убираем 'UNIDICT_'
            // 0 means no dictionary was found. OpenUniDictDictInternal opens nothing for 0, so a
            // failed lookup ends silently.
            var dictionLink = 0;

            if (presenter != null)
            {
                // With a calling presenter, the lookup runs as a background command under the
                // "Загрузка данных" caption. The lambda writes the captured local dictionLink, and
                // the completion callback reads it. Because of this, the open must stay in
                // OnCompleted; reading dictionLink right after this call would still see 0.
                presenter.BeginBackgroundCommand(
                    "Загрузка данных",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        (BackgroundCommand)((IBackgroundHandler bghandler, out object t, object[] p) =>
                                                {
                                                    // Resolves the dictionary code without the prefix
                                                    // into its numeric link, using the background
                                                    // handler of the running command.
                                                    dictionLink = UniDictTreeModel.GetDictionLink(bghandler, dictCode);
                                                    // The out parameter must be assigned before the
                                                    // lambda returns. No result object is passed back;
                                                    // the data travels through the captured dictionLink
                                                    // instead.
                                                    t = null;
                                                    return true;
                                                })).OnCompleted((OnCompletedCommand)((_, __) => OpenUniDictDictInternal(dataSource, code, nodeItem, dictionLink))));
            }
            else
            {
                // Without a presenter, the same lookup runs synchronously on the calling thread
                // with a null handler, and the open follows at once.
                dictionLink = UniDictTreeModel.GetDictionLink(null, dictCode);
                OpenUniDictDictInternal(dataSource, code, nodeItem, dictionLink);
            }
        }

        /// <summary>
        /// Opens the universal-dictionary item for an already resolved link in a tab frame. A link
        /// of 0 skips the open entirely, so both OpenUniDictDict and OpenUnidict rely on 0 as their
        /// "not found" value.
        /// </summary>
        private static void OpenUniDictDictInternal(DataSource dataSource, string code, INode<INavigationItem> nodeItem, int dictionLink)
        {
            if (dictionLink != 0)
            {
                // The link is the only thing the identifier carries. The tab frame gets no caption
                // from the navigation node here.
                var presenter = (UniDictItemPresenter)DomainProvider.ResolvePresenter<UniDictItemPresenter>(
                    dataSource,
                    new UniDictItemIdentifier { Link = dictionLink },
                    new FrameContext(FrameType.TabFrame));
                presenter.BeginOpen();
            }
        }

        /// <summary>
        /// Открыть окно справочника по заданному источнику
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenBaseDictionaryList")]
        public static void OpenBaseDictionaryList(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // The prefix check uses the current culture's string comparison. A matching code is
            // handed off completely, so none of the dispatch below applies to universal
            // dictionaries.
            if (code.StartsWith("UNIDICT_"))
            {
                OpenUniDictDict(dataSource, presenter, code, nodeItem);
                return;
            }

            // entityCode is only for the background entity lookup. The untrimmed code is what goes
            // on to OpenBaseDictionaryListInternal.
            var entityCode = code;

            // для отчетов
            if (code.EndsWith("2") && nodeItem != null && string.Equals("NODE_BASE_DICT_SYS", nodeItem.Data.NodeSType, StringComparison.InvariantCultureIgnoreCase))
            {
                // Drops the trailing "2" when the node's type is "NODE_BASE_DICT_SYS", compared
                // ignoring case; for example, "DICTIONARY_BUDG2" is looked up as
                // "DICTIONARY_BUDG". The condition reads nodeItem.Data without a null check, so a
                // non-null node is expected to carry Data.
                entityCode = code.Substring(0, code.Length - 1);
            }

            // entity stays null on the path without a presenter. The internal method then receives
            // null, and the fallback branch never takes the progressive open there.
            SvodEntity entity = null;

            if (presenter != null)
            {
                // The entity is loaded in the background through the calling presenter's
                // SimpleModel. Completion passes the original code, not entityCode, which is why
                // the internal method repeats the "2" trimming.
                presenter.BeginBackgroundCommand(
                    "Загрузка данных",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        (BackgroundCommand)((IBackgroundHandler bghandler, out object t, object[] p) =>
                                                {
                                                    // The entity is written to the captured local. The
                                                    // OnCompleted callback reads it only after this
                                                    // lambda has run.
                                                    entity =
                                                        SvodEntityManagerModel.GetEntity(
                                                            bghandler,
                                                            presenter.SimpleModel,
                                                            entityCode,
                                                            null);
                                                    // No result object is returned; the entity reaches
                                                    // the completion callback through the captured
                                                    // variable.
                                                    t = null;
                                                    return true;
                                                })).OnCompleted(
                                                    (OnCompletedCommand)((_, __) => OpenBaseDictionaryListInternal(dataSource, code, nodeItem, entity))));
            }
            else
            {
                // The synchronous path skips the entity lookup entirely and passes null for the
                // entity.
                OpenBaseDictionaryListInternal(dataSource, code, nodeItem, null);
            }
        }

        /// <summary>
        /// Chooses and opens the presenter for a dictionary code. It first derives a tab-frame view
        /// context and override properties from the navigation node, then dispatches through the
        /// outer switch for dictionaries with their own identifiers and the inner switch for the
        /// rest, falling back to BaseDictionaryPresenter. With a null node, both context objects
        /// stay null and presenters get default framing.
        /// </summary>
        private static void OpenBaseDictionaryListInternal(
            DataSource dataSource,
            string code,
            INode<INavigationItem> nodeItem,
            SvodEntity entity)
        {
            // для отчетов
            if (code.EndsWith("2") && nodeItem != null && string.Equals("NODE_BASE_DICT_SYS", nodeItem.Data.NodeSType, StringComparison.InvariantCultureIgnoreCase))
            {
                // This repeats the trimming in OpenBaseDictionaryList, because callers pass the
                // untrimmed code. The two conditions must stay identical, or the entity lookup and
                // the presenter would use different codes.
                code = code.Substring(0, code.Length - 1);
            }

            // договорились, что везде будем работать с overrideProperties, тк они заменяют FrameInfo как у фрейма так и у вью
            ViewContext.OverrideProperties overrideProperties = null;
            // Both remain null when there is no node. Every presenter call below then gets null
            // for viewContext and overrideProperties.
            ViewContext viewContext = null;
            if (nodeItem != null)
            {
                // The override carries the node's caption and icon, and is used to replace
                // FrameInfo for both the frame and the view. The icon is null when the node's
                // Image is null or empty, rather than loading an empty resource name.
                overrideProperties = new ViewContext.OverrideProperties
                {
                    FrameInfo = new FrameInfo
                    {
                        Text = nodeItem.Data.Name,
                        Icon = string.IsNullOrEmpty(nodeItem.Data.Image) ? null : ResourceProvider.LoadIconFromImage(nodeItem.Data.Image)
                    }
                };
                // A tab frame whose Text also repeats the node's name, with the same override
                // attached, so frame and view agree.
                viewContext = new FrameContext(FrameType.TabFrame) { Text = nodeItem.Data.Name, Override = overrideProperties };
            }

            // The outer switch handles dictionaries that need their own identifier types. Note
            // that the RRO tree, RRO NPA and NPA form 6/7 cases pass neither viewContext nor
            // overrideProperties, so the node's caption does not reach them.
            switch (code)
            {
                // The EOD presenter receives the code as its model key plus the view context, with
                // no identifier object.
                case "DICTIONARY_EOD":
                    ((DictionaryEODPresenter)DomainProvider.ResolvePresenter<DictionaryEODPresenter>(
                        dataSource,
                        code,
                        viewContext)).BeginOpen(null, overrideProperties);
                    break;
                case "DICTIONARY_RRO_ROS":
                case "DICTIONARY_RRO_ROS_2015":
                case "DICTIONARY_RRO_ROS_2016":
                case "DICTIONARY_RRO_ROS_2018":
                case "DICTIONARY_RRO_ROS_ZATO":
                case "DICTIONARY_RRO_ROS_ZATO_2020":
                case "DICTIONARY_RRO_ROMO":
                case "DICTIONARY_RRO_ROMO_2015":
                case "DICTIONARY_RRO_ROMO_2016":
                case "DICTIONARY_RRO_ROMO_2018":

                    // All the RRO budget-commitment register variants listed above share one
                    // presenter. The code itself becomes EntityID, so the variant is distinguished
                    // only by that value.
                    var identifier = new DictionaryRROTreeIdentifier
                    {
                        EntityID = code,
                    };

                    ((DictionaryRROTreePresenter)DomainProvider.ResolvePresenter<DictionaryRROTreePresenter>(
                        dataSource,
                        code,
                        identifier)).BeginOpen();

                    break;

                // The four NPA list codes share DictionaryRRONpaPresenter, again keyed by passing
                // the code both as the model key and as EntityID.
                case "DICTIONARY_RRO_FED_NPA":
                case "DICTIONARY_RRO_SUB_NPA":
                case "DICTIONARY_RRO_MO_NPA":
                case "DICTIONARY_RRO_NPA_ZATO":

                    ((DictionaryRRONpaPresenter)DomainProvider.ResolvePresenter<DictionaryRRONpaPresenter>(
                        dataSource,
                        code,
                        new DictionaryRRONpaIdentifier
                        {
                            EntityID = code,
                        })).BeginOpen();
                    break;

                // NPA type lists are opened for selection. They are the only outer-switch RRO case
                // that also passes the loaded entity and the node's view context and overrides.
                case "DICTIONARY_RRO_FED_NPA_TYPE":
                case "DICTIONARY_RRO_SUB_NPA_TYPE":
                case "DICTIONARY_RRO_MO_NPA_TYPE":
                case "DICTIONARY_RRO_NPA_TYPE_ZATO":
                    ((DictionaryRRONpaTypePresenter)DomainProvider.ResolvePresenter<DictionaryRRONpaTypePresenter>(
                        dataSource,
                        code,
                        new DictionaryRRONpaTypeIdentifier
                        {
                            EntityID = code,
                            Entity = entity,
                            OpenMode = BaseDictionaryOpenMode.ForSelect
                        },
                        viewContext)).BeginOpen(null, overrideProperties);
                    break;

                // Form 6/7 NPA list: identifier with EntityID only, no view context.
                case "DICTIONARY_NPA_FORM_6_7":
                    ((DictionaryNPAForm_6_7_Presenter)DomainProvider.ResolvePresenter<DictionaryNPAForm_6_7_Presenter>(
                        dataSource,
                        code,
                        new DictionaryNPAForm_6_7_Identifier
                        {
                            EntityID = code
                        })).BeginOpen();
                    break;

                // Form 6/7 NPA types follow the same pattern as the RRO NPA types: ForSelect mode,
                // loaded entity, and the node's framing.
                case "DICTIONARY_NPA_TYPE_FORM_6_7":
                    ((DictionaryNPATypeForm_6_7_Presenter)DomainProvider.ResolvePresenter<DictionaryNPATypeForm_6_7_Presenter>(
                        dataSource,
                        code,
                        new DictionaryNPATypeForm_6_7_Identifier
                        {
                            EntityID = code,
                            Entity = entity,
                            OpenMode = BaseDictionaryOpenMode.ForSelect
                        }, viewContext)).BeginOpen(null, overrideProperties);
                    break;

                // Every remaining code shares this one identifier object. It opens in ForSelect
                // mode with the loaded entity, which is null on the synchronous path. Some inner
                // cases add ObjectCodes or DeferredCalculate before resolving.
                default:
                    // поддержка старой версии
                    var identifierBase = new BaseDictionaryIdentifier
                        {
                            OpenMode = BaseDictionaryOpenMode.ForSelect,
                            Entity = entity
                        };

                    // The inner switch maps each code to its own presenter type. Most cases
                    // forward identifierBase, viewContext and overrideProperties unchanged, and
                    // only the differences are noted below.
                    switch (code)
                        {
                            // Attribute, budget, budget type, organization, organization type and
                            // post dictionaries each get their own presenter, and the code is
                            // passed as the model key.
                            case "DICTIONARY_ATTRIBUTE":
                                ((AttributesDictionaryPresenter)DomainProvider.ResolvePresenter<AttributesDictionaryPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_BUDG":
                                ((BudgetsDictionaryPresenter)DomainProvider.ResolvePresenter<BudgetsDictionaryPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_BUDG_TYPE":
                                ((BudgetTypesDictionaryPresenter)DomainProvider.ResolvePresenter<BudgetTypesDictionaryPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_UCHR":
                                ((OrganizationsDictionaryPresenter)DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_UCHR_TYPE":
                                ((OrganizationTypesDictionaryPresenter)DomainProvider.ResolvePresenter<OrganizationTypesDictionaryPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_POST":
                                ((PostsDictionaryPresenter)DomainProvider.ResolvePresenter<PostsDictionaryPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // The three user-administration codes share UserAdmPresenter. The code
                            // passed as the model key tells them apart.
                            case "SVOD_USER_LIST":
                            case "SVOD_USER_GROUP_LIST":
                            case "SVOD_USER_TEMPLATE_LIST":
                                ((UserAdmPresenter)DomainProvider.ResolvePresenter<UserAdmPresenter>(
                                    dataSource,
                                    code,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // From here on, many cases resolve without the code argument, so the
                            // presenter type alone determines what is shown.
                            case "REPORT_GENERATOR":
                                ((ReportStructDictionaryPresenter)DomainProvider.ResolvePresenter<ReportStructDictionaryPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_FORM_GROUP":
                                ((ReportStructGroupsDictionaryPresenter)DomainProvider.ResolvePresenter<ReportStructGroupsDictionaryPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_FORM_PACKAGE":
                                ((FormPackageDictionaryPresenter)DomainProvider.ResolvePresenter<FormPackageDictionaryPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                            break;
                        // For the selection list, isRpn starts false and becomes true only when
                        // the node is a NavigatorNode whose GateCode contains "_RPN".
                        case "SVOD_LIST_SELECTION":
                                var isRpn = false;
                                if (nodeItem != null && nodeItem.Data is NavigatorNode)
                                {
                                    var nodeData = (NavigatorNode)nodeItem.Data;
                                    
                                    if (nodeData != null && !string.IsNullOrEmpty(nodeData.GateCode))
                                    {
                                        // Uses an ordinal, case-sensitive search and requires the
                                        // index to be greater than 0. "SEL_RPN" gives index 3 and
                                        // counts, while a GateCode that starts with "_RPN" gives 0
                                        // and does not.
                                        isRpn = nodeData.GateCode.IndexOf("_RPN", StringComparison.Ordinal) > 0;
                                    }

                                    // костыль для того, чтобы подхватить ключ из GateCode
                                    if (isRpn)
                                    {
                                        // The database type is switched before the presenter is
                                        // resolved, so the resolution already sees Rpn. Nothing
                                        // here switches it back.
                                        SvodApplication.SetDatabaseType(DatabaseType.Rpn);
                                    }
                                }

                                ((SelectionListPresenter)DomainProvider.ResolvePresenter<SelectionListPresenter>(
                                dataSource,
                                identifierBase,
                                    viewContext)).BeginOpen(new SelectionListViewState { IsRpn = isRpn}, overrideProperties);
                            break;
                            case "SVOD_FILES":
                                ((SvodFileListPresenter)DomainProvider.ResolvePresenter<SvodFileListPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                            break;
                            // The update history uses BeginProgressiveOpen with no override
                            // properties. The node's name reaches it only through the tab frame's
                            // Text.
                            case "UPDATE_HISTORY":
                                ((UpdateHistoryPresenter)DomainProvider.ResolvePresenter<UpdateHistoryPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginProgressiveOpen(null);
                                break;
                            // The three wiki codes share WikiPresenter. The code is placed in
                            // ObjectCodes as a one-element list, so the presenter knows which page
                            // set to show.
                            case "WIKI":
                            case "KS_AND_FMT":
                            case "387_INFO":
                                identifierBase.ObjectCodes = new System.Collections.Generic.List<string> { code };
                                ((WikiPresenter)DomainProvider.ResolvePresenter<WikiPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // The notice list is calculated deferred only in the web client; on
                            // the desktop, DeferredCalculate stays at its default.
                            case "RPN_NOTICE_LIST":
                                identifierBase.DeferredCalculate = SvodApplication.IsWebClient;

                                ((NoticeListPresenter)DomainProvider.ResolvePresenter<NoticeListPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // This case does not pass the code. It passes the fixed model key
                            // "EDS_SCHEMA_LIST_MODEL" to the generic BaseDictionaryPresenter.
                            case "EDS_SCHEMAS":
                                ((BaseDictionaryPresenter)DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(
                                    dataSource,
                                    "EDS_SCHEMA_LIST_MODEL",
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_EDS_LEVEL":
                                // This is the same rights rule as OpenBudgetHierarchy, but it
                                // shows an error icon. Users who are not administrators get the
                                // message and nothing opens.
                                if (!SvodApplication.CurrentUser.IsAdministrator && !SvodApplication.CurrentUser.IsLocalAdmin)
                                {
                                    ChooseBox.Show(
                                        "Справочник доступен только для администраторов и локальных администраторов!",
                                        "Внимание",
                                        ChooseBoxButtons.Ok,
                                        ChooseIcons.Error);
                                }
                                else
                                {
                                    ((DictionaryEdsPresenter)DomainProvider.ResolvePresenter<DictionaryEdsPresenter>(
                                        dataSource,
                                        identifierBase,
                                        viewContext))
                                        .BeginOpen(null, overrideProperties);
                                }
                                break;
                            // The garbage cleaner opened from the navigator gets the shared
                            // identifier and the node's framing. It differs from
                            // OpenDataGarbageCollector below, which builds its own identifier.
                            case "DATA_GARBAGE_CLEANER":
                                ((DataGarbageCleanerPresenter)DomainProvider.ResolvePresenter<DataGarbageCleanerPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICT_VERIFY_ROW":
                                ((UniDictVerifyRowPresenter)DomainProvider.ResolvePresenter<UniDictVerifyRowPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "MDKS125":
                                ((CheckSumsMdks125Presenter)DomainProvider.ResolvePresenter<CheckSumsMdks125Presenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // The heat-supply dictionaries and protocol each map to their own
                            // presenter. Every Heat* navigator task further down reaches one of
                            // these cases when called with the matching code.
                            case "SVOD_HEAT_PROTOCOL":
                                ((DictionaryHeatProtocolPresenter)DomainProvider.ResolvePresenter<DictionaryHeatProtocolPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_PRIKAZ":
                                ((DictionaryHeatPrikazPresenter)DomainProvider.ResolvePresenter<DictionaryHeatPrikazPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_PRIKAZ_GROUP":
                                ((DictionaryHeatPrikazGroupPresenter)DomainProvider.ResolvePresenter<DictionaryHeatPrikazGroupPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_PRIKAZ_CHAIN":
                                ((DictionaryHeatPrikazChainPresenter)DomainProvider.ResolvePresenter<DictionaryHeatPrikazChainPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_CALC":
                                ((DictionaryHeatCalcPresenter)DomainProvider.ResolvePresenter<DictionaryHeatCalcPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "HEAT_REL_CALC_ORG":
                                ((DictionaryHeatRelCalcOrgPresenter)DomainProvider.ResolvePresenter<DictionaryHeatRelCalcOrgPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "HEAT_REL_CALC_MO":
                                ((DictionaryHeatRelCalcMOPresenter)DomainProvider.ResolvePresenter<DictionaryHeatRelCalcMOPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "HEAT_VERSION":
                                ((DictionaryHeatVersionPresenter)DomainProvider.ResolvePresenter<DictionaryHeatVersionPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_MO":
                                ((DictionaryHeatMOPresenter)DomainProvider.ResolvePresenter<DictionaryHeatMOPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_TARIF":
                                ((DictionaryHeatTarifPresenter)DomainProvider.ResolvePresenter<DictionaryHeatTarifPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_VARIANT":
                                ((DictionaryHeatVariantPresenter)DomainProvider.ResolvePresenter<DictionaryHeatVariantPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_HEAT_TASK_PRIKAZ":
                                ((DictionaryHeatTaskPrikazPresenter)DomainProvider.ResolvePresenter<DictionaryHeatTaskPrikazPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_DATABASE":
                                ((DictionaryDatabasePresenter)DomainProvider.ResolvePresenter<DictionaryDatabasePresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_ORG_REQ":
                                ((DictOrgReqPresenter)DomainProvider.ResolvePresenter<DictOrgReqPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                            break;
                            // The script log is the one inner case resolved without
                            // identifierBase, so it ignores the entity and the ForSelect mode.
                            case "UPDATE_SCRIPTS_LOG":
                                ((UpdateScriptsLogPresenter)DomainProvider.ResolvePresenter<UpdateScriptsLogPresenter>(
                                    dataSource,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "UPDATE_STATISTICS":
                                ((UpdateStatisticsPresenter)DomainProvider.ResolvePresenter<UpdateStatisticsPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // These exclusion and settings dictionaries share
                            // ExclusionDictionaryPresenter. The one-element ObjectCodes list
                            // carries the code that selects the content.
                            case "EXCLUSION_DICT_VDK":
                            case "EXCLUSION_DICT_MDK":
                            case "EXCLUSION_DICT_EDS":
                            case "SVOD_EOD_KSP_FORM":
                            case "SVOD_EOD_GKU_FORM":
                            case "DICTIONARY_ORGANIZATION_LIQ":
                            case "REPORT_INPUT_MODE_DICT":
                                identifierBase.ObjectCodes = new System.Collections.Generic.List<string> { code };

                                ((ExclusionDictionaryPresenter)DomainProvider.ResolvePresenter<ExclusionDictionaryPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // The three update-filter codes follow the same ObjectCodes pattern
                            // with UpdateFilterDictionaryPresenter.
                            case "UPDATE_FILTER_DICT":
                            case "UPDATE_FILTER_DICT_MDKS":
                            case "UPDATE_FILTER_DICT_DICT":
                                identifierBase.ObjectCodes = new System.Collections.Generic.List<string> { code };

                                ((UpdateFilterDictionaryPresenter)DomainProvider.ResolvePresenter<UpdateFilterDictionaryPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "SVOD_EOD_MSKEARC_FORM":
                                ((DictionaryEODMskEarcPresenter)DomainProvider.ResolvePresenter<DictionaryEODMskEarcPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_REORGANIZATION":
                                ((DictionaryReorganizationPresenter)DomainProvider.ResolvePresenter<DictionaryReorganizationPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                            break;
                            case "ORG_ACCESS_EXCLUSION_DICT":
                                ((OrganizationAccessExclusionDictionaryPresenter)DomainProvider.ResolvePresenter<OrganizationAccessExclusionDictionaryPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "SVOD_243N_EOD":
                                ((Dictionary243nEODPresenter)DomainProvider.ResolvePresenter<Dictionary243nEODPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_SAVED_FORM_STATUS":
                                ((SavedFormStatusesDictionaryPresenter)DomainProvider.ResolvePresenter<SavedFormStatusesDictionaryPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "EXCEL_IMPORT_SETTINGS":
                                ((ExcelImportSettingsPresenter)DomainProvider.ResolvePresenter<ExcelImportSettingsPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "SVOD_DICT_FORM_REGLAMENT":
                                ((DictionaryFormReglamentPresenter)DomainProvider.ResolvePresenter<DictionaryFormReglamentPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "SYNC_FORM_SETTINGS":
                                ((SyncFormSettingsPresenter)DomainProvider.ResolvePresenter<SyncFormSettingsPresenter>(
                                    dataSource,
                                    identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "DICTIONARY_REGULATIONS_DATE":
                                ((DictionaryRegulationsDatePresenter)DomainProvider.ResolvePresenter<DictionaryRegulationsDatePresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "PLANNER":
                                ((PlannerListPresenter)DomainProvider.ResolvePresenter<PlannerListPresenter>(
                                    dataSource,
                                    identifierBase,
                                    viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            // The electronic-budget report loader and the cell-unlock user list
                            // follow the common pattern written on one line.
                            case "EB_DICT_REPORTS":
                                ((EbudgetReportLoadPresenter)DomainProvider.ResolvePresenter<EbudgetReportLoadPresenter>(dataSource, identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                                break;
                            case "USERS_FOR_UNLOCK_CELLS":
                                ((UsersForUnlockCellsPresenter)DomainProvider.ResolvePresenter<UsersForUnlockCellsPresenter>(dataSource, identifierBase, viewContext)).BeginOpen(null, overrideProperties);
                            break;
                        default:
                            // Any code not matched above opens the generic dictionary keyed by
                            // that code. The generic Resolve returns a typed presenter here, so no
                            // cast is needed. Examples include "NEWS_LIST_MODEL" and the DB sync
                            // codes used by tasks further down.
                            var presenter = DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(
                                dataSource,
                                code,
                                identifierBase,
                                viewContext);
                            // The progressive open is used only when an entity was actually loaded
                            // and is flagged LoadByLocalDb. Since entity is null on the
                            // synchronous path, that path always takes BeginOpen with the node's
                            // overrides.
                            if (entity != null && entity.LoadByLocalDb)
                            {
                                presenter.BeginProgressiveOpen();
                            }
                            else
                            {
                                presenter.BeginOpen(null, overrideProperties);
                            }
                            break;
                    }
                    // This break ends the outer default case after the inner switch has
                    // dispatched.
                    break;
            }
        }

        /// <summary>
        /// Загрузить справочник групп печатных отчетов по заданному источнику
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenReportGroups")]
        public static void OpenReportGroups(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // Report groups open through the dispatcher with the caller's code;
            // "DICTIONARY_FORM_GROUP" reaches ReportStructGroupsDictionaryPresenter.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть мастер конвертирования данных
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("OpenDataConverter")]
        public static void OpenDataConverter(DataSource dataSource, string code)
        {
            ((SvodDataConvertWizardPresenter)DomainProvider.ResolvePresenter<SvodDataConvertWizardPresenter>(
                dataSource,
                new SvodDataConvertIdentifier { Mode = DataConvertMode.Convert },
                new FrameContext(FrameType.ApplicationFrame))).BeginOpen(null, null);
        }

        /// <summary>
        /// Открыть окно настройки обновления приложения
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("ConfigureApplicationUpdate")]
        public static void ConfigureApplicationUpdate(DataSource dataSource, string code)
        {
            // The update configuration presenter gets only the data source, so the call code has
            // no effect on what opens.
            var presenter = (UpdateConfigurePresenter)DomainProvider.ResolvePresenter<UpdateConfigurePresenter>(dataSource);
            presenter.BeginOpen();
        }

        /// <summary>
        /// Открыть окно междокументных КС
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("OpenOutsideKS")]
        public static void OpenOutsideKS(DataSource dataSource, string code)
        {
            ((CheckSumsPresenter)DomainProvider.ResolvePresenter<CheckSumsPresenter>(
                dataSource,
                "CHECK_SUMS_BETWEEN_DOCUMENT",
                new CheckSumsIdentifier { Name = "Междокументные КС" })).BeginOpen();
        }

        /// <summary>
        /// The caller's code is replaced with "SVOD_LIST_SELECTION", so the dispatcher's RPN
        /// detection from the node's GateCode decides the list type.
        /// </summary>
        [Task("OpenSelection")]
        public static void OpenSelection(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, "SVOD_LIST_SELECTION", nodeItem);
        }

        /// <summary>
        /// Открыть историю обновлений
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenUpdateHistory")]
        public static void OpenUpdateHistory(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // The update history opens through the dispatcher. Only the "UPDATE_HISTORY" code
            // reaches the progressive-open case.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть окно схем ЭД
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenEdsSchemas")]
        public static void OpenEdsSchemas(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // EDS schemas reach the EDS_SCHEMAS case only with that exact code. Other codes fall
            // through the dispatcher as usual.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть окно Wiki
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenWiki")]
        public static void OpenWiki(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // Wiki pages open through the dispatcher, where "WIKI", "KS_AND_FMT" and "387_INFO"
            // select the page set via ObjectCodes.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть окно очистки мусора в файловой базе данных
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenDataGarbageCollector")]
        public static void OpenDataGarbageCollector(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            ((DataGarbageCleanerPresenter)DomainProvider.ResolvePresenter<DataGarbageCleanerPresenter>(
                dataSource,
                new BaseDictionaryIdentifier { ObjectLinks = new System.Collections.Generic.List<int> { 0 }, Guid = Guid.NewGuid() })).BeginOpen();
        }

        /// <summary>
        /// Открыть список новостей
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenNewsList")]
        public static void OpenNewsList(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // "NEWS_LIST_MODEL" matches no case in either switch, so it ends in the generic
            // BaseDictionaryPresenter fallback keyed by that code.
            OpenBaseDictionaryList(dataSource, presenter, "NEWS_LIST_MODEL", nodeItem);
        }

        [Task("OpenNews")]
        public static void OpenNews(DataSource dataSource, string code)
        {
            // The client type is 2 when the application runs as the web client and 1 otherwise,
            // cast to byte for NewsIdentifier.ClientType.
            var type = (byte)(ApplicationContext.Current.ApplicationType == ApplicationType.WebClient ? 2 : 1);

            ((NewsPresenter)DomainProvider.ResolvePresenter<NewsPresenter>(
                dataSource,
                new NewsIdentifier
                    {
                        Mode = 4,
                        ClientType = type,
                        UserLink = SvodApplication.CurrentUser.GetUserLink(dataSource)
                    })).BeginOpen();
        }

        /// <summary>
        /// Открыть список кэшируемых справочников
        /// </summary>
        /// <param name="dataSource">Источник данных модели</param>
        /// <param name="code">Код вызова</param>
        [Task("DictionaryCacheList")]
        public static void DictionaryCacheList(DataSource dataSource, string code)
        {
            // The cache list presenter is resolved with the data source alone and opened with
            // defaults.
            var presenter = (DictionaryCachePresenter)
                DomainProvider.ResolvePresenter<DictionaryCachePresenter>(dataSource);

            presenter.BeginOpen();
        }

        [Task("CalculateFormOptSettings")]
        public static void CalculateFormOptSettings(DataSource dataSource, string code)
        {
            // The web client gets the address-book calculation presenter; every other client gets
            // the calculation setup presenter.
            if (SvodApplication.IsWebClient)
            {
                ((CalculateAddrBookPresenter)DomainProvider.ResolvePresenter<CalculateAddrBookPresenter>(dataSource)).BeginOpen();
            }
            else
            {
                ((CalculateSetupPresenter)DomainProvider.ResolvePresenter<CalculateSetupPresenter>(dataSource)).BeginOpen();
            }
        }

        [Task("CheckSumsMDKS125")]
        public static void CheckSumsMdks125(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // CheckSumsMdks125Presenter opens only when code is "MDKS125". Any other code goes
            // wherever the dispatcher sends it.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть пакетного формирования ЭД
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenFormPackage")]
        public static void OpenFormPackage(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // Form packages reach FormPackageDictionaryPresenter through the
            // "DICTIONARY_FORM_PACKAGE" case. That case resolves without the code argument.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenOptionsExportXml")]
        public static void OpenOptionsExportXml(DataSource dataSource, string code, INode<INavigationItem> nodeItem)
        {
            // The XML export options presenter gets the call code as its second argument and no
            // frame context.
            var presenter = (OptionsExportXmlPresenter)DomainProvider.ResolvePresenter<OptionsExportXmlPresenter>(dataSource, code);
            presenter.BeginOpen();
        }

        [Task("OpenDictionaryOrg1C")]
        public static void OpenDictionaryOrg1C(DataSource dataSource, string code, INode<INavigationItem> nodeItem)
        {
            // The 1C organization dictionary is resolved in the same way, with the data source and
            // call code only.
            var presenter = (DictionaryOrg1CPresenter)DomainProvider.ResolvePresenter<DictionaryOrg1CPresenter>(dataSource, code);
            presenter.BeginOpen();
        }

        [Task("OpenHeatProtocol")]
        public static void OpenHeatProtocol(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // The heat tasks in this group all forward the caller's code unchanged. Which heat
            // presenter opens depends entirely on that code matching a case in the inner switch.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatPrikaz")]
        public static void OpenHeatPrikaz(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatPrikazGroup")]
        public static void OpenHeatPrikazGroup(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatPrikazChain")]
        public static void OpenHeatPrikazChain(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatCalc")]
        public static void OpenHeatCalc(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatRelCalcOrg")]
        public static void OpenHeatRelCalcOrg(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatRelCalcMO")]
        public static void OpenHeatRelCalcMO(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenHeatVersion")]
        public static void OpenHeatVersion(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenMailJournal")]
        public static void OpenMailJournal(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // The mail journal has no dedicated case in the dispatcher, so with an unmatched code
            // it opens the generic dictionary for that code.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenUniDictVerifyRow")]
        public static void OpenUniDictVerifyRow(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        [Task("OpenDocumentsForCheck")]
        public static void OpenDocumentsForCheck(DataSource dataSource, string code)
        {
            // The default check mode is used when the task starts from the navigator.
            OpenDocumentsForCheckInternal(dataSource, ReportTaskListCheckOpenMode.Default);
        }

        [Task("OpenDocumentsForCheckFromPlanner")]
        public static void OpenDocumentsForCheckFromPlanner(DataSource dataSource)
        {
            // The planner entry point differs from OpenDocumentsForCheck only in the open mode it
            // passes.
            OpenDocumentsForCheckInternal(dataSource, ReportTaskListCheckOpenMode.Planner);
        }

        /// <summary>
        /// Opens the documents-for-check list in a tab captioned "Документы для проверки" with the
        /// "document_check" icon. The navigation mode is fixed to DocumentsForCheck, and only the
        /// check mode varies between callers.
        /// </summary>
        public static void OpenDocumentsForCheckInternal(DataSource dataSource, ReportTaskListCheckOpenMode openMode)
        {
            var identifier = new ReportTaskListCheckIdentifier
                {
                    CheckOpenMode = openMode,
                    NavigationMode = ReportNavigationMode.DocumentsForCheck
                };

            // договорились, что везде будем работать с overrideProperties, тк они заменяют FrameInfo как у фрейма так и у вью
            var frameContext = new FrameContext(FrameType.TabFrame)
            {
                Text = "Документы для проверки",
                FrameInfo = new FrameInfo
                {
                    Icon = ResourceProvider.LoadIconFromImage("document_check"),
                    Text = "Документы для проверки"
                }
            };

            ((ReportTaskListCheckPresenter)DomainProvider.ResolvePresenter<ReportTaskListCheckPresenter>(
                dataSource,
                identifier,
                frameContext)).BeginOpen();
        }

        /// <summary>
        /// Opens the list of the documents waiting to be signed (the sign check task's answer Yes).
        /// </summary>
        public static System.Threading.Tasks.Task OpenDocumentsForSignAsync(DataSource dataSource, System.Threading.CancellationToken cancellationToken)
        {
            // The caption is set both on the frame context's Text and on its FrameInfo, with no
            // icon.
            var frameContext = new FrameContext(FrameType.TabFrame)
            {
                Text = "Документы для подписания",
                FrameInfo = new FrameInfo { Text = "Документы для подписания" }
            };

            // The presenter comes from the generic Resolve, so it needs no cast. It gets an empty
            // task-list identifier and the tab frame above.
            DomainProvider.ResolvePresenter<DocumentsForSignPresenter>(dataSource, new ReportTaskListIdentifier(), frameContext).BeginOpen();
            // BeginOpen only starts the open, and the returned task is already complete. Awaiting
            // it does not wait for the view to finish loading.
            return System.Threading.Tasks.Task.CompletedTask;
        }

        [Task("OpenDBSyncSettings")]
        public static void OpenDBSyncSettings(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // Both DB sync tasks substitute fixed model codes that have no dedicated case, so they
            // open the generic BaseDictionaryPresenter for those codes.
            OpenBaseDictionaryList(dataSource, presenter, "ID_DICTIONARY_DB_SYNC_OPTIONS_LIST", nodeItem);
        }


        [Task("OpenDBSync")]
        public static void OpenDBSync(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            OpenBaseDictionaryList(dataSource, presenter, "ID_DICTIONARY_DB_SYNC_RESULTS_VIEW", nodeItem);
        }

        /// <summary>
        /// Открыть статистику отчетности
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        [Task("OpenReportStatistics")]
        public static void OpenReportStatistics(DataSource dataSource, string code)
        {
            // The report navigator opens in statistics mode in a document frame. Its caption and
            // "diagram" icon are applied through override properties rather than FrameInfo.
            var presenter = (ReportNavigationPresenter)DomainProvider.ResolvePresenter<ReportNavigationPresenter>(
                dataSource,
                new ReportNavigationIdentifier { Mode = ReportNavigationMode.CollectReportState },
                new FrameContext(FrameType.DocumentFrame));

            // договорились, что везде будем работать с overrideProperties, тк они заменяют FrameInfo как у фрейма так и у вью
            var overrideProperties = new ViewContext.OverrideProperties
            {
                FrameInfo = new FrameInfo
                {
                    Text = "Статистика сбора отчетности",
                    Icon = ResourceProvider.LoadIconFromImage("diagram")
                }
            };

            presenter.BeginOpen(null, overrideProperties);
        }

        /// <summary>
        /// Открыть планировщик
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenPlanner")]
        public static void OpenPlanner(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // The planner list opens only when code is "PLANNER"; other codes take the
            // dispatcher's normal route.
            OpenBaseDictionaryList(dataSource, presenter, code, nodeItem);
        }

        /// <summary>
        /// Открыть сводную форму, в которой сразу открыт доклад руководителю
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("OpenBossView")]
        public static void OpenBossView(DataSource dataSource, string code, INode<INavigationItem> nodeItem)
        {
            // The same report navigator opens in boss-view mode, captioned "Руководителю" with the
            // "comission" icon through overrides.
            var presenter = (ReportNavigationPresenter)DomainProvider.ResolvePresenter<ReportNavigationPresenter>(
                dataSource,
                new ReportNavigationIdentifier { Mode = ReportNavigationMode.OpenBossView },
                new FrameContext(FrameType.DocumentFrame));

            // договорились, что везде будем работать с overrideProperties, тк они заменяют FrameInfo как у фрейма так и у вью
            var overrideProperties = new ViewContext.OverrideProperties
            {
                FrameInfo = new FrameInfo
                {
                    Text = "Руководителю",
                    Icon = ResourceProvider.LoadIconFromImage("comission")
                }
            };

            presenter.BeginOpen(null, overrideProperties);
        }

        [Task("OpenSocialNews")]
        public static void OpenSocialNews(DataSource dataSource, string code)
        {
            ((NewsPresenter2)DomainProvider.ResolvePresenter<NewsPresenter2>(dataSource)).BeginOpen();
        }

        [Task("OpenSvodEarc")]
        public static void OpenSvodEarc(DataSource dataSource)
        {
            // The electronic-archive list is again the report navigator, in SvodEarcList mode,
            // opened without overrides.
            var presenter = (ReportNavigationPresenter)
                DomainProvider.ResolvePresenter<ReportNavigationPresenter>(
                    dataSource,
                    new ReportNavigationIdentifier { Mode = ReportNavigationMode.SvodEarcList },
                    new FrameContext(FrameType.DocumentFrame));

            presenter.BeginOpen();
        }

        /// <summary>
        /// Задача открывает унидикт из контексткного меню
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="presenter">Презентер</param>
        /// <param name="code">Код вызова</param>
        /// <param name="nodeItem">Пункт навигации</param>
        [Task("Svod.OpenUnidictFromContextMenu")]
        public static void OpenUnidict(DataSource dataSource, ISimplePresenter presenter, string code, INode<INavigationItem> nodeItem)
        {
            // As in OpenUniDictDict, 0 means no match, and OpenUniDictDictInternal then opens
            // nothing.
            var dictionLink = 0;

            if (presenter != null)
            {
                // Unlike OpenUniDictDict, this lookup searches the RRO universal-dictionary list
                // by the full code, with no prefix stripped. It follows the same
                // background-then-complete pattern through the captured dictionLink.
                presenter.BeginBackgroundCommand(
                    "Загрузка данных",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        (BackgroundCommand)((IBackgroundHandler bghandler, out object t, object[] p) =>
                                                {
                                                    var dictionList =
                                                        LoadDataModel2.GetRROUniDictList(
                                                            bghandler,
                                                            new Svod.DomainModels.Abstract.LoadDataContext2(
                                                                dataSource));
                                                    // Single quotes are doubled to fit DataTable.Select
                                                    // filter syntax; for example, code O'K becomes the
                                                    // filter CODE='O''K'. A null code formats as
                                                    // CODE='', which matches only rows with an empty
                                                    // code.
                                                    var rows =
                                                        dictionList.Select(string.Format("CODE='{0}'", code == null ? null : code.Replace("'", "''")));
                                                    if (rows.Length != 0)
                                                    {
                                                        // Takes the first matching row only. The cast
                                                        // requires LINK_DICTION to hold a boxed Int32, or it
                                                        // throws InvalidCastException.
                                                        dictionLink = (int)rows[0]["LINK_DICTION"];
                                                    }

                                                    t = null;
                                                    return true;
                                                })).OnCompleted((OnCompletedCommand)((_, __) => OpenUniDictDictInternal(dataSource, code, nodeItem, dictionLink))));
            }
            else
            {
                // The synchronous path performs the same load and filter with a null background
                // handler on the calling thread.
                DataRow[] rows =
                    LoadDataModel2.GetRROUniDictList(null, new Svod.DomainModels.Abstract.LoadDataContext2(dataSource))
                                .Select(string.Format("CODE='{0}'", code == null ? null : code.Replace("'", "''")));
                if (rows.Length != 0)
                {
                    dictionLink = (int)rows[0]["LINK_DICTION"];
                }

                // The open runs immediately here, with the link found or 0 if no row matched.
                OpenUniDictDictInternal(dataSource, code, nodeItem, dictionLink);
            }
        }

        [Task("OpenRpnNoticeList")]
        public static void OpenRpnNoticeList(DataSource dataSource, ISimplePresenter presenter, INode<INavigationItem> nodeItem)
        {
            // The database type is set to Rpn before dispatching, so the notice-list presenter is
            // resolved in RPN mode. It is not reset afterwards.
            SvodApplication.SetDatabaseType(DatabaseType.Rpn);
            
               // Always uses the fixed "RPN_NOTICE_LIST" code, which sets DeferredCalculate for
               // the web client in the dispatcher.
               OpenBaseDictionaryList(dataSource, presenter, "RPN_NOTICE_LIST", nodeItem);
        }

        [Task("OpenGisZppReport")]
        public static void OpenGisZppReport(DataSource dataSource, ISimplePresenter presenter, INode<INavigationItem> nodeItem)
        {
            // The database type is switched to Rpn here as well, before the print options
            // presenter is resolved.
            SvodApplication.SetDatabaseType(DatabaseType.Rpn);

            ((PrintOptionsPresenter)DomainProvider.ResolvePresenter<PrintOptionsPresenter>(
                dataSource,
                new PrintOptionsIdentifier { Mode = PrintOptionsMode.GisZpp, OutcomeSchemaID = nodeItem.Data.Code },
                new FrameContext(FrameType.ApplicationFrame))).BeginOpen();
        }
    }
}
