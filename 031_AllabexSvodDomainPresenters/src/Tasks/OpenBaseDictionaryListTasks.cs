/*
 * Opens the screen that belongs to a navigation code. OpenBaseDictionaryListAsync sends codes that
 * start with "UNIDICT_" to the universal-dictionary path. For any other code it loads an entity
 * inside the presenter's view context, then passes the code, node and entity to
 * OpenBaseDictionaryListInternalAsync. That method uses nested string switches to choose one
 * injected runner and the identifier, view state and frame overrides it receives.
 * OpenUniDictDictAsync drops an eight-character prefix, resolves a numeric dictionary link and
 * opens the item presenter only for a non-zero link. Both task entry points log exceptions through
 * ExceptionUtils.SaveError and do not rethrow them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Configuration.Update;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Identifiers;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.AppUpdate;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.CalculateOptions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.DomainPresenters.Presenters.RPN;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Wiki;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.ViewStates;

#nullable enable

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Groups the dictionary-opening tasks behind IHaveTasks, with each entry point marked by a
    /// [Task] attribute and its task name. Every field is readonly and is assigned only in the
    /// constructor, so the methods share no changing state of their own. Opening a new kind of
    /// screen takes a field, a constructor parameter, an assignment and a case label, because the
    /// switch is the only place a code reaches its runner.
    /// </summary>
    public class OpenBaseDictionaryListTasks : IHaveTasks
    {
        /// <summary>
        /// Used only by the public base-dictionary task, to fetch the SvodEntity for the code after
        /// the optional trailing '2' has been trimmed.
        /// </summary>
        private readonly EntityLoader m_entityLoader;
        /// <summary>
        /// Turns a dictionary code into the int link that UniDictItemIdentifier needs. It is used
        /// by the UNIDICT path with the code after its prefix, and by the DICTIONARY_POWERS case
        /// with the fixed code "MCHD_POWER_LIST".
        /// </summary>
        private readonly UniDictLoader m_uniDictLoader;
        /// <summary>
        /// Opens universal-dictionary items. Only OpenUniDictDictInternalAsync uses it, and only
        /// for a non-zero link.
        /// </summary>
        private readonly UiDataRunner<UniDictItemPresenter> m_uniDictItemPresenterRunner;
        /// <summary>
        /// Each UiDataRunner field below is typed to a single presenter. The switch calls
        /// OpenAndBuildAsync on it for one or more codes, and some of those codes share a runner.
        /// </summary>
        private readonly UiDataRunner<EBudgetDictionaryPresenter> m_eBudgetDictionaryPresenterRunner;
        private readonly UiDataRunner<DictionaryEODPresenter> m_dictionaryEodPresenterRunner;
        private readonly UiDataRunner<DictionaryRROTreePresenter> m_dictionaryRroTreePresenterRunner;
        private readonly UiDataRunner<DictionaryRRONpaPresenter> m_dictionaryRroNpaPresenterRunner;
        private readonly UiDataRunner<DictionaryRRONpaTypePresenter> m_dictionaryRroNpaTypePresenterRunner;
        private readonly UiDataRunner<DictionaryNPAForm_6_7_Presenter> m_dictionaryNpaForm67PresenterRunner;
        private readonly UiDataRunner<DictionaryNPATypeForm_6_7_Presenter> m_dictionaryNpaTypeForm67PresenterRunner;
        private readonly UiDataRunner<AttributesDictionaryPresenter> m_attributesDictionaryPresenterRunner;
        private readonly UiDataRunner<BudgetsDictionaryPresenter> m_budgetsDictionaryPresenterRunner;
        private readonly UiDataRunner<BudgetTypesDictionaryPresenter> m_budgetTypesDictionaryPresenterRunner;
        private readonly UiDataRunner<EgrulDictionaryPresenter> m_egrulDictionaryPresenterRunner;
        private readonly UiDataRunner<OrganizationsDictionaryPresenter> m_organizationsDictionaryPresenterRunner;
        private readonly UiDataRunner<OrganizationTypesDictionaryPresenter> m_organizationTypesDictionaryPresenterRunner;
        private readonly UiDataRunner<SvodMonitorPresenter> m_svodMonitorPresenterRunner;
        private readonly UiDataRunner<PostsDictionaryPresenter> m_postsDictionaryPresenterRunner;
        private readonly UiDataRunner<UserAdmPresenter> m_userAdmPresenterRunner;
        private readonly UiDataRunner<Allabex.Svod.DomainPresenters.Presenters.ReportStruct.ReportStructDictionaryPresenter> m_reportStructDictionaryPresenterRunner;
        private readonly UiDataRunner<ReportStructGroupsDictionaryPresenter> m_reportStructGroupsDictionaryPresenterRunner;
        private readonly UiDataRunner<SelectionListPresenter> m_selectionListPresenterRunner;
        private readonly UiDataRunner<SvodFileListPresenter> m_svodFileListPresenterRunner;
        private readonly UiDataRunner<UpdateHistoryPresenter> m_updateHistoryPresenterRunner;
        private readonly UiDataRunner<WikiPresenter> m_wikiPresenterRunner;
        private readonly UiDataRunner<DictionaryEdsPresenter> m_dictionaryEdsPresenterRunner;
        private readonly UiDataRunner<Allabex.Svod.DomainPresenters.Presenters.DataGarbageCleanerPresenter> m_dataGarbageCleanerPresenterRunner;
        private readonly UiDataRunner<UniDictVerifyRowPresenter> m_uniDictVerifyRowPresenterRunner;
        private readonly UiDataRunner<CheckSumsMdks125Presenter> m_checkSumsMdks125PresenterRunner;
        private readonly UiDataRunner<DictionaryDatabasePresenter> m_dictionaryDatabasePresenterRunner;
        private readonly UiDataRunner<DictOrgReqPresenter> m_dictOrgReqPresenterRunner;
        private readonly UiDataRunner<UpdateStatisticsPresenter> m_updateStatisticsPresenterRunner;
        private readonly UiDataRunner<ExtendedDictionaryPresenter> m_extendedDictionaryPresenterRunner;
        private readonly UiDataRunner<EODSourcesDictionaryPresenter> m_eodSourcesDictionaryPresenterRunner;
        private readonly UiDataRunner<UpdateFilterDictionaryPresenter> m_updateFilterDictionaryPresenterRunner;
        private readonly UiDataRunner<DictionaryEODMskEarcPresenter> m_dictionaryEodMskEarcPresenterRunner;
        private readonly UiDataRunner<DictionaryReorganizationPresenter> m_dictionaryReorganizationPresenterRunner;
        private readonly UiDataRunner<OrganizationAccessExclusionDictionaryPresenter> m_organizationAccessExclusionDictionaryPresenterRunner;
        private readonly UiDataRunner<SavedFormStatusesDictionaryPresenter> m_savedFormStatusesDictionaryPresenterRunner;
        private readonly UiDataRunner<ExcelImportSettingsPresenter> m_excelImportSettingsPresenterRunner;
        private readonly UiDataRunner<DictionaryFormReglamentPresenter> m_dictionaryFormReglamentPresenterRunner;
        private readonly UiDataRunner<SyncFormSettingsPresenter> m_syncFormSettingsPresenterRunner;
        private readonly UiDataRunner<DictionaryRegulationsDatePresenter> m_dictionaryRegulationsDatePresenterRunner;
        private readonly UiDataRunner<PlannerListPresenter> m_plannerListPresenterRunner;
        private readonly UiDataRunner<EbudgetReportLoadPresenter> m_ebudgetReportLoadPresenterRunner;
        private readonly UiDataRunner<UsersForUnlockCellsPresenter> m_usersForUnlockCellsPresenterRunner;
        private readonly UiDataRunner<DictionaryCSRFilterPresenter> m_dictionaryCsrFilterPresenterRunner;
        private readonly UiDataRunner<EBudgetOrganizationsDictionaryPresenter> m_eBudgetOrganizationsDictionaryPresenterRunner;
        private readonly UiDataRunner<DictionaryPowersPresenter> m_dictionaryPowersPresenterRunner;
        private readonly UiDataRunner<MchdImportPresenter> m_mchdImportPresenterRunner;
        private readonly UiDataRunner<Dictionary1CPresenter> m_dictionary1CPresenterRunner;
        /// <summary>
        /// Handles the final fallback of the inner switch for any code not matched elsewhere. It is
        /// also used for EDS_SCHEMAS, which it opens under the fixed model code
        /// "EDS_SCHEMA_LIST_MODEL" instead of the incoming code.
        /// </summary>
        private readonly UiDataRunner<BaseDictionaryPresenter> m_baseDictionaryPresenterRunner;
        private readonly UiDataRunner<NoticeListPresenter> m_noticeListPresenterRunner;
        private readonly UiDataRunner<SvodUpdateManagerPresenter> m_updateManagerPresenterRunner;
        /// <summary>
        /// Serves the current-user checks for DICTIONARY_EDS_LEVEL and DICT_1C. It also switches
        /// the database type to Rpn for RPN selection lists.
        /// </summary>
        private readonly ISvodUserAccessor m_svodUserAccessor;
        /// <summary>
        /// Only IsWebApplication is read, to set DeferredCalculate on the RPN notice list
        /// identifier.
        /// </summary>
        private readonly IAppEnvironment m_appEnvironment;
        private readonly Func<string, IUiDataRunner> m_uiRunnerFactory;

        /// <summary>
        /// Stores every dependency as given, with no null checks. A null runner therefore shows up
        /// only when a code that uses it is opened, and it is then caught and logged by the calling
        /// task. Parameters are listed in a different order from the fields, with uiRunnerFactory
        /// first, so positional wiring must follow this signature.
        /// </summary>
        public OpenBaseDictionaryListTasks(
            Func<string, IUiDataRunner> uiRunnerFactory,
            EntityLoader entityLoader,
            UniDictLoader uniDictLoader,
            UiDataRunner<UniDictItemPresenter> uniDictItemPresenterRunner,
            UiDataRunner<EBudgetDictionaryPresenter> eBudgetDictionaryPresenterRunner,
            UiDataRunner<DictionaryEODPresenter> dictionaryEodPresenterRunner,
            UiDataRunner<DictionaryRROTreePresenter> dictionaryRroTreePresenterRunner,
            UiDataRunner<DictionaryRRONpaPresenter> dictionaryRroNpaPresenterRunner,
            UiDataRunner<DictionaryRRONpaTypePresenter> dictionaryRroNpaTypePresenterRunner,
            UiDataRunner<DictionaryNPAForm_6_7_Presenter> dictionaryNpaForm67PresenterRunner,
            UiDataRunner<DictionaryNPATypeForm_6_7_Presenter> dictionaryNpaTypeForm67PresenterRunner,
            UiDataRunner<AttributesDictionaryPresenter> attributesDictionaryPresenterRunner,
            UiDataRunner<BudgetsDictionaryPresenter> budgetsDictionaryPresenterRunner,
            UiDataRunner<BudgetTypesDictionaryPresenter> budgetTypesDictionaryPresenterRunner,
            UiDataRunner<EgrulDictionaryPresenter> egrulDictionaryPresenterRunner,
            UiDataRunner<OrganizationsDictionaryPresenter> organizationsDictionaryPresenterRunner,
            UiDataRunner<OrganizationTypesDictionaryPresenter> organizationTypesDictionaryPresenterRunner,
            UiDataRunner<SvodMonitorPresenter> svodMonitorPresenterRunner,
            UiDataRunner<PostsDictionaryPresenter> postsDictionaryPresenterRunner,
            UiDataRunner<UserAdmPresenter> userAdmPresenterRunner,
            UiDataRunner<Allabex.Svod.DomainPresenters.Presenters.ReportStruct.ReportStructDictionaryPresenter> reportStructDictionaryPresenterRunner,
            UiDataRunner<ReportStructGroupsDictionaryPresenter> reportStructGroupsDictionaryPresenterRunner,
            UiDataRunner<SelectionListPresenter> selectionListPresenterRunner,
            UiDataRunner<SvodFileListPresenter> svodFileListPresenterRunner,
            UiDataRunner<UpdateHistoryPresenter> updateHistoryPresenterRunner,
            UiDataRunner<WikiPresenter> wikiPresenterRunner,
            UiDataRunner<DictionaryEdsPresenter> dictionaryEdsPresenterRunner,
            UiDataRunner<Allabex.Svod.DomainPresenters.Presenters.DataGarbageCleanerPresenter> dataGarbageCleanerPresenterRunner,
            UiDataRunner<UniDictVerifyRowPresenter> uniDictVerifyRowPresenterRunner,
            UiDataRunner<CheckSumsMdks125Presenter> checkSumsMdks125PresenterRunner,
            UiDataRunner<DictionaryDatabasePresenter> dictionaryDatabasePresenterRunner,
            UiDataRunner<DictOrgReqPresenter> dictOrgReqPresenterRunner,
            UiDataRunner<UpdateStatisticsPresenter> updateStatisticsPresenterRunner,
            UiDataRunner<ExtendedDictionaryPresenter> extendedDictionaryPresenterRunner,
            UiDataRunner<EODSourcesDictionaryPresenter> eodSourcesDictionaryPresenterRunner,
            UiDataRunner<UpdateFilterDictionaryPresenter> updateFilterDictionaryPresenterRunner,
            UiDataRunner<DictionaryEODMskEarcPresenter> dictionaryEodMskEarcPresenterRunner,
            UiDataRunner<DictionaryReorganizationPresenter> dictionaryReorganizationPresenterRunner,
            UiDataRunner<OrganizationAccessExclusionDictionaryPresenter> organizationAccessExclusionDictionaryPresenterRunner,
            UiDataRunner<SavedFormStatusesDictionaryPresenter> savedFormStatusesDictionaryPresenterRunner,
            UiDataRunner<ExcelImportSettingsPresenter> excelImportSettingsPresenterRunner,
            UiDataRunner<DictionaryFormReglamentPresenter> dictionaryFormReglamentPresenterRunner,
            UiDataRunner<SyncFormSettingsPresenter> syncFormSettingsPresenterRunner,
            UiDataRunner<DictionaryRegulationsDatePresenter> dictionaryRegulationsDatePresenterRunner,
            UiDataRunner<PlannerListPresenter> plannerListPresenterRunner,
            UiDataRunner<EbudgetReportLoadPresenter> ebudgetReportLoadPresenterRunner,
            UiDataRunner<UsersForUnlockCellsPresenter> usersForUnlockCellsPresenterRunner,
            UiDataRunner<DictionaryCSRFilterPresenter> dictionaryCsrFilterPresenterRunner,
            UiDataRunner<EBudgetOrganizationsDictionaryPresenter> eBudgetOrganizationsDictionaryPresenterRunner,
            UiDataRunner<DictionaryPowersPresenter> dictionaryPowersPresenterRunner,
            UiDataRunner<MchdImportPresenter> mchdImportPresenterRunner,
            UiDataRunner<Dictionary1CPresenter> dictionary1CPresenterRunner,
            UiDataRunner<BaseDictionaryPresenter> baseDictionaryPresenterRunner,
            UiDataRunner<NoticeListPresenter> noticeListPresenterRunner,
            UiDataRunner<SvodUpdateManagerPresenter> updateManagerPresenter,
            ISvodUserAccessor svodUserAccessor,
            IAppEnvironment appEnvironment)
        {
            m_entityLoader = entityLoader;
            m_uniDictLoader = uniDictLoader;
            m_uniDictItemPresenterRunner = uniDictItemPresenterRunner;
            m_eBudgetDictionaryPresenterRunner = eBudgetDictionaryPresenterRunner;
            m_dictionaryEodPresenterRunner = dictionaryEodPresenterRunner;
            m_dictionaryRroTreePresenterRunner = dictionaryRroTreePresenterRunner;
            m_dictionaryRroNpaPresenterRunner = dictionaryRroNpaPresenterRunner;
            m_dictionaryRroNpaTypePresenterRunner = dictionaryRroNpaTypePresenterRunner;
            m_dictionaryNpaForm67PresenterRunner = dictionaryNpaForm67PresenterRunner;
            m_dictionaryNpaTypeForm67PresenterRunner = dictionaryNpaTypeForm67PresenterRunner;
            m_attributesDictionaryPresenterRunner = attributesDictionaryPresenterRunner;
            m_budgetsDictionaryPresenterRunner = budgetsDictionaryPresenterRunner;
            m_budgetTypesDictionaryPresenterRunner = budgetTypesDictionaryPresenterRunner;
            m_egrulDictionaryPresenterRunner = egrulDictionaryPresenterRunner;
            m_organizationsDictionaryPresenterRunner = organizationsDictionaryPresenterRunner;
            m_organizationTypesDictionaryPresenterRunner = organizationTypesDictionaryPresenterRunner;
            m_svodMonitorPresenterRunner = svodMonitorPresenterRunner;
            m_postsDictionaryPresenterRunner = postsDictionaryPresenterRunner;
            m_userAdmPresenterRunner = userAdmPresenterRunner;
            m_reportStructDictionaryPresenterRunner = reportStructDictionaryPresenterRunner;
            m_reportStructGroupsDictionaryPresenterRunner = reportStructGroupsDictionaryPresenterRunner;
            m_selectionListPresenterRunner = selectionListPresenterRunner;
            m_svodFileListPresenterRunner = svodFileListPresenterRunner;
            m_updateHistoryPresenterRunner = updateHistoryPresenterRunner;
            m_wikiPresenterRunner = wikiPresenterRunner;
            m_dictionaryEdsPresenterRunner = dictionaryEdsPresenterRunner;
            m_dataGarbageCleanerPresenterRunner = dataGarbageCleanerPresenterRunner;
            m_uniDictVerifyRowPresenterRunner = uniDictVerifyRowPresenterRunner;
            m_checkSumsMdks125PresenterRunner = checkSumsMdks125PresenterRunner;
            m_dictionaryDatabasePresenterRunner = dictionaryDatabasePresenterRunner;
            m_dictOrgReqPresenterRunner = dictOrgReqPresenterRunner;
            m_updateStatisticsPresenterRunner = updateStatisticsPresenterRunner;
            m_extendedDictionaryPresenterRunner = extendedDictionaryPresenterRunner;
            m_eodSourcesDictionaryPresenterRunner = eodSourcesDictionaryPresenterRunner;
            m_updateFilterDictionaryPresenterRunner = updateFilterDictionaryPresenterRunner;
            m_dictionaryEodMskEarcPresenterRunner = dictionaryEodMskEarcPresenterRunner;
            m_dictionaryReorganizationPresenterRunner = dictionaryReorganizationPresenterRunner;
            m_organizationAccessExclusionDictionaryPresenterRunner = organizationAccessExclusionDictionaryPresenterRunner;
            m_savedFormStatusesDictionaryPresenterRunner = savedFormStatusesDictionaryPresenterRunner;
            m_excelImportSettingsPresenterRunner = excelImportSettingsPresenterRunner;
            m_dictionaryFormReglamentPresenterRunner = dictionaryFormReglamentPresenterRunner;
            m_syncFormSettingsPresenterRunner = syncFormSettingsPresenterRunner;
            m_dictionaryRegulationsDatePresenterRunner = dictionaryRegulationsDatePresenterRunner;
            m_plannerListPresenterRunner = plannerListPresenterRunner;
            m_ebudgetReportLoadPresenterRunner = ebudgetReportLoadPresenterRunner;
            m_usersForUnlockCellsPresenterRunner = usersForUnlockCellsPresenterRunner;
            m_dictionaryCsrFilterPresenterRunner = dictionaryCsrFilterPresenterRunner;
            m_eBudgetOrganizationsDictionaryPresenterRunner = eBudgetOrganizationsDictionaryPresenterRunner;
            m_dictionaryPowersPresenterRunner = dictionaryPowersPresenterRunner;
            m_mchdImportPresenterRunner = mchdImportPresenterRunner;
            m_dictionary1CPresenterRunner = dictionary1CPresenterRunner;
            m_baseDictionaryPresenterRunner = baseDictionaryPresenterRunner;
            m_noticeListPresenterRunner = noticeListPresenterRunner;
            m_updateManagerPresenterRunner = updateManagerPresenter;
            m_svodUserAccessor = svodUserAccessor;
            m_appEnvironment = appEnvironment;
            m_uiRunnerFactory = uiRunnerFactory;
        }

        /// <summary>
        /// Registered under the task name "OpenBaseDictionaryList". The optional node supplies the
        /// frame caption and icon, and it also controls the trim of a trailing '2'. A null code
        /// throws at StartsWith before the try block, so that exception reaches the caller instead
        /// of being logged.
        /// </summary>
        [Task("OpenBaseDictionaryList")]
        public async Task OpenBaseDictionaryListAsync(
            IPresenter presenter,
            string code,
            INode<INavigationItem>? nodeItem = null,
            CancellationToken cancellationToken = default)
        {
            // Codes for universal dictionaries skip entity loading entirely. For example,
            // "UNIDICT_ABC" goes to OpenUniDictDictAsync, which looks up "ABC". This overload of
            // StartsWith uses the current culture's comparison.
            if (code.StartsWith("UNIDICT_"))
            {
                // The early return keeps UNIDICT codes out of the entity load and the switch.
                // OpenUniDictDictAsync has its own try/catch, so its failures are logged there.
                await OpenUniDictDictAsync(presenter, code, cancellationToken);
                return;
            }
            
            // Only the entity lookup uses the trimmed key. The untrimmed code is kept for the
            // internal method, which trims it again by the same rule.
            var entityCode = code;
            // All three conditions must hold: the code ends in '2', a node is given, and the
            // node's NodeSType equals "NODE_BASE_DICT_SYS" in any letter case. Under such a node
            // "DICTIONARY_BUDG2" loads the entity "DICTIONARY_BUDG". With no node, or with another
            // node type, the '2' stays and the entity is looked up as "DICTIONARY_BUDG2".
            if (code.EndsWith('2') && nodeItem != null && string.Equals("NODE_BASE_DICT_SYS", nodeItem.Data.NodeSType, StringComparison.InvariantCultureIgnoreCase))
                entityCode = code.Substring(0, code.Length - 1);
            
            // The try block covers both the entity load and the opening of the screen. Any
            // exception, including one from cancellation, ends up in SaveError, and the task then
            // completes normally for the caller.
            try
            {

                // The load runs through TaskBuilder in the presenter's view context with a status
                // message, and it is awaited before any screen is opened. A failed load therefore
                // opens nothing and jumps to the catch block. The resulting entity is placed in
                // identifiers as it is, and only the innermost default branch tests it for null.
                SvodEntity entity = await TaskBuilder.FromAsync<SvodEntity>(async ct => await m_entityLoader.GetEntityAsync(presenter.DataSource, entityCode)).RunInViewContext(presenter.ViewContext, "Загрузка сущности...");

                // The code passed on is not yet trimmed. The internal method applies the same
                // single trim, so the screen opens under the code of the loaded entity.
                await OpenBaseDictionaryListInternalAsync(presenter, code, nodeItem, entity, cancellationToken);
            }
            catch (Exception e)
            {
                // The exception's message and the exception itself are saved against the
                // presenter's data source.
                ExceptionUtils.SaveError(presenter.DataSource, e.Message, e);
            }
        }

        /// <summary>
        /// Both switch levels compare the whole code with exact, case-sensitive string equality, so
        /// "dictionary_budg" matches no case and reaches the final fallback. The outer switch
        /// handles groups that build their own DictionaryNpaIdentifier or view state. Every other
        /// code shares one selection-mode BaseDictionaryIdentifier that carries the entity.
        /// </summary>
        private async Task OpenBaseDictionaryListInternalAsync(IPresenter presenter, string code, INode<INavigationItem>? nodeItem, SvodEntity entity, CancellationToken cancellationToken)
        {
            // This has the same condition as the trim in the public method. It removes one
            // trailing '2', so "X22" arrives as "X22" and leaves as "X2".
            if (code.EndsWith('2') && nodeItem != null && string.Equals("NODE_BASE_DICT_SYS", nodeItem.Data.NodeSType, StringComparison.InvariantCultureIgnoreCase))
                code = code.Substring(0, code.Length - 1);
            
            // Stays null when no node is given, and the runners then use their own frame caption
            // and icon. Several branches below do not pass it at all, so a node's name and image
            // affect only the branches that do.
            ViewContextOverride? overrideProperties = null;
            if (nodeItem != null)
            {
                // The caption comes from the node's Name. The icon is loaded through
                // ResImageLoader only when Image is non-empty, and an empty or null Image gives a
                // null icon instead of a load attempt.
                overrideProperties = new ViewContextOverride()
                {
                    FrameInfo = new FrameInfo()
                    {
                        Text = nodeItem.Data.Name,
                        Icon = !string.IsNullOrEmpty(nodeItem.Data.Image) ? ResImageLoader.LoadImage(nodeItem.Data.Image) : null
                    }
                };
            }

            // Outer dispatch. Its named cases open fixed groups of codes, and its default holds
            // the inner switch, which covers the rest.
            switch (code)
            {
                // This runner receives the code but no identifier, so the entity loaded earlier is
                // not passed on.
                case "DICTIONARY_EOD":
                    await m_dictionaryEodPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                    break;

                // Ten codes share the tree runner, and the code travels both as the second
                // argument and as EntityID. Neither the entity nor the frame overrides are passed,
                // so a node's caption and icon are not applied here.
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
                    var rro = new DictionaryNpaIdentifier()
                    {
                        EntityID = code
                    };
                    await m_dictionaryRroTreePresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, rro, frameType: FrameType.Main, cancellationToken: cancellationToken);
                    break;

                // Same shape as the tree group: EntityID only, with no entity, no open mode and no
                // overrides. The four NPA codes share a single runner.
                case "DICTIONARY_RRO_NPA_ZATO":
                case "DICTIONARY_RRO_FED_NPA":
                case "DICTIONARY_RRO_SUB_NPA":
                case "DICTIONARY_RRO_MO_NPA":
                    var npa = new DictionaryNpaIdentifier()
                    {
                        EntityID = code
                    };
                    await m_dictionaryRroNpaPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, npa, frameType: FrameType.Main, cancellationToken: cancellationToken);
                    break;

                // Unlike the plain NPA group, this identifier also carries the loaded entity and
                // Selection mode, and the frame overrides are passed on.
                case "DICTIONARY_RRO_NPA_TYPE_ZATO":
                case "DICTIONARY_RRO_FED_NPA_TYPE":
                case "DICTIONARY_RRO_SUB_NPA_TYPE":
                case "DICTIONARY_RRO_MO_NPA_TYPE":
                    var identifierForCode = new DictionaryNpaIdentifier()
                    {
                        EntityID = code,
                        Entity = entity,
                        OpenMode = BaseDictionaryOpenMode.Selection
                    };
                    await m_dictionaryRroNpaTypePresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifierForCode, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                    break;

                // Built like the RRO NPA group, with EntityID only and no overrides.
                case "DICTIONARY_NPA_FORM_6_7":
                    var npaForm67 = new DictionaryNpaIdentifier()
                    {
                        EntityID = code
                    };
                    await m_dictionaryNpaForm67PresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, npaForm67, frameType: FrameType.Main, cancellationToken: cancellationToken);
                    break;

                // Mirrors the RRO NPA type group: entity, Selection mode and frame overrides are
                // all passed.
                case "DICTIONARY_NPA_TYPE_FORM_6_7":
                    var identifierForCodeNpaForm67 = new DictionaryNpaIdentifier()
                    {
                        EntityID = code,
                        Entity = entity,
                        OpenMode = BaseDictionaryOpenMode.Selection
                    };
                    await m_dictionaryNpaTypeForm67PresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifierForCodeNpaForm67, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                    break;

                // Both codes open the monitor presenter. Null is passed as the runner's second
                // argument, so the code reaches the presenter only through SvodOptionsViewState.
                // This identifier is built without the entity.
                case "UPDATE_SCRIPTS_LOG":
                case "MAIL_JOURNAL":
                    var identifierForCodeLog = new BaseDictionaryIdentifier(BaseDictionaryOpenMode.Selection);
                    var options = new SvodOptionsViewState(code);
                    await m_svodMonitorPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifierForCodeLog, frameType: FrameType.Main, viewState: options, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                    break;

                // The six listed codes open the EB dictionary runner with EntityID only and no
                // overrides. EB_DICT_UBP and EB_DICT_REPORTS are not in this group; they fall
                // through to the inner switch and open other runners.
                case "EB_DICT_RZPR":
                case "EB_DICT_FAIP":
                case "EB_DICT_CSRFB":
                case "EB_DICT_INCOMEFB":
                case "EB_DICT_SOURCESFB":
                case "EB_DICT_VR":
                    var eBudget = new DictionaryNpaIdentifier()
                    {
                        EntityID = code
                    };
                    await m_eBudgetDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, eBudget, frameType: FrameType.Main, cancellationToken: cancellationToken);
                    break;

                // A new identifier is built on each call, so when inner cases set ObjectCodes or
                // DeferredCalculate on it, nothing carries over to the next call. Cases that build
                // their own identifier ignore this one.
                default:
                    var identifier = new BaseDictionaryIdentifier(BaseDictionaryOpenMode.Selection) { Entity = entity };
                    switch (code)
                    {
                        // These seven one-line cases pass the code, the shared identifier, the
                        // main frame and the overrides. Each code goes to its own runner.
                        case "DICTIONARY_ATTRIBUTE": await m_attributesDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;
                        case "DICTIONARY_BUDG": await m_budgetsDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;
                        case "DICTIONARY_BUDG_TYPE": await m_budgetTypesDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;
                        case "DICTIONARY_EGRUL": await m_egrulDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;
                        case "DICTIONARY_UCHR": await m_organizationsDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;
                        case "DICTIONARY_UCHR_TYPE": await m_organizationTypesDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;
                        case "DICTIONARY_POST": await m_postsDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken); break;

                        // The three user-administration codes open the same runner and differ only
                        // by the code passed on.
                        case "SVOD_USER_GROUP_LIST":
                        case "SVOD_USER_LIST":
                        case "SVOD_USER_TEMPLATE_LIST":
                            await m_userAdmPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Null is passed in place of the code, so the runner gets only the shared
                        // identifier and the entity it carries.
                        case "REPORT_GENERATOR":
                            await m_reportStructDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Like REPORT_GENERATOR, this case passes null for the code and relies on
                        // the identifier.
                        case "DICTIONARY_FORM_GROUP":
                            await m_reportStructGroupsDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // The flag is true only when the node's Data is a NavigatorNode whose
                        // GateCode is non-null and contains "_RPN" with case-sensitive ordinal
                        // matching. For example, a GateCode of "SVOD_RPN" gives true, while
                        // "svod_rpn", a non-NavigatorNode or no node at all gives false.
                        case "SVOD_LIST_SELECTION":
                            bool isRpnBase = nodeItem?.Data as NavigatorNode is { GateCode: not null } nn && nn.GateCode.IndexOf("_RPN", StringComparison.Ordinal) > -1;
                            // The database type is switched before the list opens, and only when
                            // the flag is true; a false flag leaves the current type unchanged.
                            // The same flag is also passed in the view state, so the list knows
                            // its mode.
                            if (isRpnBase)
                                await m_svodUserAccessor.SetDatabaseTypeAsync(DatabaseType.Rpn, cancellationToken);
                            
                            await m_selectionListPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifier, frameType: FrameType.Main, viewState: new SelectionListViewState() { IsRpn = isRpnBase }, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Opened without the code, using the shared identifier and the node's
                        // overrides.
                        case "SVOD_FILES":
                            await m_svodFileListPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Forces the load with LoadOutcomeMode.Force and passes no frame
                        // overrides, so a node's caption and icon are not applied.
                        case "UPDATE_HISTORY":
                            await m_updateHistoryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifier, frameType: FrameType.Main, loadMode: LoadOutcomeMode.Force, cancellationToken: cancellationToken);
                            break;

                        // The code is passed as a one-item ObjectCodes list; for example, "WIKI"
                        // becomes ["WIKI"]. The code argument itself is null, so this list is how
                        // the wiki runner learns which of the three pages was asked for.
                        case "KS_AND_FMT":
                        case "WIKI":
                        case "387_INFO":
                            identifier.ObjectCodes = new() { code };
                            await m_wikiPresenterRunner.OpenAndBuildAsync(presenter.DataSource, null, identifier, frameType: FrameType.Main, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // No presenter is opened here. The static admin update is started in
                        // UpdateMode.WebWithoutDb with a null third argument, and the shared
                        // identifier and overrides are left unused.
                        case "SVOD_ADM_UPDATER":
                            await SvodApplication.StartAdminUpdateAsync(presenter.DataSource, UpdateMode.WebWithoutDb, null, cancellationToken);
                            break;

                        // A fresh SvodUpdaterIdentifier is used in place of the shared one, and no
                        // frame type is given, so the runner's default frame applies.
                        case "SVOD_UPDATE_MANAGER":
                            await m_updateManagerPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, new SvodUpdaterIdentifier(), overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Deferred calculation is enabled only when the app runs as a web
                        // application, and is off otherwise. As with the update manager, the frame
                        // type is left to the runner's default.
                        case "RPN_NOTICE_LIST":
                            identifier.DeferredCalculate = m_appEnvironment.IsWebApplication;
                            await m_noticeListPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // The base dictionary runner is reused with a fixed model code in place of
                        // "EDS_SCHEMAS", together with the shared identifier and the overrides.
                        case "EDS_SCHEMAS":
                            await m_baseDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, "EDS_SCHEMA_LIST_MODEL", identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // The current user is read on every open. A user who is neither an
                        // administrator nor a local administrator gets an awaited stop-icon
                        // message, and the break skips the runner.
                        case "DICTIONARY_EDS_LEVEL":
                            var userInfo = await m_svodUserAccessor.GetCurrentUserAsync(cancellationToken);
                            if (!userInfo.IsAdministrator && !userInfo.IsLocalAdmin)
                            {
                                await ChooseBox.ShowAsync("Справочник доступен только для администраторов и локальных администраторов!", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Stop, cancellationToken);
                                break;
                            }
                            
                            await m_dictionaryEdsPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // This case and the cases down to UPDATE_STATISTICS pass only the data
                        // source, the shared identifier and the overrides as named arguments.
                        // Neither the code nor the frame type is given, so each runner knows its
                        // screen from its own type.
                        case "DATA_GARBAGE_CLEANER":
                            await m_dataGarbageCleanerPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICT_VERIFY_ROW":
                            await m_uniDictVerifyRowPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "MDKS125":
                            await m_checkSumsMdks125PresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICTIONARY_DATABASE":
                            await m_dictionaryDatabasePresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICTIONARY_ORG_REQ":
                            await m_dictOrgReqPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "UPDATE_STATISTICS":
                            await m_updateStatisticsPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Twelve codes share the extended dictionary runner. Because the code
                        // itself is not passed, ObjectCodes is what tells it which dictionary to
                        // show.
                        case "DICTIONARY_LIQ_FORMS":
                        case "EXCLUSION_DICT_PFXD":
                        case "EXCLUSION_DICT_MCHD":
                        case "EXCLUSION_DICT_VDK":
                        case "EXCLUSION_DICT_MDK":
                        case "EXCLUSION_DICT_EDS":
                        case "EXCLUSION_DICT_EDS_READY":
                        case "DICTIONARY_ORGANIZATION_LIQ":
                        case "REPORT_INPUT_MODE_DICT":
                        case "ORACLE_SETTINGS_SELECT":
                        case "EXCLUSION_DICT_AUTO_STATUS":
                        case "SVOD_243N_EOD":
                            identifier.ObjectCodes = new() { code };
                            await m_extendedDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Uses the same ObjectCodes pattern as the extended dictionaries, but with
                        // a runner of its own.
                        case "EOD_SOURCES_SETTINGS":
                            identifier.ObjectCodes = new() { code };
                            await m_eodSourcesDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // All three filter codes go to one runner, and the one-item ObjectCodes
                        // list tells them apart.
                        case "UPDATE_FILTER_DICT_MDKS":
                        case "UPDATE_FILTER_DICT_DICT":
                        case "UPDATE_FILTER_DICT":
                            identifier.ObjectCodes = new() { code };
                            await m_updateFilterDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // The cases from here through DICT_CSR_FILTER all have one shape: shared
                        // identifier plus overrides, with no code and no frame type.
                        case "SVOD_EOD_MSKEARC_FORM":
                            await m_dictionaryEodMskEarcPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICTIONARY_REORGANIZATION":
                            await m_dictionaryReorganizationPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "ORG_ACCESS_EXCLUSION_DICT":
                            await m_organizationAccessExclusionDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICTIONARY_SAVED_FORM_STATUS":
                            await m_savedFormStatusesDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "EXCEL_IMPORT_SETTINGS":
                            await m_excelImportSettingsPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "SVOD_DICT_FORM_REGLAMENT":
                            await m_dictionaryFormReglamentPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "SYNC_FORM_SETTINGS":
                            await m_syncFormSettingsPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICTIONARY_REGULATIONS_DATE":
                            await m_dictionaryRegulationsDatePresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "PLANNER":
                            await m_plannerListPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "EB_DICT_REPORTS":
                            await m_ebudgetReportLoadPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "USERS_FOR_UNLOCK_CELLS":
                            await m_usersForUnlockCellsPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        case "DICT_CSR_FILTER":
                            await m_dictionaryCsrFilterPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Unlike its neighbours, this case passes the code positionally along with
                        // the shared identifier, and leaves the frame type to the runner.
                        case "EB_DICT_UBP":
                            await m_eBudgetOrganizationsDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // The shared identifier is ignored. The link for "MCHD_POWER_LIST" is
                        // fetched directly from the loader, outside any view-context status, and a
                        // UniDictItemIdentifier in Selection mode is built from it.
                        case "DICTIONARY_POWERS":
                            var dictionLinkPower = await m_uniDictLoader.GetDictionLinkAsync("MCHD_POWER_LIST", cancellationToken);
                            var dictPower = new UniDictItemIdentifier() { Link = dictionLinkPower, Mode = UniDictIdentifierOpenMode.Selection };
                            await m_dictionaryPowersPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: dictPower, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Opens the import presenter with the shared identifier and the node's
                        // overrides.
                        case "MCHD_IMPORT":
                            await m_mchdImportPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;

                        // Only IsAdministrator is checked here, so unlike DICTIONARY_EDS_LEVEL a
                        // local administrator is refused.
                        case "DICT_1C":
                            if ((await m_svodUserAccessor.GetCurrentUserAsync(cancellationToken)).IsAdministrator)
                            {
                                await m_dictionary1CPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            }
                            else
                            {
                                // The refusal uses the synchronous Show rather than an awaited
                                // ShowAsync, and no screen is opened.
                                ChooseBox.Show("Вы не являетесь администратором данного комплеса", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Stop);
                            }

                            break;

                        // Any code that matches no case opens the generic base dictionary under
                        // that code. An entity that is non-null with LoadByLocalDb set takes the
                        // forced load, which passes no overrides. A null entity, or one without
                        // that flag, opens with the node's overrides and the default load mode.
                        default:
                            if (entity != null && entity.LoadByLocalDb)
                                await m_baseDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, loadMode: LoadOutcomeMode.Force, cancellationToken: cancellationToken);
                            else
                                await m_baseDictionaryPresenterRunner.OpenAndBuildAsync(presenter.DataSource, code, identifier, overrideProperties: overrideProperties, cancellationToken: cancellationToken);
                            break;
                    }

                    // Ends the outer default once the inner switch has run or has refused to open
                    // a screen.
                    break;
            }
        }

        /// <summary>
        /// Registered as the task "OpenUniDictDict" and also called directly by the base task for
        /// UNIDICT codes. The first eight characters are dropped without checking what they are,
        /// which matches the length of the "UNIDICT_" prefix. A code shorter than eight characters
        /// throws inside the try block and is logged.
        /// </summary>
        [Task("OpenUniDictDict")]
        public async Task OpenUniDictDictAsync(IPresenter presenter, string code, CancellationToken cancellationToken = default)
        {
            try
            {
                var dictCode = code.Substring(8);
                // The lookup runs in the presenter's view context with a status message, and the
                // builder's token is passed to GetDictionLinkAsync. The int link it returns
                // decides whether anything opens.
                var dictionLink = await TaskBuilder.FromAsync(async ct => await m_uniDictLoader.GetDictionLinkAsync(dictCode, ct)).RunInViewContext(presenter.ViewContext, "Поиск справочника...");
                // The outer cancellation token is passed on to the opening step, separate from the
                // token the lookup used.
                await OpenUniDictDictInternalAsync(presenter, dictionLink, cancellationToken);
            }
            catch (Exception e)
            {
                // Any failure, from the substring, the lookup or the opening, is saved against the
                // data source and not rethrown.
                ExceptionUtils.SaveError(presenter.DataSource, e.Message, e);
            }
        }

        /// <summary>
        /// Takes a link that has already been resolved, so callers holding a link can open the
        /// dictionary without a code lookup. A link of 0 opens nothing and returns silently.
        /// </summary>
        public async Task OpenUniDictDictInternalAsync(IPresenter presenter, int dictionLink, CancellationToken cancellationToken = default)
        {
            if (dictionLink != 0)
            {
                // Only Link is set. The mode, frame type and overrides stay at their defaults,
                // unlike DICTIONARY_POWERS, which asks for Selection mode.
                var dict = new UniDictItemIdentifier() { Link = dictionLink };
                await m_uniDictItemPresenterRunner.OpenAndBuildAsync(presenter.DataSource, identifier: dict, cancellationToken: cancellationToken);
            }
        }
    }
}
