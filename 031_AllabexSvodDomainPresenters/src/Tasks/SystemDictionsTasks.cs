/*
 * Static entry points, tagged with Task and TaskScheduler attribute names, that open
 * system-dictionary editors and run organisation, form and Excel synchronisation jobs. Open tasks
 * that need a caption first look up a name or code inside a background handler. They then open the
 * presenter from the completion callback, and the two lambdas share the looked-up value through a
 * captured variable. Interactive sync tasks fill a two-column code/result protocol table while
 * looping over the chosen links, and show it as HTML after a successful run. Scheduled tasks check
 * the settings type and build a data source from the job's connection settings. They run the work
 * in a task background handler and report through a TaskState that the callbacks fill in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Allabex.ApplicationUpdateEx.DomainObjects;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using Allabex.Core.DomainControllers.Tasks.TaskSchedulerModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Utilities;
using Allabex.Meta.DomainObjects;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainModels;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainModels.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary._86N;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.DomainPresenters.Presenters.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.SvodArm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using static Allabex.Svod.Utils.Utils.DataSetUtils;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System.ServiceModel;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.DomainModels.Dictionary._86N;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SvodArm;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.RouteAgreement;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Svod.Views.UI.SvodArm;
using Allabex.WinCrypto;
using Allabex.Webservice.Lib.Client;
using System.Threading;
using Allabex.Core.AddinManager;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.EDS;
using Allabex.Svod.DomainPresenters.Presenters.EDS;
using Allabex.ApplicationUpdateEx.DomainModels;
using Allabex.WCF.Common;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Frame = Allabex.Core.Views.Abstract.Frame;
using Html = Allabex.Svod.Utils.Html;
using ResourceProvider = Allabex.Core.ResourceProvider;
using StringHelper = Allabex.Core.Utils.StringHelper;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Every member is static and keeps its state in locals and closures. The only shared value
    /// touched here is SvodApplication.CurrentUser, which the scheduled imports assign when it is
    /// null and the nomenclature import reads.
    /// </summary>
    public static class SystemDictionsTasks
    {
        /// <summary>
        /// Открыть организацию на редактирование О-20
        /// </summary>
        /// <param name="presenter">Презентер организации</param>
        /// <param name="dataSource">Источник организации</param>
        /// <param name="link">link организации в БД</param>
        /// <param name="code">Код организации</param>
        [Task("Svod.OpenOrganization")]
        public static void OpenOrganization(ISimplePresenter presenter, DataSource dataSource, int link, int? copyLink = null, string code = null)
        {
            // A zero link means nothing is selected, and the task opens nothing. Negative values
            // are not rejected here and take the new-record branch below. CreateOrganization and
            // CopyOrganization also call in with SvodConstants.GetFakeLink() as the link.
            if (link == 0)
                return;
            // The command lambda only resolves the caption; the presenter is resolved later in
            // OnCompleted. The two lambdas communicate through the captured parameter code, which
            // the command may overwrite.
            IBackgroundHandler bgHandler = BghBuilder.
                FromBackgroundCommand((IBackgroundHandler bgHandler, out dynamic result, object[] parameters) =>
                {
                    result = null;
                    // A caller-supplied code skips the database lookup and is used as the frame
                    // caption as given. Otherwise link 42 loads that organisation row and takes
                    // its CODE column, while link -1 gets the fixed new-organisation caption
                    // without any query.
                    if (string.IsNullOrEmpty(code))
                    {
                        if (link > 0)
                        {
                            var orgRow = LoadDataModel.GetDictOrganizations(bgHandler, link, null, new LoadDataContext(dataSource)).Rows.Cast<DataRow>().FirstOrDefault();
                            // The first row, if any, is checked for null. A missing row is logged
                            // and leaves the code empty, and the completion step then opens
                            // nothing.
                            if (orgRow != null)
                                code = orgRow["CODE"].ToString();
                            else
                                ErrorHelper.LogError(
                                    string.Format("Ошибка при чтении организации link={0}", link));
                        }
                        else
                            code = "Новая организация";
                    }
                    // The command returns true whether or not a row was found. The open is
                    // suppressed only through the empty code.
                    return true;
                }, Guid.NewGuid()).
            BGHandlerType(BGHandlerTypes.ViewBgStandard).
            OnCompleted((s2, e2) =>
                {
                        // Reads code as the command left it. An empty value means no caption was
                        // supplied and none could be loaded, so no frame is created.
                        if (!string.IsNullOrEmpty(code))

                        {
                            // The new frame follows the kind of the calling view. If the caller
                            // sits in a utility-control FrameContext, or its view context is
                            // exactly HostContainerContext, the organisation also opens as a
                            // utility control; the GetType comparison ignores subclasses. Any
                            // other context gets a main-control frame.
                            var frameContext = (presenter.ViewContext is FrameContext &&
                                                ((FrameContext)presenter.ViewContext).FrameType ==
                                                Frame.FrameType.UtilityControl) ||
                                               presenter.ViewContext.GetType() == typeof(HostContainerContext)
                                                   ? new FrameContext(Frame.FrameType.UtilityControl)
                                                   : new FrameContext(Frame.FrameType.MainControl);
                            // Link carries the record to open. CopyLink is filled only when
                            // CopyOrganization supplies a source organisation and stays null for
                            // plain open and create.
                            var ident = new OrganizationIdentifier() { Link = link, CopyLink = copyLink };

                            frameContext.FrameInfo = new FrameInfo() { Text = code };
                            DomainProvider.ResolvePresenter<OrganizationPresenter>(dataSource, ident, frameContext).BeginOpen();
                        }
                    
                }).
            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при открытии организации", e3)).
            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            // ExecuteOperation is reached only when the built handler reports ready. Otherwise the
            // task returns without any lookup, callback or message.
            if (bgHandler.IsReady)
                bgHandler.ExecuteOperation("Открытие организации");
        }

        /// <summary>
        /// Создать организацию
        /// </summary>
        /// <param name="presenter">Презентер организации</param>
        /// <param name="dataSource">Источник организации</param>
        [Task("Svod.CreateOrganization")]
        public static void CreateOrganization(ISimplePresenter presenter, DataSource dataSource)
        {
            // Delegates to OpenOrganization with a generated link and no copy source. The caption
            // and the frame choice therefore follow the same rules as opening an existing
            // organisation.
            OpenOrganization(presenter, dataSource, SvodConstants.GetFakeLink());
        }

        /// <summary>
        /// Создать организацию путем копированя
        /// </summary>
        /// <param name="presenter">Презентер организации</param>
        /// <param name="dataSource">Источник организации</param>
        [Task("Svod.CopyOrganization")]
        public static void CopyOrganization(ISimplePresenter presenter, DataSource dataSource, int link)
        {
            // Zero means no source organisation was chosen. The source link becomes CopyLink,
            // while the opened record itself gets a generated link.
            if (link == 0)
                return;
            OpenOrganization(presenter, dataSource, SvodConstants.GetFakeLink(), link);
        }

        /// <summary>
        /// Открыть организацию на просмотр О-21
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связак с записью в дерве организации</param>
        /// <param name="target_link">Связка с открываемой организацией</param>
        [Task("Svod.OpenOrganizationRequest")]
        public static void OpenOrganizationRequest(DataSource dataSource, int link, int target_link)
        {
            // Two links reach the presenter: target_link selects the organisation shown, and link,
            // stored as RequestLink, points at the tree record the request came from. No frame
            // context is passed, so the frame comes from the ResolvePresenter overload without
            // one.
            var ident = new OrganizationIdentifier();
            ident.Link = target_link;
            ident.RequestLink = link;
            var presenter = DomainProvider.ResolvePresenter<OrganizationPresenter>(dataSource, ident);
            presenter.BeginOpen();
        }

        /// <summary>
        /// Открыть синхронизацию с ОГС
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        [Task("Svod.OpenSyncOgsManual")]
        public static void OpenSyncOgsManual(DataSource dataSource)
        {
            // The presenter is resolved by the string id ID_SYNC_ORGANIZATION_OGS rather than by
            // an identifier object, and with no frame context.
            var presenter = DomainProvider.ResolvePresenter<OGSDictionaryEditPresenter>(dataSource, "ID_SYNC_ORGANIZATION_OGS");
            presenter.BeginOpen();
        }

        /// <summary>
        /// Открыть настройки синхронизации с БФТ
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="tasks">Описание задачи</param>
        [Task("Svod.OpenSyncSmartBudgetSettings")]
        public static void OpenSyncSmartBudgetSettings(DataSource dataSource, SvodTaskDescription tasks)
        {

            // Both flags start false, so a task description without these parameters passes false
            // for both.
            var showSettings = false;
            var execSync = false;

            // Keys are compared in lower case, so ShowSettings and showsettings mean the same.
            // Values go through Convert.ToBoolean, which accepts true or false in any letter case
            // and throws FormatException for anything else, such as 1 or yes, before the window
            // opens.
            foreach (var params1 in tasks.GetParams())
                switch (params1.Key.ToLower())
                {
                    case "showsettings":
                        showSettings = Convert.ToBoolean(params1.Value);
                        break;
                    case "execsync":
                        execSync = Convert.ToBoolean(params1.Value);
                        break;
                }
            // ObjectLink and ObjectType are fixed values; only the two parsed flags vary between
            // calls. The window always opens as a utility control.
            var ident = new SyncOptionsIdentifier
            {
                ObjectLink = 0,
                ObjectType = 1,
                ShowSettings = showSettings,
                ExecuteOnClose = execSync
            };
            var presenter = DomainProvider.ResolvePresenter<SyncOptionsPresenter>(dataSource, ident, new FrameContext(Frame.FrameType.UtilityControl));
            presenter.BeginOpen();
        }
        #region RouteAgreement

        /// <summary>
        /// Создать маршрут согласования
        /// </summary>
        /// <param name="dataSource">Источник маршрута</param>
        [Task("Svod.CreateRouteAgreement")]
        public static void CreateRouteList(DataSource dataSource)
        {
            // Creation needs no lookup. The route gets a generated link and a fixed new-route
            // caption, and the editor opens at once in a main-control frame.
            var identRouteAgreement = new RouteAgreementEditIdentifier() { RouteAgreementLink = SvodConstants.GetFakeLink() };
            RouteAgreementEditPresenter presenter = DomainProvider.ResolvePresenter<RouteAgreementEditPresenter>(dataSource, identRouteAgreement, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = "Новый маршрут" } });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Отркыть маршрут согласования
        /// </summary>
        /// <param name="dataSource">Источник маршрута</param>
        /// <param name="link">Связка с маршрутом</param>
        /// <param name="name">Наименование маршрута</param>
        [Task("Svod.OpenRouteAgreement")]
        public static void OpenRouteList(DataSource dataSource, int link, string name = null)
        {
            // Same two-phase pattern as OpenOrganization: a missing name is loaded from the NAME
            // column of the route description in the command, and the editor opens in OnCompleted
            // only when a name is known. No link value is rejected up front, so link 0 still
            // triggers a lookup.
            IBackgroundHandler bgHandler = BghBuilder.
                FromBackgroundCommand((IBackgroundHandler bgHandler, out dynamic result, object[] parameters) =>
                {
                    result = null;
                    if (string.IsNullOrEmpty(name))
                    {
                        var row = LoadDataModel.GetRouteAgreementDescription(bgHandler, link, new LoadDataContext(dataSource)).Rows.Cast<DataRow>().FirstOrDefault();
                        if (row != null)
                            name = row["NAME"].ToString();
                        else
                            ErrorHelper.LogError(string.Format("Ошибка при чтении маршрута согласования link={0}", link));
                    }
                    return true;
                }, Guid.NewGuid()).
            BGHandlerType(BGHandlerTypes.ViewBgStandard).
            OnCompleted((s2, e2) =>
            {
                // When no row was found, the name stays empty and nothing opens. The only trace is
                // the entry in the error log.
                if (!string.IsNullOrEmpty(name))
                {
                    var identRouteAgreement = new RouteAgreementEditIdentifier() { RouteAgreementLink = link };
                    RouteAgreementEditPresenter presenter = DomainProvider.ResolvePresenter<RouteAgreementEditPresenter>(dataSource, identRouteAgreement, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = name } });
                    presenter.BeginOpen();
                }
            }).
            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при открытии маршрута согласования", e3)).
            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            if (bgHandler.IsReady)
                bgHandler.ExecuteOperation("Открытие маршрута согласования");
        }

        /// <summary>
        /// Создать маршрут согласования путем копирования (Не создает новый маршрут согласования)
        /// </summary>
        /// <param name="dataSource">Источник маршрута</param>
        [Task("Svod.CopyRouteAgreement")]
        public static void CopyRouteList(DataSource dataSource, int link)
        {
            // Nothing is loaded or saved here. The presenter receives a generated
            // RouteAgreementLink, the source in CopyLink and the new-route caption.
            RouteAgreementEditPresenter presenter = DomainProvider.ResolvePresenter<RouteAgreementEditPresenter>(dataSource, new RouteAgreementEditIdentifier() { RouteAgreementLink = SvodConstants.GetFakeLink(), CopyLink = link }, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = "Новый маршрут" } });
            presenter.BeginOpen();
        }

        #endregion

        #region Planner

        /// <summary>
        /// Создать задачу планировщика
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        [Task("Svod.CreateReportPlan")]
        public static void CreateReportPlan(DataSource dataSource)
        {
            // Same create pattern for planner tasks: a generated ScheduleLink, a fixed new-task
            // caption and a main-control frame.
            var identScheduleEdit = new PlannerEditIdentifier { ScheduleLink = SvodConstants.GetFakeLink() };
            PlannerEditPresenter presenter = DomainProvider.ResolvePresenter<PlannerEditPresenter>(dataSource, identScheduleEdit, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = "Новая задача" } });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Создать задачу планировщика путем копирования
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        [Task("Svod.CopyReportPlan")]
        public static void CopyReportPlan(DataSource dataSource, int link)
        {
            // The copy keeps the source in CopyLink and gives the new task a generated
            // ScheduleLink, with the same new-task caption as CreateReportPlan.
            PlannerEditPresenter presenter = DomainProvider.ResolvePresenter<PlannerEditPresenter>(dataSource,
                new PlannerEditIdentifier()
                {
                    ScheduleLink = SvodConstants.GetFakeLink(),
                    CopyLink = link
                }, 
                new FrameContext(Frame.FrameType.MainControl)
                {
                    FrameInfo = new FrameInfo() { Text = "Новая задача" }
                });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Открыть задачу планирования (Мастер создания\ Редактирования задачи на отчет)
        /// </summary>
        /// <param name="dataSource">Источник</param>
        /// <param name="link">Связка с задачей</param>
        /// <param name="name">Наименование задачни</param>
        [Task("Svod.OpenReportPlan")]
        public static void OpenReportPlan(DataSource dataSource, int link, string name = null)
        {
            // The name comes from the first row of the schedule dictionary result. This lookup
            // checks the returned table for null and for zero rows, instead of taking
            // FirstOrDefault over its rows.
            IBackgroundHandler bgHandler = BghBuilder.
                FromBackgroundCommand((IBackgroundHandler bgHandler, out dynamic result, object[] parameters) =>
                {
                    result = null;
                    if (string.IsNullOrEmpty(name))
                    {
                        var rscData = LoadDataModel.GetScheduleDictionary(bgHandler, link, new LoadDataContext(dataSource));
                        if (rscData != null && rscData.Rows.Count > 0)
                        {
                            var row = rscData.Rows[0];
                            name = row["NAME"].ToString();
                        }
                        else
                            ErrorHelper.LogError(
                                string.Format("Ошибка при чтении задачи (режим \"Задачи\") link={0}", link));
                    }
                    return true;
                }, Guid.NewGuid()).
            BGHandlerType(BGHandlerTypes.ViewBgStandard).
            OnCompleted((s2, e2) =>
            {
                if (!string.IsNullOrEmpty(name))
                {
                    var identScheduleEdit = new PlannerEditIdentifier { ScheduleLink = link };
                    PlannerEditPresenter presenter = DomainProvider.ResolvePresenter<PlannerEditPresenter>(dataSource, identScheduleEdit, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = name } });
                    presenter.BeginOpen();
                }
            }).
            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении задачи (режим \"Задачи\")", e3)).
            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            if (bgHandler.IsReady)
                bgHandler.ExecuteOperation("Открытие настройки");
        }
        #endregion

        #region DataBaseSync

        /// <summary>
        /// Создать настройку (режим "Руководитель")
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        [Task("Svod.CreateSvodArm")]
        public static void CreateSvodArm(DataSource dataSource)
        {
            // Creates a settings record with a generated ArmLink and a fixed caption. No database
            // access happens before the presenter opens.
            var identSvodArmSetting = new SvodArmSettingsIdentifier() { ArmLink = SvodConstants.GetFakeLink() };
            SvodArmSettingsPresenter presenter = DomainProvider.ResolvePresenter<SvodArmSettingsPresenter>(dataSource, identSvodArmSetting, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = "Настройка" } });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Редактировать настройку (режим "Руководитель")
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка с настройкой</param>
        /// <param name="name">Наименование настройки</param>
        [Task("Svod.OpenSvodArm")]
        public static void OpenSvodArm(DataSource dataSource, int link, string name = null)
        {
            // When no name is given, NAME is read from the first row of the settings description.
            // A name passed by the caller is used directly as the caption, and the lookup is
            // skipped.
            IBackgroundHandler bgHandler = BghBuilder.
                FromBackgroundCommand((IBackgroundHandler bgHandler, out dynamic result, object[] parameters) =>
                {
                    result = null;
                    if (string.IsNullOrEmpty(name))
                    {
                        var svodArm = LoadDataModel.GetSvodArmDescription(bgHandler,
                                                                                  link,
                                                                                  new LoadDataContext(dataSource));
                        if (svodArm != null && svodArm.Rows.Count > 0)
                        {
                            name = svodArm.Rows[0]["NAME"].ToString();
                        }
                        else
                            ErrorHelper.LogError(
                                string.Format("Ошибка при чтении настройки (режим \"Руководитель\") link={0}", link));
                    }
                    return true;
                }, Guid.NewGuid()).
            BGHandlerType(BGHandlerTypes.ViewBgStandard).
            OnCompleted((s2, e2) =>
            {
                if (!string.IsNullOrEmpty(name))
                {
                    var identSvodArmSetting = new SvodArmSettingsIdentifier() { ArmLink = link };
                    SvodArmSettingsPresenter presenter = DomainProvider.ResolvePresenter<SvodArmSettingsPresenter>(dataSource, identSvodArmSetting, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = name } });
                    presenter.BeginOpen();
                }
            }).
            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении настройки (режим \"Руководитель\")", e3)).
            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            if (bgHandler.IsReady)
                bgHandler.ExecuteOperation("Открытие настройки");
        }

        /// <summary>
        /// Редактировать профиль синхронизации
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка с профилем</param>
        /// <param name="name">Наименование профиля</param>
        [Task("Svod.OpenDataBaseSyncProfile")]
        public static void OpenDataBaseSyncProfile(DataSource dataSource, int link, string name = null)
        {
            // The profile name is read with GetDBSyncProfileDescription, the same query
            // ExecuteDataBaseSync uses, and becomes the caption of the profile editor. A missing
            // row leaves the name empty, so nothing opens.
            IBackgroundHandler bgHandler = BghBuilder.
                FromBackgroundCommand((IBackgroundHandler bgHandler, out dynamic result, object[] parameters) =>
                {
                    result = null;
                    if (string.IsNullOrEmpty(name))
                    {
                        var svodArm = LoadDataModel.GetDBSyncProfileDescription(bgHandler,
                                                                                  link,
                                                                                  new LoadDataContext(dataSource));
                        if (svodArm != null && svodArm.Rows.Count > 0)
                        {
                            name = svodArm.Rows[0]["NAME"].ToString();
                        }
                        else
                            ErrorHelper.LogError(
                                string.Format("Ошибка при чтении настройки (режим \"Синхронизация БД\") link={0}", link));
                    }
                    return true;
                }, Guid.NewGuid()).
            BGHandlerType(BGHandlerTypes.ViewBgStandard).
            OnCompleted((s2, e2) =>
            {
                if (!string.IsNullOrEmpty(name))
                {
                        var identSyncProfile = new DataBaseSyncProfileIdentifier { SyncProfileLink = link };
                        var presenter = DomainProvider.ResolvePresenter<DataBaseSyncProfilePresenter>(
                            dataSource, identSyncProfile,
                            new FrameContext(Frame.FrameType.MainControl) {FrameInfo = new FrameInfo() {Text = name}});
                        presenter.BeginOpen();
                }
            }).
            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении настройки (режим \"Синхронизация БД\")", e3)).
            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            if (bgHandler.IsReady)
                bgHandler.ExecuteOperation("Открытие настройки");
        }

        /// <summary>
        /// Выполнить синхронизацию (режим "Синхронизация БД")
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка с профилем</param>
        /// <param name="name">Наименование профиля</param>
        [Task("Svod.ExecuteDataBaseSync")]
        public static void ExecuteDataBaseSync(DataSource dataSource, int link, string name = null)
        {
            // Resolves the profile name exactly as OpenDataBaseSyncProfile does. It then opens the
            // report selection for a sync run instead of the profile editor.
            IBackgroundHandler bgHandler = BghBuilder.
                FromBackgroundCommand((IBackgroundHandler bgHandler, out dynamic result, object[] parameters) =>
                {
                    result = null;
                    if (string.IsNullOrEmpty(name))
                    {
                        var svodArm = LoadDataModel.GetDBSyncProfileDescription(bgHandler,
                                                                                  link,
                                                                                  new LoadDataContext(dataSource));
                        if (svodArm != null && svodArm.Rows.Count > 0)
                        {
                            name = svodArm.Rows[0]["NAME"].ToString();
                        }
                        else
                            ErrorHelper.LogError(
                                string.Format("Ошибка при чтении настройки (режим \"Синхронизация БД\") link={0}", link));
                    }
                    return true;
                }, Guid.NewGuid()).
            BGHandlerType(BGHandlerTypes.ViewBgStandard).
            OnCompleted((s2, e2) =>
            {
                if (!string.IsNullOrEmpty(name))
                {
                        // The selection presenter receives the profile as a one-element
                        // ObjectLinks list. The caption wraps the name, so profile Main gives
                        // Синхронизация (Main), shown with the modes icon.
                        var identDataBaseSyncReports = new BaseDictionaryIdentifier
                        {
                            ObjectLinks = new List<int> { link }
                        };
                        var presenter = DomainProvider.ResolvePresenter<DataBaseSyncReportsSelectPresenter>(
                            dataSource, identDataBaseSyncReports,
                            new FrameContext(Frame.FrameType.MainControl)
                            {
                                FrameInfo = new FrameInfo()
                                {
                                    Text = string.Format("Синхронизация ({0})", name),
                                    Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("modes")
                                }
                            });
                        presenter.BeginOpen();
                }
            }).
            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при запуске синхронизации", e3)).
            Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            if (bgHandler.IsReady)
                bgHandler.ExecuteOperation("Запуск синхронизации");
        }

        /// <summary>
        /// Открыть результат синхорнизации
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка с результатом синхронизации</param>
        [Task("Svod.ShowSyncResult")]
        public static void ShowSyncResult(DataSource dataSource, int link)
        {
            // No lookup is needed here. The result link goes in as a one-element ObjectLinks list,
            // and the generic dictionary presenter resolved by the
            // ID_DICTIONARY_DB_SYNC_RESULT_VIEW id decides what is shown.
            var identSyncStatusView = new BaseDictionaryIdentifier
            {
                ObjectLinks = new List<int> { link }
            };
            //Отобразим результаты синхронизации
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(dataSource, "ID_DICTIONARY_DB_SYNC_RESULT_VIEW",
                 identSyncStatusView, new FrameContext(Frame.FrameType.MainControl) { FrameInfo = new FrameInfo() { Text = "Просмотр результатов синхронизации" } }).BeginOpen();
        }
        #endregion
       
        #region AdditionalTitle

        /// <summary>
        /// Установим дополнительный заголовок формы
        /// </summary>
        /// <param name="outcomeInfo">Форма</param>
        /// <param name="tasks">Описание задачи</param>
        [Task("Svod.SetAdditionalTitle")]
        public static void SetAdditionalTitle(BaseDictionaryModel outcomeInfo, SvodTaskDescription tasks)
        {
            // A null model is ignored. Otherwise the title comes from task parameters: tablenumber
            // and rownumber pick a row in the model's outcome data, template is a composite format
            // string, and fields lists column names of that row separated by the pipe character.
            if (outcomeInfo == null) return;

            var parameters = tasks.GetParams();
            int? tableNumber = null;
            int? rowNumber = null;
            string template = null;
            string fields = null;

            foreach (var param in parameters)
            {
                // Keys match case-insensitively, and unknown keys are skipped. Convert.ToInt32
                // throws FormatException when tablenumber or rownumber is not an integer, so the
                // task stops before any title is set.
                switch (param.Key.ToLower())
                {
                    case "tablenumber":
                        tableNumber = Convert.ToInt32(param.Value);
                        break;
                    case "rownumber":
                        rowNumber = Convert.ToInt32(param.Value);
                        break;
                    case "template":
                        template = param.Value;
                        break;
                    case "fields":
                        fields = param.Value;
                        break;
                }
            }

            // The row is used only when both numbers are given. If just one is given, the else
            // branch applies and the template becomes the title verbatim, placeholders included.
            if (tableNumber.HasValue && rowNumber.HasValue)
            {
                // Requires the outcome data and the model's own Data to exist, and both indexes to
                // be below the table and row counts. Otherwise the title is left unchanged even
                // when a template was supplied; for example, tablenumber 0 and rownumber 5 on a
                // three-row table set nothing.
                if (outcomeInfo.Outcome != null && outcomeInfo.Outcome.Data != null && outcomeInfo.Data != null &&
                    tableNumber.Value < outcomeInfo.Outcome.Data.Tables.Count &&
                    rowNumber.Value < outcomeInfo.Outcome.Data.Tables[tableNumber.Value].Rows.Count)
                {
                    DataRow row = outcomeInfo.Outcome.Data.Tables[tableNumber.Value].Rows[rowNumber.Value];

                    if (!string.IsNullOrEmpty(template))
                    {
                        if (string.IsNullOrEmpty(fields))
                            outcomeInfo.AdditionalTitle = template;
                        else
                        {
                            // Names that are not columns are dropped before formatting, so the
                            // placeholders refer to the remaining names in order. With fields
                            // NAME|PERIOD, template {0} ({1}) and a row holding Form1 and Q1, the
                            // title is Form1 (Q1). If PERIOD were not a column, only one argument
                            // would remain and string.Format would throw FormatException for {1}.
                            var fieldNames = fields.Split('|').Where(rf => row.Table.Columns.Contains(rf)).ToList();
                            var arrParams =
                                fieldNames.Select(rf => row[rf])
                                    .ToArray();
                            outcomeInfo.AdditionalTitle = string.Format(template, arrParams);
                        }
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(template))
                    outcomeInfo.AdditionalTitle = template;
            }
        }

        #endregion

        #region Protocol

        /// <summary>
        /// Добавить колонку в протокол и заполнит в случае если поле не пустое
        /// </summary>
        /// <param name="outcome"></param>
        /// <param name="tasks"></param>
        [Task("Svod.AddProtocolColumnByNotEmptyField")]
        public static void AddProtocolColumnByNotEmptyField(RelationalOutcome outcome, SvodTaskDescription tasks)
        {
            // Nothing happens for a null outcome, missing data or an empty DataSet. The task adds
            // a text column titled from columntitle and writes columntext into every row of the
            // chosen table whose checked field holds a value.
            if (outcome == null || outcome.Data == null || outcome.Data.Tables.Count == 0) return;

            var parameters = tasks.GetParams();
            int? tableNumber = null;

            //имя колонки
            string columnName = null;
            //заголовок колонки
            string columnTitle = null;
            //текст, которым нужно заполнить колонку
            string columnText = null;
            //поле таблицы с протоколом, которое проверяется на не пустоту
            string field = null;

            foreach (var param in parameters)
            {
                // Keys are matched in lower case. tablenumber must parse as an integer, or
                // Convert.ToInt32 throws before any column is added.
                switch (param.Key.ToLower())
                {
                    case "tablenumber":
                        tableNumber = Convert.ToInt32(param.Value);
                        break;
                    case "columnname":
                        columnName = param.Value;
                        break;
                    case "columntitle":
                        columnTitle = param.Value;
                        break;
                    case "columntext":
                        columnText = param.Value;
                        break;
                    case "field":
                        field = param.Value;
                        break;
                }
            }

            // Every parameter is required. A missing or empty name, title, text or field, a table
            // index not below the table count, or a field that is not a column of that table,
            // leaves the data untouched.
            if (tableNumber.HasValue && tableNumber.Value < outcome.Data.Tables.Count && !string.IsNullOrEmpty(columnName) && 
                !string.IsNullOrEmpty(columnText) && !string.IsNullOrEmpty(columnTitle) && !string.IsNullOrEmpty(field) &&
                outcome.Data.Tables[tableNumber.Value].Columns.Contains(field))
            {
                //Если колнки в таблице еще нет то мы ее добавляем в таблицу
                outcome.Data.Tables[tableNumber.Value].AddColumn(columnName, columnTitle, typeof(string));

                // Rows whose checked field is null, DBNull or empty keep their previous value in
                // the new column. With field MSG and columntext X, a row with MSG set to late gets
                // X, while a row with an empty MSG stays DBNull in a freshly added column.
                foreach (DataRow row in outcome.Data.Tables[tableNumber.Value].Rows)
                    if (!row[field].IsNullOrDBNullOrEmpty())
                        row[columnName] = columnText;

                // AcceptChanges commits the written values, so the rows carry no pending
                // modifications afterwards. It also commits any changes already pending in that
                // table from earlier steps.
                outcome.Data.Tables[tableNumber.Value].AcceptChanges();
            }
        }

        #endregion

        #region EDS

        /// <summary>
        /// Открыть схему ЭП
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка со схемой ЭП</param>
        /// <param name="name">Наименование схемы ЭП</param>
        [Task("Svod.OpenEdsSchema")]
        public static void OpenEdsSchema(DataSource dataSource, int link, string name = null)
        {
            // Opens an existing schema without a lookup. The caption is whatever name the caller
            // passed, null included.
            var ident = new EdsSchemaIdentifier
            {
                SchemaLink = link
            };
            var presenter = DomainProvider.ResolvePresenter<EdsSchemaPresenter>(dataSource,
                ident, new FrameContext(Frame.FrameType.MainControl)
                {
                    FrameInfo = new FrameInfo()
                    {
                        Text = name
                    }
                });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Создать схему ЭП
        /// </summary>
        [Task("Svod.CreateEdsSchema")]
        public static void CreateEdsSchema(DataSource dataSource)
        {
            // A new schema gets a generated SchemaLink and a fixed new-schema caption in a
            // main-control frame.
            var ident = new EdsSchemaIdentifier
            {
                SchemaLink = SvodConstants.GetFakeLink()
            };
            var presenter = DomainProvider.ResolvePresenter<EdsSchemaPresenter>(dataSource,
                ident, new FrameContext(Frame.FrameType.MainControl)
                {
                    FrameInfo = new FrameInfo()
                    {
                        Text = "Новая схема"
                    }
                });
            presenter.BeginOpen();
        }

        /// <summary>
        /// Копировать схему ЭП
        /// </summary>
        [Task("Svod.CopyEdsSchema")]
        public static void CopyEdsSchema(DataSource dataSource, int link)
        {
            // Unlike the other copy tasks in this class, this one keeps the source link as
            // SchemaLink and marks the copy with the CopySchema flag, instead of pairing a
            // generated link with CopyLink.
            var ident = new EdsSchemaIdentifier
            {
                SchemaLink = link,
                CopySchema = true
            };
            var presenter = DomainProvider.ResolvePresenter<EdsSchemaPresenter>(dataSource,
                ident, new FrameContext(Frame.FrameType.MainControl)
                {
                    FrameInfo = new FrameInfo()
                    {
                        Text = "Схема ЭП"
                    }
                });
            presenter.BeginOpen();
        }

        #endregion

        #region Statuses

        /// <summary>
        /// Настройки справочника статусов
        /// </summary>
        /// <param name="dataSource"></param>
        [Task("Svod.ShowStatusesNastr")]
        public static void ShowStatusesNastr(DataSource dataSource)
        {
            // The statuses settings presenter is resolved without an identifier, with only a
            // main-control frame and a fixed caption.
            var presenter = DomainProvider.ResolvePresenter<SavedFormStatusesDictionarySettingsPresenter>(dataSource,
                new FrameContext(Frame.FrameType.MainControl)
                {
                    FrameInfo = new FrameInfo()
                    {
                        Text = "Настройки справочника статусов"
                    }
                });
            presenter.BeginOpen();
        }

        #endregion

        #region DictionaryDatabaseEditPresenter

        /// <summary>
        /// Редактировать базу данных для сравнения отчетов на сервере бухучета
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка с базой данных</param>
        /// <param name="copyLink"></param>
        /// <param name="name">Имя базы данных для сравнения</param>
        [Task("Svod.EditDictionaryDatabase")]
        public static void EditDictionaryDatabase(DataSource dataSource, int link, int? copyLink = null, string name = null)
        {
            // Shared by edit, create and copy. Link is the record to open (a generated value for
            // new records), and CopyLink is the source to copy from, null unless
            // CopyDictionaryDatabase supplies it. Every frame gets the settings icon.
            var ident = new DictionaryDatabaseEditIdentifier()
            {
                Link = link,
                CopyLink = copyLink
            };
            var frameContext = new FrameContext(Frame.FrameType.MainControl)
            {
                FrameInfo = new FrameInfo()
                {
                    Text = name,
                    Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("settings")
                }
            };
            var presenter = DomainProvider.ResolvePresenter<DictionaryDatabaseEditPresenter>(dataSource,
                ident,
                frameContext);
            presenter.BeginOpen();
        }

        /// <summary>
        /// Создать базу данных для сравнения отчетов на сервере бухучета
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        [Task("Svod.CreateDictionaryDatabase")]
        public static void CreateDictionaryDatabase(DataSource dataSource)
        {
            // Creates through EditDictionaryDatabase with a generated link and the new-database
            // caption, leaving CopyLink null.
            EditDictionaryDatabase(dataSource,SvodConstants.GetFakeLink(), name: "Новая БД");
        }

        /// <summary>
        /// Копировать базу данных для сравнения отчетов на сервере бухучета
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="link">Связка с базой данных</param>
        /// <param name="name">Имя базы данных для сравнения</param>
        [Task("Svod.CopyDictionaryDatabase")]
        public static void CopyDictionaryDatabase(DataSource dataSource, int link, string name = null)
        {
            // The source link goes positionally into copyLink, while the record itself gets a
            // generated link and the fixed new-database caption.
            EditDictionaryDatabase(dataSource, SvodConstants.GetFakeLink(), link, "Новая БД");
        }
        #endregion
        #region SvodTemplates

        /// <summary>
        /// Opens the templates dictionary by its DICTIONARY_SVOD_TEMPLATES id as a utility control,
        /// on the data source of the calling outcome.
        /// </summary>
        [Task("Svod.OpenSvodTemplatesDict")]
        public static void OpenSvodTemplatesDict(IOutcomeInfo outcomeInfo)
        {
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(outcomeInfo.DataSource, "DICTIONARY_SVOD_TEMPLATES", new FrameContext(Frame.FrameType.UtilityControl)).BeginOpen();
        }

        /// <summary>
        /// Creates by delegating to EditSvodTemplate with a generated link and a fixed new-template
        /// caption, so the frame kind follows the calling view.
        /// </summary>
        [Task("Svod.CreateSvodTemplate")]
        public static void CreateSvodTemplate(ISimplePresenter presenter, DataSource dataSource)
        {
            EditSvodTemplate(presenter, dataSource, SvodConstants.GetFakeLink(), name: "Новый шаблон");
        }

        /// <summary>
        /// A zero link opens nothing. The frame kind mirrors the caller: a utility-control
        /// FrameContext, or a context of exactly the HostContainerContext type, yields a utility
        /// frame, and anything else a main frame. The dictionary icon is set on every frame, and
        /// the caption is the given name, possibly null.
        /// </summary>
        [Task("Svod.EditSvodTemplate")]
        public static void EditSvodTemplate(ISimplePresenter presenter, DataSource dataSource, int link, int? copyLink = null,
            string name = null)
        {
            if (link == 0)
                return;
            var frameContext =
                (presenter.ViewContext is FrameContext && ((FrameContext)presenter.ViewContext).FrameType == Frame.FrameType.UtilityControl) || presenter.ViewContext.GetType() == typeof(HostContainerContext)
                    ? new FrameContext(Frame.FrameType.UtilityControl)
                    : new FrameContext(Frame.FrameType.MainControl);

            frameContext.FrameInfo = new FrameInfo() { Text = name, Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("dict") };
            var ident = new SvodTemplateDictionaryEditIdentifier
            {
                Link = link,
                CopyLink = copyLink
            };
            var presenterResult = DomainProvider.ResolvePresenter<SvodTemplateDictionaryEditPresenter>(dataSource, ident, frameContext);

            presenterResult.BeginOpen();
        }
        /// <summary>
        /// Zero means no source template was chosen. Otherwise the source becomes CopyLink, and the
        /// new record gets a generated link with the new-template caption.
        /// </summary>
        [Task("Svod.CopySvodTemplate")]
        public static void CopySvodTemplate(ISimplePresenter presenter, DataSource dataSource, int link)
        {
            if (link == 0)
                return;
            EditSvodTemplate(presenter, dataSource, SvodConstants.GetFakeLink(), link, "Новый шаблон");
        }
        #endregion
        #region Мосэарк

        /// <summary>
        /// Импортировать номенклатуры мосэарка
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="tasks"></param>
        [Task("Svod.ImportNomenclaturesForMskEarc")]
        public static void ImportNomenclaturesForMskEarc(ISimplePresenter presenter, SvodTaskDescription tasks)
        {
            // toCurrentDB starts false and becomes true only through StringHelper.IsTrueString on
            // the parameter. Unless it is set, the imported rows are also saved into each external
            // data source of the current user.
            var taskParams = tasks.GetParams();
            var toCurrentDB = false;
            if (taskParams.ContainsKey("toCurrentDB"))
                 toCurrentDB = StringHelper.IsTrueString(taskParams["toCurrentDB"]);

            presenter.BeginBackgroundCommand("Импорт справочника",
                BghInViewContextBuilder.
                    FromBackgroundCommand((IBackgroundHandler bghandler, out dynamic result, object[] parameters) =>
                    {
                        // The service address is the calculated option MSK_EA_URL of the
                        // presenter's data source. An empty or malformed value makes
                        // WebRequest.Create throw, so the import stops before anything is sent or
                        // saved.
                        var serviceURL = LoadDataModel.GetCalculatedOptionsValues(bghandler,
                                                                                   new List<string>() { "MSK_EA_URL" },
                                                                                   new LoadDataContext(
                                                                                       presenter.DataSource)).
                                                       GetStringValue("MSK_EA_URL");

                        // A fixed SOAP envelope whose body holds only the getNomenclatures
                        // operation, with no arguments. The whole dictionary is requested on every
                        // import.
                        const string xmlBody =
                            @"<?xml version=""1.0""?>
<S:Envelope 
    xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/""
    xmlns:wsu=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd""
    xmlns:wsp=""http://www.w3.org/ns/ws-policy""
    xmlns:wsp1_2=""http://schemas.xmlsoap.org/ws/2004/09/policy""
    xmlns:wsam=""http://www.w3.org/2007/05/addressing/metadata""
    xmlns:soap=""http://schemas.xmlsoap.org/wsdl/soap/""
    xmlns:tns=""http://wslight.eas.ais/""
    xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
    xmlns=""http://schemas.xmlsoap.org/wsdl/"" >
<S:Header/>
        <S:Body>
            <tns:getNomenclatures/>
        </S:Body>
</S:Envelope>";

                        // The envelope is sent as an HTTP POST. The timeout of 3600000 ms is one
                        // hour, so a slow service can keep the background command waiting that
                        // long.
                        var request = WebRequest.Create(serviceURL);
                        request.Method = "POST";
                        request.Proxy = ServiceHelper.DefineProxy();
                        request.Timeout = 3600000;
                        request.ContentType = "text/xml;";

                        // ContentLength is the byte count of the UTF-8 encoding, not the character
                        // count. The two differ only when the body contains non-ASCII characters.
                        var bodyBytes = Encoding.UTF8.GetBytes(xmlBody);
                        request.ContentLength = bodyBytes.Length;

                        using (var stream = request.GetRequestStream(true))
                            stream.Write(bodyBytes, 0, bodyBytes.Length);

                        string resultStr;
                        // The whole response body is read as UTF-8 text before parsing. The nested
                        // using blocks dispose the reader, the stream and the response in reverse
                        // order of creation.
                        using (var response = request.GetResponse(true))
                            using (var rStream = response.GetResponseStream(true))
                                using (var reader = new StreamReader(rStream, Encoding.UTF8))
                                    resultStr = reader.ReadToEnd();

                        // An empty response skips parsing and saving, and the command still
                        // returns true.
                        if (!string.IsNullOrEmpty(resultStr))
                        {
                            // Setting XmlResolver to null stops XmlDocument from resolving
                            // external DTDs or entities while it loads the service response.
                            var xmlDoc = new XmlDocument { XmlResolver = null };
                            xmlDoc.LoadXml(resultStr);
                            // GetElementsByTagName matches the qualified name literally, prefix
                            // included, so the response must use the ns0 prefix for this element.
                            // Exactly one match is required; zero or several matches import
                            // nothing.
                            XmlNodeList nodes = xmlDoc.GetElementsByTagName("ns0:getNomenclaturesResponse");

                            if (nodes.Count == 1)
                            {
                                // The target table comes from the SVOD_NOMENCLATURE_MSKEARC_FORM
                                // entity. CreateSaveDataSet provides the DataSet whose first table
                                // receives the parsed rows.
                                var entity = SvodEntityManagerModel.GetEntity(bghandler, presenter.SimpleModel, "SVOD_NOMENCLATURE_MSKEARC_FORM");
                                var ds = entity.CreateSaveDataSet();

                                // Each child of the response element becomes one new row, and its
                                // own children fill the columns they are named after. Elements
                                // with no matching column are ignored, and empty text becomes
                                // DBNull; for instance <item><CODE>7</CODE><NAME/></item> gives
                                // CODE 7 and NAME DBNull.
                                foreach (XmlNode node in nodes[0].ChildNodes)
                                {
                                    DataRow newRow = ds.Tables[0].NewRow();
                                    foreach (XmlNode childNode in node.ChildNodes)
                                    {
                                        if (newRow.Table.Columns.Contains(childNode.Name))
                                            newRow[childNode.Name] = !string.IsNullOrEmpty(childNode.InnerText)
                                                                         ? (object)childNode.InnerText
                                                                         : DBNull.Value;
                                    }

                                    ds.Tables[0].Rows.Add(newRow);
                                }
                                // The whole set is saved first to the presenter's data source. The
                                // same DataSet and entity are then passed to each external source.
                                SaveDataModel.SaveEntity(bghandler, presenter.DataSource, ds, entity);
                                
                                // External sources are written only when toCurrentDB is false and
                                // the current user has them. The list comes from
                                // DictionaryDatabaseModel for the presenter's own connection.
                                if (!toCurrentDB && SvodApplication.CurrentUser.HasExternalDataSources)
                                {
                                    //Получим набор дополнительных соединений к организациями, подразделениями
                                    var dataSource = presenter.DataSource;
                                    var externalConnections = DictionaryDatabaseModel.GetExternalDataSourcesList(
                                        bghandler,
                                        dataSource,
                                        dataSource.Connection);
                                    foreach (var dataSourceExt in externalConnections)
                                        SaveDataModel.SaveEntity(bghandler, dataSourceExt, ds, entity);
                                }
                            }
                        }
                        
                        result = null;
                        return true;
                    }).
                    OnCompleted((s2, e2) =>
                    {
                        // Only a successful run reloads the presenter and shows the confirmation;
                        // any other completion state does nothing here.
                        if (e2 == CompleteState.Success)
                        {
                            presenter.BeginReload();
                            ChooseBox.Show("Справочник успешно импортирован", "Внимание");
                        }
                    }).
                    OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при импорте справочника номенклатур", e3)),
                    null);
        }

        /// <summary>
        /// Подготовим имя операции для загрузки данных из Мосэарк
        /// </summary>
        /// <param name="outcomeinfo"></param>
        /// <param name="presenter"></param>
        /// <param name="tasks"></param>
        [Task("Svod.ConfigureNomenclaturesForMskEarc")]
        public static void ConfigureNomenclaturesForMskEarc(BaseDictionaryModel outcomeinfo, ISimplePresenter presenter, SvodTaskDescription tasks)
        {
            // Finds the toolbar node whose Code is LOAD_CURRENT_DB and renames it to show which
            // server and database a load updates; server SRV and database SVOD give a name ending
            // in (обновить базу SRV.SVOD). Without such a node the toolbar is left as it is.
            var lblTodoAdd = outcomeinfo.EntityDescription.ToolbarsManager.AllChildren.Values.FirstOrDefault(node => node.Code.Equals("LOAD_CURRENT_DB"));
            if (lblTodoAdd != null)
                lblTodoAdd.Name = "Загрузить с сервиса (обновить базу " + outcomeinfo.DataSource.Connection.Server + "." + outcomeinfo.DataSource.Connection.DataBase + ")";
        }
        #endregion

        /// <summary>
        /// Runs the organisation-dictionary synchronisation for the given GUIDs in the background
        /// and shows the returned DataSet as a task protocol. ds is shared between the two lambdas
        /// and stays null, so no protocol appears, if the command ends before assigning it. The
        /// view must implement IBaseDictionaryView, or the cast throws.
        /// </summary>
        [Task("Svod.SynchronizeOrgDict")]
        public static void SynchronizeOrgDict(ISimplePresenter presenter, DataSource dataSource, List<Guid> guids)
        {
            DataSet ds = null;
            presenter.BeginBackgroundCommand("Синхронизация...",
                BghInViewContextBuilder.
                    FromBackgroundCommand((IBackgroundHandler bghandler, out dynamic result, object[] parameters) =>
                    {
                        ds = LoadFormDataModel.SynchronizeOrgDict(bghandler, dataSource, guids);
                        result = null;
                        return true;
                    }).
                    OnCompleted((s2, e2) =>
                    {
                        if (ds != null)
                            Tasks.ShowTaskProtocol(((IBaseDictionaryView)((ISimplePresenter)presenter).View),
                                ds, "Протокол синхронизации", "{DESCRIPTION}-{Сообщение}");
                    }).
                    OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации справочника организаций", e3)),
                    null);
        }
        #region ЦОД

        /// <summary>
        /// Синхронизация реквизитов организаций из ЕГРЮЛ
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="dataSource"></param>
        /// <param name="links"></param>
        [Task("Svod.SyncOrgsWithEGRUL")]
        public static void SyncOrgsWithEGRUL(ISimplePresenter presenter, DataSource dataSource, List<int> links)
        {
            // One protocol table is shared by all iterations. Each organisation appends its
            // code/result rows, and the table is rendered only after the whole loop.
            var protocol = new DataTable();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));
            presenter.BeginBackgroundCommand("Синхронизация...",
                                             BghInViewContextBuilder.
                                                 FromBackgroundCommand((IBackgroundHandler bghandler,
                                                                        out dynamic result,
                                                                        object[] parameters) =>
                                                 {
                                                     // Progress text counts from one, so three links show
                                                     // 1 из 3, 2 из 3 and 3 из 3. Organisations are
                                                     // processed in list order, and an exception on one
                                                     // leaves the later ones unprocessed.
                                                     for (int i = 0; i < links.Count; i++)
                                                     {
                                                         ModelUtils.ShowBgState(bghandler, 0,
                                                         string.Format("Синхронизация: {0} из {1}", i + 1, links.Count));
                                                         SyncOrgsWithEGRUL(bghandler, dataSource, links[i], protocol);
                                                     }
                                                     result = null;
                                                     return true;
                                                 }).
                                                 OnCompleted((s2, e2) =>
                                                 {
                                                     // The HTML protocol appears only after a successful
                                                     // run that produced at least one row, and only when
                                                     // the view is an IBaseSvodView. The dictionary maps
                                                     // the two column names to their display headers.
                                                     if (e2 == CompleteState.Success && protocol.Rows.Count > 0 && presenter.View is Views.UI.Abstract.IBaseSvodView)
                                                         ((Views.UI.Abstract.IBaseSvodView)presenter.View).ShowHtmlProtocol(Html.SvodHtmlProtocol
                                                             .GetHtmlProtocol(protocol,
                                                             new Dictionary<string, string> { { "code", "Код организации" }, { "result", "Результат синхронизации" } },
                                                             "Протокол синхронизации").ToString());
                                                 }).
                                                 OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации справочника организаций", e3)).
                                                 OnProgress(BaseSvodPresenterUtils.OnProgress),
                                             null);
        }

        /// <summary>
        /// Processes one organisation against EGRUL. Each normal return adds exactly one protocol
        /// row: missing INN, no registry data, updated fields, no change needed, or more than one
        /// candidate.
        /// </summary>
        private static void SyncOrgsWithEGRUL(IBackgroundHandler bghandler, DataSource dataSource, int link, DataTable protocol)
        {
            // The fields to copy are read from the ORG_EGRUL_FIELDS option on every call, once per
            // organisation.
            var checkedFields = LoadDataModel.GetCalculatedOptionsValues(bghandler, new List<string> { SvodOptionsModel.Path.ORG_EGRUL_FIELDS }, new LoadDataContext(dataSource)).
                GetCheckedFields(SvodOptionsModel.Path.ORG_EGRUL_FIELDS);

            // The organisation model is built with HideMessages set. Its HeaderRow then supplies
            // the code and inn used by the checks and by every protocol text.
            var orgModel = SimpleModelProvider.ResolveModel<OrganizationModel>(dataSource, new OrganizationIdentifier { Link = link, HideMessages = true });
            orgModel.Build(bghandler);

            if (orgModel.HeaderRow["inn"].IsNullOrDBNullOrEmpty())
            {
                protocol.Rows.Add(orgModel.HeaderRow["code"], "Не заполнен инн");
                return;
            }

            var dataTable = orgModel.GetDataFromEGRUL(bghandler);
            //Если данные не получены
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Нет данных для инн = {0}", orgModel.HeaderRow["inn"]));
                return;
            }

            List<string> compareResult;
            // A single registry row is applied directly. FillDataFromEgrul returns the names of
            // the fields it changed; the model is saved only when that list is non-empty, and the
            // names are listed in the protocol, for example Реквизиты организации обновлены:
            // name,kpp.
            if (dataTable.Rows.Count == 1)
            {
                compareResult = orgModel.FillDataFromEgrul(dataTable.Rows[0], checkedFields);
                if (compareResult.Any())
                {
                    orgModel.Save(bghandler);
                    protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Реквизиты организации обновлены: {0}", compareResult.ToString(",")));
                }
                else
                {
                    protocol.Rows.Add(orgModel.HeaderRow["code"], "Обновление не требуется");
                }
                return;
            }

            //Как результат возвращается несколько записей (?), то пробуем взять уникальный идентификатор ЕГРЮЛ:
            var uniqueIdentifierRow = orgModel.ReqTable.Select("name = 'Уникальный идентификатор ЕГРЮЛ'");
            // With several rows, the stored requisite named Уникальный идентификатор ЕГРЮЛ
            // decides. For example, three rows for one INN and a link_value of 512 select the row
            // whose link is 512, which is then applied like a single match.
            if (uniqueIdentifierRow.Length > 0 && !uniqueIdentifierRow[0]["link_value"].IsNullOrDBNullOrEmpty())
            {
                var uniqueValue = uniqueIdentifierRow[0]["link_value"];
                // The value is inserted into the filter unquoted, so it has to form a valid
                // DataTable expression operand. Registry rows without a link column match none.
                var selectedUidRow = dataTable.Columns.Contains("link") ? dataTable.Select(string.Format("link={0}", uniqueValue)) : new DataRow[0];
                if (selectedUidRow.Length > 0)
                {
                    compareResult = orgModel.FillDataFromEgrul(selectedUidRow[0], checkedFields);
                    if (compareResult.Any())
                    {
                        orgModel.Save(bghandler);
                        protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Реквизиты организации обновлены: {0}", compareResult.ToString(",")));
                    }
                    else
                    {
                        protocol.Rows.Add(orgModel.HeaderRow["code"], "Обновление не требуется");
                    }
                    return;
                }
                // The identifier is set but no registry row carries that link, so the outcome is
                // reported the same way as plain ambiguity.
                protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Найдено более 1 записи для инн = {0}", orgModel.HeaderRow["inn"]));
                return;
            }
            // A missing or empty identifier requisite leaves the ambiguity unresolved, and nothing
            // is saved.
            protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Найдено более 1 записи для инн = {0}", orgModel.HeaderRow["inn"]));
        }

        /// <summary>
        /// Синхронизация реквизитов организаций с ЕГРЮЛ
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="item"></param>
        [TaskScheduler("SyncOrgsWithEGRUL", "Синхронизация организаций с ЕГРЮЛ", "Синхронизация организаций с ЕГРЮЛ",
            new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettingsPresentable))]
        public static TaskState SyncOrgsWithEGRUL(ICustomTaskSettings settings, TaskNodeData item)
        {
            // Refuses to run in standard application mode or with settings that are not
            // ServerJobSettings, and then returns a Fatal state at once with a fixed message.
            // Otherwise the state is filled in by the handler callbacks.
            var taskState = new TaskState();
            //Проверяем настройки
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultType = TaskResultType.Fatal;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }

            var loadSettings = (ServerJobSettings)settings;
            var ds = new DataSet();
            // The protocol lives inside a DataSet so that the whole set can be passed to
            // SaveEGRULSyncResult after the loop.
            var protocol = ds.Tables.Add();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));

            var backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out dynamic result, object[] operationParameters) =>
                {
                    // The job connects with the server, database, user and decrypted password from
                    // its own settings, not with an interactive session's data source.
                    var dt = DataUtils.CreateDataSource(SvodConstants.GetFakeLink(), "dataSource", null, false,
                                                        loadSettings.ConnectionSettings.Server,
                                                        loadSettings.ConnectionSettings.DataBase,
                                                        loadSettings.ConnectionSettings.UserName,
                                                        loadSettings.DecryptedPassword);
                    // Only organisations flagged is_check_egrul = 1 are synchronised. The filter
                    // runs on the loaded table, and the links are copied into a list before the
                    // loop starts.
                    foreach (int i in LoadDataModel.GetDictOrganizations(bgHandler, null, context: new LoadDataContext(dt))
                        .Select("is_check_egrul = 1").Select(dr => Convert.ToInt32(dr["LINK_ORGANIZATION"])).ToList())
                    {
                        SyncOrgsWithEGRUL(bgHandler, dt, i, protocol);
                    }

                    // Nothing is saved when no organisation produced a protocol row.
                    if (protocol.Rows.Count > 0)
                        SaveDataModel.SaveEGRULSyncResult(bgHandler, dt, ds);
                    result = null;
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.TaskBgStandard)
                .OnCompleted((s2, e2) =>
                {
                    // CompleteState.Success maps to Success and Fail to Error. Any other
                    // completion state leaves ResultType at its default, while OnFailed sets Fatal
                    // and copies the exception message.
                    if (e2 == CompleteState.Success)
                        taskState.ResultType = TaskResultType.Success;
                    else if (e2 == CompleteState.Fail)
                        taskState.ResultType = TaskResultType.Error;
                })
                .OnFailed((s3, e3) =>
                {
                    taskState.ResultType = TaskResultType.Fatal;
                    taskState.ResultText = e3.Message;
                })
                .Build(
                new ViewContext { BGHandlerType = BGHandlerTypes.TaskBgStandard },
                    null);

            // The same taskState instance is returned, so the caller sees whatever the callbacks
            // have set on it. If the handler is not ready, nothing runs and the state keeps its
            // defaults.
            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation("Синхронизация организаций...");

            return taskState;
        }

        #endregion

        #region РУБП

        /// <summary>
        /// Синхронизация реквизитов организаций из реестра УБП
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="dataSource"></param>
        /// <param name="links"></param>
        [Task("Svod.SyncOrgsWithRUBP")]
        public static void SyncOrgsWithRUBP(ISimplePresenter presenter, DataSource dataSource, List<int> links)
        {
            // Same protocol layout as the EGRUL task. The UBP dictionary, the organisation list
            // and the options are loaded once before the loop and passed to every per-organisation
            // call, so the list length does not multiply those queries.
            var protocol = new DataTable();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));
            presenter.BeginBackgroundCommand("Синхронизация...",
                                             BghInViewContextBuilder.
                                                 FromBackgroundCommand((IBackgroundHandler bghandler,
                                                                        out dynamic result,
                                                                        object[] parameters) =>
                                                 {
                                                     var ubpModel =
                                                         SimpleModelProvider.ResolveModel<BaseDictionaryModel>(
                                                             dataSource, "EB_DICT_UBP", new BaseDictionaryIdentifier());
                                                     ubpModel.Build(bghandler);
                                                     // The first table of the built UBP dictionary is the
                                                     // lookup source for every organisation in the loop.
                                                     DataTable ubpTable = ubpModel.DataSet.Tables[0];
                                                     DataTable orgTable = LoadDataModel.GetDictOrganizations(bghandler,
                                                                                                             context: new LoadDataContext(dataSource));
                                                     var optionsData =
                                                         LoadDataModel.GetCalculatedOptionsValues(bghandler,
                                                                                                  new List<string>
                                                                                                      {
                                                                                                          SvodOptionsModel
                                                                                                              .Path
                                                                                                              .ORG_UBP_FIELDS,
                                                                                                          SvodOptionsModel
                                                                                                              .Path
                                                                                                              .ORG_UBP_HISTORY_ACTION
                                                                                                      },
                                                                                                  new LoadDataContext(
                                                                                                      dataSource));
                                                     var paramList = optionsData.GetCheckedFields(SvodOptionsModel.Path.ORG_UBP_FIELDS);
                                                     // History creation is on only when
                                                     // ORG_UBP_HISTORY_ACTION equals 1; any other number
                                                     // turns it off.
                                                     var createHistory = optionsData.GetNumericValue(SvodOptionsModel.Path.ORG_UBP_HISTORY_ACTION) == 1;

                                                     for (var i = 0; i < links.Count; i++)
                                                     {
                                                         ModelUtils.ShowBgState(bghandler, 0, string.Format("Синхронизация: {0} из {1}", i + 1, links.Count));
                                                         SyncOrgsWithRUBP(bghandler, dataSource, links[i], ubpTable, paramList, orgTable, protocol, createHistory);
                                                     }
                                                     result = null;
                                                     return true;
                                                 }).
                                                 OnCompleted((s2, e2) =>
                                                     {
                                                         // The null-conditional cast skips the protocol
                                                         // without a message when the view is not an
                                                         // IBaseSvodView.
                                                         if (e2 == CompleteState.Success && protocol.Rows.Count > 0)
                                                             (presenter.View as Views.UI.Abstract.IBaseSvodView)?.ShowHtmlProtocol(Html.SvodHtmlProtocol
                                                                     .GetHtmlProtocol(protocol,
                                                                     new Dictionary<string, string> { { "code", "Код организации" }, { "result", "Результат синхронизации" } },
                                                                     "Протокол синхронизации").ToString());
                                                     }).
                                                 OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации справочника организаций", e3)).
                                                 OnProgress(BaseSvodPresenterUtils.OnProgress),
                                             null);
        }

        /// <summary>
        /// Matches one organisation against the preloaded UBP table by INN and, when that is
        /// ambiguous, also by the organisation's code_eb. Each normal return adds exactly one
        /// protocol row.
        /// </summary>
        private static void SyncOrgsWithRUBP(IBackgroundHandler bghandler, DataSource dataSource, int link, DataTable ubpTable, List<string> ubpFields, DataTable orgTable, DataTable protocol, bool createHistory)
        {
            var orgModel = SimpleModelProvider.ResolveModel<OrganizationModel>(dataSource, new OrganizationIdentifier { Link = link, HideMessages = true });
            orgModel.Build(bghandler);
            if (orgModel.HeaderRow["inn"].IsNullOrDBNullOrEmpty())
            {
                protocol.Rows.Add(orgModel.HeaderRow["code"], "Не заполнен инн");
                return;
            }

            // The INN is placed inside single quotes in the DataTable filter expression, so the
            // match is a comparison against the INN column as text.
            var eBRows = ubpTable.Select(string.Format("INN = '{0}'", orgModel.HeaderRow["inn"]));
            if (eBRows.Length == 0)
            {
                protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Нет данных для инн = {0}", orgModel.HeaderRow["inn"]));
                return;
            }

            // Narrowing happens only when there are several matches and code_eb is filled. For
            // example, INN 7701 matching two rows with code_eb 0042 keeps the row whose CODE is
            // 0042; an empty code_eb keeps both rows for the check below.
            if (eBRows.Length > 1 && !orgModel.HeaderRow["code_eb"].IsNullOrDBNullOrEmpty())
                eBRows = ubpTable.Select(string.Format("INN = '{0}' AND CODE = '{1}'", orgModel.HeaderRow["inn"], orgModel.HeaderRow["code_eb"]));

            // After narrowing, any count other than one still counts as ambiguous and nothing is saved.
            if (eBRows.Length != 1)
            {
                protocol.Rows.Add(orgModel.HeaderRow["code"], string.Format("Найдено более 1 записи для инн = {0}", orgModel.HeaderRow["inn"]));
                return;
            }

            // Only the first row is used from here on. The checks above leave exactly one row.
            var data = eBRows[0].ToDictionary(false);

            // When UONAME is among the chosen fields, the founder is looked up in the organisation
            // list by CODE_EB equal to the row's uocode. Only a unique hit adds the founder link
            // and a name built from CODE and NAME, such as [001] Main school.
            if (ubpFields.Contains("UONAME") && data.ContainsKey("uocode") && !data["uocode"].IsNullOrDBNullOrEmpty())
            {
                DataRow[] rows = orgTable.Select(string.Format("CODE_EB = '{0}'", data["uocode"]));
                if (rows.Length == 1)
                {
                    data.Add("LINK_ORGANIZATION_FOUNDER", rows[0]["LINK_ORGANIZATION"]);
                    data.Add("FOUNDER_NAME", string.Format("[{0}] {1}", rows[0]["CODE"], rows[0]["NAME"]));
                }
            }

            // For OKVED, the full budget-organisation record is fetched by the UBP row's link,
            // which must hold a boxed int for the cast to succeed.
            if (ubpFields.Contains("OKVED") && data.ContainsKey("link") && !data["link"].IsNullOrDBNullOrEmpty())
            {
                var el = LoadDataModel.GetEBudgetOrganization(bghandler, (int)data["link"], new LoadDataContext(dataSource));
                // The activities are read from the second table, so a result with fewer than two
                // tables adds nothing. The first row with activitykind основной gives OKVED, and
                // the codes of all иной rows are joined with commas into OKVED_OTHER, for example
                // 85.11,85.12.
                if (el.Tables.Count > 1)
                {
                    var rows = el.Tables[1].Select("activitykind = 'основной'");
                    if (rows.Length > 0)
                        data.Add("OKVED", rows[0]["activitycode"]);

                    rows = el.Tables[1].Select("activitykind = 'иной'");
                    if (rows.Length > 0)
                        data.Add("OKVED_OTHER", rows.Select(r => r["activitycode"].ToString()).ToString(','));
                }
            }

            // FillDataFromUbp receives the raw row values plus any founder and OKVED entries added
            // above, together with the chosen fields and the history flag. Only a non-empty
            // returned list saves the model and is listed in the protocol.
            var compareResult = orgModel.FillDataFromUbp(data, ubpFields, createHistory);

            if (compareResult.Any())
            {
                orgModel.Save(bghandler);
                protocol.Rows.Add(orgModel.HeaderRow["code"], "Реквизиты организации обновлены: " + compareResult.ToString(","));
            }
            else
                protocol.Rows.Add(orgModel.HeaderRow["code"], "Обновление не требуется");
        }

        /// <summary>
        /// Синхронизация реквизитов организаций с реестром УБП
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="item"></param>
        [TaskScheduler("SyncOrgsWithRUBP", "Синхронизация организаций с реестром УБП", "Синхронизация организаций с реестром УБП",
            new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettingsPresentable))]
        public static TaskState SyncOrgsWithRUBP(ICustomTaskSettings settings, TaskNodeData item)
        {
            // Same guard and state handling as the scheduled EGRUL task; the protocol is stored
            // with SaveRUBPSyncResult.
            var taskState = new TaskState();
            //Проверяем настройки
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultType = TaskResultType.Fatal;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }

            var loadSettings = (ServerJobSettings)settings;
            var ds = new DataSet();
            var protocol = ds.Tables.Add();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));

            var backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out dynamic result, object[] operationParameters) =>
                {
                    // The data source is assembled directly from the job's ConnectionSettings
                    // object, and the decrypted password is assigned to that connection before any
                    // query runs.
                    var dt = new DataSource
                    {
                        Id = SvodConstants.GetFakeLink(),
                        Connection = loadSettings.ConnectionSettings,
                        Name = "dataSource",
                        ComplexId = null,
                        IsMain = false
                    };
                    dt.Connection.Password = loadSettings.DecryptedPassword;
                    var ubpModel =
                        SimpleModelProvider.ResolveModel<BaseDictionaryModel>(
                            dt, "EB_DICT_UBP", new BaseDictionaryIdentifier());
                    ubpModel.Build(bgHandler);
                    DataTable ubpTable = ubpModel.DataSet.Tables[0];
                    var orgTable = LoadDataModel.GetDictOrganizations(bgHandler,
                                                                        context: new LoadDataContext(dt));
                    var optionsData = LoadDataModel.GetCalculatedOptionsValues(bgHandler,
                        new List<string>
                                                                              {
                                                                                  SvodOptionsModel.Path.ORG_UBP_FIELDS,
                                                                                  SvodOptionsModel.Path.ORG_UBP_HISTORY_ACTION
                                                                              },
                        new LoadDataContext(dt));
                    var paramList = optionsData.GetCheckedFields(SvodOptionsModel.Path.ORG_UBP_FIELDS);
                    var createHistory = optionsData.GetNumericValue(SvodOptionsModel.Path.ORG_UBP_HISTORY_ACTION) == 1;
                    // Only organisations flagged is_check_rubp = 1 are processed. The full
                    // organisation table is still passed down for the founder lookup by CODE_EB.
                    foreach (int i in orgTable
                        .Select("is_check_rubp = 1").Select(dr => Convert.ToInt32(dr["LINK_ORGANIZATION"])).ToList())
                    {
                        SyncOrgsWithRUBP(bgHandler, dt, i, ubpTable, paramList, orgTable, protocol, createHistory);
                    }
                    if (protocol.Rows.Count > 0)
                        SaveDataModel.SaveRUBPSyncResult(bgHandler, dt, ds);
                    result = null;
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.TaskBgStandard)
                .OnCompleted((s2, e2) =>
                {
                    if (e2 == CompleteState.Success)
                        taskState.ResultType = TaskResultType.Success;
                    else if (e2 == CompleteState.Fail)
                        taskState.ResultType = TaskResultType.Error;
                })
                .OnFailed((s3, e3) =>
                {
                    taskState.ResultType = TaskResultType.Fatal;
                    taskState.ResultText = e3.Message;
                }).Build(
                    new ViewContext { BGHandlerType = BGHandlerTypes.TaskBgStandard },
                    null);

            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation("Синхронизация организаций...");

            return taskState;
        }
        #endregion

        #region БФТ

        /// <summary>
        /// Синхронизация реквизитов организаций с АИС УБП
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="dataSource"></param>
        /// <param name="links"></param>
        [Task("Svod.SyncOrgsWithBFT")]
        public static void SyncOrgsWithBFT(ISimplePresenter presenter, DataSource dataSource, List<int> links)
        {
            // These columns matter only until the command runs. The command replaces protocol with
            // the table returned by the model, and OnCompleted reads the variable through the
            // closure, so it shows the model's table.
            var protocol = new DataTable();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));
            presenter.BeginBackgroundCommand("Синхронизация...",
                                             BghInViewContextBuilder.
                                                 FromBackgroundCommand((IBackgroundHandler bghandler,
                                                                        out dynamic result,
                                                                        object[] parameters) =>
                                                 {
                                                     protocol = SyncOrgsWithBFT(bghandler, dataSource, links);

                                                     result = null;
                                                     return true;
                                                 }).
                                                 OnCompleted((s2, e2) =>
                                                 {
                                                     if (e2 == CompleteState.Success && protocol.Rows.Count > 0
                                                         && presenter.View is Views.UI.Abstract.IBaseSvodView)
                                                         ((Views.UI.Abstract.IBaseSvodView)presenter.View).ShowHtmlProtocol(Html.SvodHtmlProtocol
                                                             .GetHtmlProtocol(protocol,
                                                             new Dictionary<string, string> { { "code", "Код организации" }, { "result", "Результат синхронизации" } },
                                                             "Протокол синхронизации").ToString());
                                                 }).
                                                 OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации справочника организаций", e3)).
                                                 OnProgress(BaseSvodPresenterUtils.OnProgress),
                                             null);
        }

        /// <summary>
        /// The whole list goes to BFTImportOrgModel in one call. The model does the
        /// per-organisation work and returns the protocol table.
        /// </summary>
        private static DataTable SyncOrgsWithBFT(IBackgroundHandler bghandler, DataSource dataSource, List<int> links)
        {
            var orgModel = SimpleModelProvider.ResolveModel<Svod.DomainModels.EOD.BFT.BFTImportOrgModel>(dataSource);
            orgModel.Build(bghandler);
            return orgModel.SyncDataUBP(bghandler, links);
        }

        /// <summary>
        /// Period variant: no links or protocol pass through here, and the model alone decides
        /// which organisations SyncDataUBPPeriod covers.
        /// </summary>
        private static void SyncOrgsWithBFTPeriod(IBackgroundHandler bghandler, DataSource dataSource)
        {
            var orgModel = SimpleModelProvider.ResolveModel<Svod.DomainModels.EOD.BFT.BFTImportOrgModel>(dataSource);
            orgModel.Build(bghandler);
            orgModel.SyncDataUBPPeriod(bghandler);
        }

        /// <summary>
        /// Синхронизация реквизитов организаций с АИС УБП
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="item"></param>
        [TaskScheduler("SyncOrgsWithBFT", "Синхронизация организаций с АИС УБП", "Синхронизация организаций с АИС УБП",
            new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettingsPresentable))]
        public static TaskState SyncOrgsWithBFT(ICustomTaskSettings settings, TaskNodeData item)
        {
            // Scheduled full run. Every organisation in the dictionary is sent, without the flag
            // filter that the EGRUL and UBP jobs apply.
            var taskState = new TaskState();
            //Проверяем настройки
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultType = TaskResultType.Fatal;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }

            var loadSettings = (ServerJobSettings)settings;

            var ds = new DataSet();
            var protocol = ds.Tables.Add();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));

            var backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out dynamic result, object[] operationParameters) =>
                {
                    var dt = DataUtils.CreateDataSource(SvodConstants.GetFakeLink(), "dataSource", null, false,
                                                        loadSettings.ConnectionSettings.Server,
                                                        loadSettings.ConnectionSettings.DataBase,
                                                        loadSettings.ConnectionSettings.UserName,
                                                        loadSettings.DecryptedPassword);
                    //Формируем список организаций из свода для синхронизации
                    List<int> links = LoadDataModel.GetDictOrganizations(bgHandler, null,
                                                  context: new LoadDataContext(dt))
                                              .Select()
                                              .Select(dr => Convert.ToInt32(dr["LINK_ORGANIZATION"]))
                                              .ToList();

                    // An exception from the sync is logged at debug level with its message only,
                    // and the command returns false instead of throwing.
                    try
                    {
                        protocol = SyncOrgsWithBFT(bgHandler, dt, links);
                    }
                    catch (Exception e)
                    {
                        Loggers.Main.Debug(e.Message);
                        result = null;
                        return false;
                    }
                    result = null;
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.TaskBgStandard)
                .OnCompleted((s2, e2) =>
                {
                    if (e2 == CompleteState.Success)
                        taskState.ResultType = TaskResultType.Success;
                    else if (e2 == CompleteState.Fail)
                        taskState.ResultType = TaskResultType.Error;
                })
                .OnFailed((s3, e3) =>
                {

                    taskState.ResultType = TaskResultType.Fatal;
                    taskState.ResultText = e3.Message;
                }).Build(
                    new ViewContext { BGHandlerType = BGHandlerTypes.TaskBgStandard },
                    null);

            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation("Синхронизация организаций...");

            return taskState;
        }

        /// <summary>
        /// Синхронизация измененных организаций с АИС УБП
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="item"></param>
        [TaskScheduler("SyncOrgsWithBFTPeriod", "Синхронизация измененных организаций с АИС УБП", "Синхронизация измененных организаций с АИС УБП",
            new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettingsPresentable))]
        public static TaskState SyncOrgsWithBFTPeriod(ICustomTaskSettings settings, TaskNodeData item)
        {
            // Same guard as the other scheduled jobs. The work is delegated to
            // SyncOrgsWithBFTPeriod and no protocol is kept, and failures are logged together with
            // the exception before the message is copied into the state.
            var taskState = new TaskState();
            //Проверяем настройки
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultType = TaskResultType.Fatal;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }

            var loadSettings = (ServerJobSettings)settings;

            var backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out dynamic result, object[] operationParameters) =>
                {
                    var dt = DataUtils.CreateDataSource(SvodConstants.GetFakeLink(), "dataSource", null, false,
                        loadSettings.ConnectionSettings.Server,
                        loadSettings.ConnectionSettings.DataBase,
                        loadSettings.ConnectionSettings.UserName,
                        loadSettings.DecryptedPassword);
                    SyncOrgsWithBFTPeriod(bgHandler, dt);
                    result = null;
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.TaskBgStandard)
                .OnCompleted((s2, e2) =>
                {
                    if (e2 == CompleteState.Success)
                        taskState.ResultType = TaskResultType.Success;
                    else if (e2 == CompleteState.Fail)
                        taskState.ResultType = TaskResultType.Error;
                })
                .OnFailed((s3, e3) =>
                {
                    Loggers.Main.Debug("Ошибки при синхронизации измененных организаций с АИС УБП", e3);
                    taskState.ResultType = TaskResultType.Fatal;
                    taskState.ResultText = e3.Message;
                }).Build(
                    new ViewContext { BGHandlerType = BGHandlerTypes.TaskBgStandard },
                    null);

            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation("Синхронизация организаций...");

            return taskState;
        }
        #endregion
        /// <summary>
        /// Импорт Excel-файлов с использованием справочника автоматического импорта из Excel
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="item"></param>
        [TaskScheduler("ImportExcelFiles", "Импорт Excel-файлов", "Импорт Excel-файлов с использованием справочника автоматического импорта из Excel",
            new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettingsPresentable))]
        public static TaskState ImportExcelFiles(ICustomTaskSettings settings, TaskNodeData item)
        {
            // After the usual guard, SvodApplication.CurrentUser is set from this connection when
            // no user is set. The import then runs inside a try block that turns any exception
            // into a false result and a debug log entry.
            var taskState = new TaskState();
            //Проверяем настройки
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultType = TaskResultType.Fatal;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }

            var loadSettings = (ServerJobSettings)settings;

            var dsLog = new DataSet();
            var protocol = dsLog.Tables.Add();
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));

            var backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out dynamic result, object[] operationParameters) =>
                {
                    var dataSource = new DataSource
                    {
                        Id = SvodConstants.GetFakeLink(),
                        Connection = loadSettings.ConnectionSettings,
                        Name = "dataSource",
                        ComplexId = null,
                        IsMain = false
                    };

                    dataSource.Connection.Password = loadSettings.DecryptedPassword;

                    // The user link comes from GetUserLink on this connection, and a clone of the
                    // data source is kept as OriginalDataSource. A user that is already set is
                    // left untouched.
                    if (SvodApplication.CurrentUser == null)
                        SvodApplication.CurrentUser =
                            new SvodCurrentUser
                            {
                                UserLink = LoadDataModel.GetUserLink(bgHandler, new LoadDataContext(dataSource)),
                                OriginalDataSource = (DataSource) dataSource.Clone()
                            };

                    
                    try
                    {
                        ImportExcelFiles(bgHandler, dataSource);
                    }
                    catch (Exception e)
                    {
                        Loggers.Main.Debug(e.Message);
                        result = null;
                        return false;
                    }
                    result = null;
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.TaskBgStandard)
                .OnCompleted((s2, e2) =>
                {
                    if (e2 == CompleteState.Success)
                        taskState.ResultType = TaskResultType.Success;
                    else if (e2 == CompleteState.Fail)
                        taskState.ResultType = TaskResultType.Error;
                })
                .OnFailed((s3, e3) =>
                {

                    taskState.ResultType = TaskResultType.Fatal;
                    taskState.ResultText = e3.Message;
                }).Build(
                    new ViewContext { BGHandlerType = BGHandlerTypes.TaskBgStandard },
                    null);

            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation(null);

            return taskState;
        }


        /// <summary>
        /// Collects Excel files from the directories listed in the import settings and imports each
        /// one. Successful files are moved to the configured folder, and one log row per file is
        /// saved through dbo.RV_SAVE_EXCEL_IMPORT_LOG. Without the target folder option nothing is
        /// imported, and only a debug message names the missing setting.
        /// </summary>
        private static void ImportExcelFiles(IBackgroundHandler bgHandler, DataSource dataSource )
        {
            //Настройка каталога для перемещения
            var optionsData = LoadDataModel.GetCalculatedOptionsValues(bgHandler, new List<string> { SvodOptionsModel.Path.PATH_FOR_EXCEL_IMPORTED_FILES }, new LoadDataContext(dataSource));
            string folder = optionsData.GetStringValue(SvodOptionsModel.Path.PATH_FOR_EXCEL_IMPORTED_FILES);
            if (string.IsNullOrEmpty(folder))
            {
                Loggers.Main.Debug("Не указано значение настройки \"" + (ApplicationContext.Current as ApplicationContextState)?.AppTitle + "\\Электронный обмен\\Путь для сохранения импортированных Excel-файлов");
                return;
            }
            
            //таблица с протоколом
            var dsLog = new DataSet();
            // This three-column table is the payload of the SAVE_EXCEL_IMPORT_LOG save below.
            // LINK_SAVED_FORM stays DBNull for files that saved no form.
            var logTable = new DataTable("tabExcelImportLog");
            logTable.Columns.Add("LINK_SAVED_FORM", typeof(int));
            logTable.Columns.Add("protocol", typeof(string));
            logTable.Columns.Add("filename", typeof(string));
            dsLog.Tables.Add(logTable);

            // The settings model is taken from storage when it is already stored; otherwise it is
            // built once and stored. The TransformLog read for each file below comes from this
            // instance, whose storage entry is removed at the end of the run.
            var excelImportSettingsModel = SimpleModelProvider.ResolveModel<Svod.DomainModels.Dictionary.SystemDictions.ExcelImportSettingsModel>(dataSource, "EXCEL_IMPORT_SETTINGS");
            if (!excelImportSettingsModel.IsModelStored())
            {
                excelImportSettingsModel.Build(bgHandler);
                excelImportSettingsModel.Store();
            }
            var pathList = new List<string>();
            // Each settings row names a directory in PATH, and directories that do not exist are
            // skipped. Only the top level is listed. Three suffix checks are needed because .xls
            // does not match a name ending in .xlsx, and case is ignored, so REPORT.XLSX counts.
            foreach (DataRow row in excelImportSettingsModel.Data.Rows)
            {
                string path = row["PATH"].ToString();
                if (Directory.Exists(path))
                    pathList.AddRange(Directory.GetFiles(path).Where(file => file.EndsWith(".xlt", StringComparison.CurrentCultureIgnoreCase)
                                            || file.EndsWith(".xls", StringComparison.CurrentCultureIgnoreCase)
                                            || file.EndsWith(".xlsx", StringComparison.CurrentCultureIgnoreCase)));
            }
            // Distinct removes files found twice when two settings rows name the same directory
            // with identical path strings.
            pathList = pathList.Distinct().ToList();

            //Путь для временных файлов
            string tmpDir = Path.GetTempPath();

            // The user is set only when there is at least one file to import and no user is set
            // yet.
            if (pathList.Any() && SvodApplication.CurrentUser == null)
                SvodApplication.CurrentUser = new SvodCurrentUser
                {
                    UserLink = LoadDataModel.GetUserLink(bgHandler, new LoadDataContext(dataSource)),
                    OriginalDataSource = (DataSource)dataSource.Clone()
                };

            // Files are processed one by one in list order. An exception from any import stops the
            // loop, leaves the later files in place and skips saving the log.
            pathList.ForEach(file =>
            {
                // The import returns the saved form links and a protocol builder. Transformation
                // messages recorded in the settings model under this exact file path are
                // concatenated in order and placed before that protocol in the log row.
                var result = Allabex.Svod.DomainModels.EOD.SavedForm.SavedFormImportModel.ImportExcelFiles(dataSource, bgHandler, file, tmpDir);
                //Добавим в протокол
                DataRow rowLog = logTable.NewRow();
                //Сформируем общий протокол
                string replaceTransformLog = excelImportSettingsModel.TransformLog.Where(kv => kv.Key.Equals(file)).Aggregate(string.Empty, (current, keyValuePair) => (current + keyValuePair.Value));
                // A file counts as imported when at least one saved form link came back. Only the
                // first link goes into the log row, while the info log lists all of them, for
                // example 101,102.
                if (result.AllSavedSavedFormLinks != null && result.AllSavedSavedFormLinks.Count > 0)
                {
                    Loggers.Main.Info(string.Format("Успешный импорт файла - {0}  LSF - {1}", file, string.Join(",", result.AllSavedSavedFormLinks)));
                    rowLog["LINK_SAVED_FORM"] = result.AllSavedSavedFormLinks[0];

                    //Переместим обработанный файл в отдельный каталог
                    try
                    {
                        // The file keeps its name inside the target folder. File.Move throws when
                        // a file of that name already exists there; that failure is added to the
                        // file's protocol and does not stop the loop.
                        File.Move(file, Path.Combine(folder, Path.GetFileName(file) ?? throw new InvalidOperationException()));
                    }
                    catch (Exception ex)
                    {
                        Loggers.Main.Debug(ex.Message);
                        result.Protocol.AppendLine("Файл " + file + " не перемещен в " + folder + " по причине: " + ex.Message);
                    }
                }
                // Every file gets a log row, imported or not, holding the transform messages, a
                // newline and the import protocol.
                rowLog["filename"] = file;
                rowLog["protocol"] = replaceTransformLog + "\n" + result.Protocol;
                logTable.Rows.Add(rowLog);
            });
            //Сбросим кеширование, не нужно хранить историю трансформаций
            OutcomeInfoStorage.GetInstance(excelImportSettingsModel.Key).Remove(excelImportSettingsModel.Key);
            dsLog.AcceptChanges();
            //записываем протокол в БД
            SaveDataModel.SaveData(bgHandler, new SaveDataIdentifier() { EntityID = "SAVE_EXCEL_IMPORT_LOG", StoredProcedure = "dbo.RV_SAVE_EXCEL_IMPORT_LOG", SaveData = dsLog }, dataSource);
        }

        /// <summary>
        /// Синхронизация форм
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        [TaskScheduler("SyncAvailableForms", "Синхронизация форм", "Синхронизация форм с использованием справочника 'Настройки синхронизации форм'",
            new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettingsPresentable))]
        public static TaskState SyncAvailableForms(ICustomTaskSettings settings, TaskNodeData item)
        {
            // After the usual guard, the sync is driven by the SYNC_FORM_SETTINGS dictionary
            // model, with IsSyncFromPlanner set before Build. Messages that the model collects in
            // SyncResultList become the task's result text.
            var taskState = new TaskState();
            //Проверяем настройки
            if (ApplicationContext.Current.IsStandardMode || !(settings is ServerJobSettings))
            {
                taskState.ResultType = TaskResultType.Fatal;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }

            var syncSettings = (ServerJobSettings)settings;
            var hasSyncErrors = false;
            var backgroundHandler = BghBuilder.FromBackgroundCommand(
                (IBackgroundHandler bgHandler, out dynamic result, object[] operationParameters) =>
                {
                    //получим пользователя  
                    var dataSource = new DataSource
                    {
                        Id = SvodConstants.GetFakeLink(),
                        Connection = syncSettings.ConnectionSettings,
                        Name = "dataSource",
                        ComplexId = null,
                        IsMain = false
                    };

                    // The password and the current user are set up exactly as in the scheduled
                    // Excel import, before the model is built.
                    dataSource.Connection.Password = syncSettings.DecryptedPassword;
                    if (SvodApplication.CurrentUser == null)
                        SvodApplication.CurrentUser =
                            new SvodCurrentUser
                            {
                                UserLink = LoadDataModel.GetUserLink(bgHandler, new LoadDataContext(dataSource)),
                                OriginalDataSource = (DataSource)dataSource.Clone()
                            };
                    var syncFormDM = SimpleModelProvider.ResolveModel<SyncFormSettingsModel>(dataSource, "SYNC_FORM_SETTINGS", new BaseDictionaryIdentifier());
                    syncFormDM.IsSyncFromPlanner = true;
                    syncFormDM.Build(bgHandler);
                    syncFormDM.SyncForm(bgHandler);

                    result = null;
                    // Any message in SyncResultList marks the state Fatal with the messages joined
                    // by newlines. OnCompleted afterwards keeps Fatal on a successful run when
                    // such messages exist.
                    if ((syncFormDM != null) && ((syncFormDM.SyncResultList != null) && (syncFormDM.SyncResultList.Count > 0)))
                    {
                        taskState.ResultText = syncFormDM.SyncResultList.Aggregate((str1, str2) => str1 + "\n" + str2);
                        taskState.ResultType = TaskResultType.Fatal;
                        hasSyncErrors = true;
                    }
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.TaskBgStandard)
                .OnCompleted((s2, e2) =>
                {
                    // A Fail state replaces the Fatal set in the command with Error, but the
                    // joined messages stay as ResultText.
                    if (e2 == CompleteState.Success)
                        taskState.ResultType = hasSyncErrors ? TaskResultType.Fatal : TaskResultType.Success;
                    else if (e2 == CompleteState.Fail)
                        taskState.ResultType = TaskResultType.Error;
                })
                .OnFailed((s3, e3) =>
                {
                    taskState.ResultType = TaskResultType.Fatal;
                    taskState.ResultText = e3.Message;
                })
                .Build(
                new ViewContext { BGHandlerType = BGHandlerTypes.TaskBgStandard },
                    null);

            if (backgroundHandler.IsReady)
                backgroundHandler.ExecuteOperation("Синхронизация форм...");

            return taskState;
        }

    }
}
