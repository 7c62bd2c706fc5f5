/*
 * Runs report calculations (result calculation, auto-fill, consolidation, Svod, signing,
 * create-and-auto-fill) as background commands on a calling presenter. Most of them resolve a
 * ReportCalculationsModel from that presenter's DataSource; signing uses an EdsModel. Each method
 * keeps the model's result in a local variable that the background delegate writes and the
 * OnCompleted callback reads. The callback then shows a protocol, a table or a message box, and
 * reloads the task list or the calling presenter. The two KS checks work differently: they resolve
 * and open another instance of this presenter under a check-sum indent, and OnOpened reloads the
 * task list when such an instance opens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Webservice.Lib;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    /// <summary>
    /// Presenter for IReportCalculationsView over ReportCalculationsModel. Its only instance
    /// behaviour is OnOpened; the static methods act on whatever presenter is passed to them.
    /// </summary>
    public class ReportCalculationsPresenter : BaseSvodSimplePresenter<IReportCalculationsView, ReportCalculationsModel>
    {
	    /// <summary>
	    /// Category of the calling model, produced only by GetDescriptorType. It decides which
	    /// follow-up steps run after a background command completes.
	    /// </summary>
	    public enum DescriptorType
	    {
		    TaskList,
            Unknown,
            ImportList
	    }

        /// <summary>
        /// When this presenter is resolved under either check-sum indent, as CheckInsideKS and
        /// CheckOutsideKS do, the task list is reloaded in two-split view before the base opening
        /// runs. Any other entity ID goes straight to base.OnOpened.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            switch (SimpleModel.EntityID.Value)
            {
                case LogicalCheckIndents.CHECK_SUMS_DOCUMENT_INSIDE:
                case LogicalCheckIndents.CHECK_SUMS_BETWEEN_DOCUMENT:
                    ReportTaskListPresenter.Reload(DataSource, ViewShowMode.TwoSplittedView, true);
                    break;
            }

            base.OnOpened(viewState);
        }

        /// <summary>
        /// Calculates results for the given saved forms and tables in the background, and is the
        /// only command here that registers a progress handler. The descriptor type is taken before
        /// the command starts, so the completion branch follows the caller's model at call time.
        /// </summary>
        public static void CalculateResults(ISimplePresenter presenter, List<int> savedFormLinks, List<int> tableLinks, bool checkKs)
        {
	        var type = GetDescriptorType(presenter.SimpleModel);
	        var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(presenter.DataSource);

	        // Set inside the background delegate and read in OnCompleted. It stays null when the
	        // model returns no SaveResult, and then no protocol is shown.
	        SvodSaveResult calculationResult = null;

            presenter.BeginBackgroundCommand("Расчет итогов...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)delegate(IBackgroundHandler sender, out object result, object[] args)
                {
                    calculationResult = calculationModel.CalculateResults(sender, savedFormLinks, tableLinks).SaveResult;
                    result = null;
                    return true;
                }).
                OnCompleted((OnCompletedCommand)delegate
                {
                    // The protocol is shown only on a non-web client whose view implements
                    // IBaseSvodView, and only when a full save-result protocol exists.
                    if (calculationResult != null && calculationResult.FullSaveResultProtocol != null)
                    {
                        var svodView = presenter.View as IBaseSvodView;
                        if (svodView != null && !SvodApplication.IsWebClient)
                        {
                            svodView.ShowProtocol(calculationResult.FullSaveResultProtocol.Protocol.ToString());
                        }
                    }

		            switch (type)
		            {
			            case DescriptorType.TaskList:
				            if (!SvodApplication.IsWebClient)
				            {
                                // With checkKs, a task-list caller chains straight into the inside
                                // check-sum operation for the same saved forms instead of
                                // reloading. If that caller is not a ReportTaskListPresenter,
                                // neither a check nor a reload follows.
                                if (checkKs)
                                {
                                    if (presenter is ReportTaskListPresenter)
                                        ((ReportTaskListPresenter)(presenter)).BackgroundOperation(new ObjectGroupOperationEventArgs(presenter.SimpleModel) { ObjectLinks = savedFormLinks, OperationCode = LogicalCheckIndents.CHECK_SUMS_DOCUMENT_INSIDE });
                                }
                                else
                                {
                                    ReportTaskListPresenter.Reload(presenter.DataSource, true);
                                }
				            }

				            break;
		            }
                }).
                OnFailed((OnFailedCommand)delegate(object sender, Exception e)
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e.Message, e);
                }).
                OnProgress(BaseSvodPresenterUtils.OnProgress));
        }

        /// <summary>
        /// Auto-fills saved forms for one group, which is wrapped into a one-element list because
        /// the model takes a list. Completion shows either the output table as a protocol or a
        /// success message, never both. Task-list callers are reloaded in both cases.
        /// </summary>
        public static void AutoFill(ISimplePresenter presenter, List<int> savedFormLinks, int groupLink, bool clearForm, bool calcTotal)
        {
            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(presenter.DataSource);

            var type = GetDescriptorType(presenter.SimpleModel);
            DataTable autoFillResult = null;

            presenter.BeginBackgroundCommand("Автозаполнение формы...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)delegate(IBackgroundHandler bghandler, out object result, object[] args)
                {
                    SvodSaveResult calcRex = calculationModel.AutoFill(savedFormLinks, new List<int>() { groupLink }, clearForm, calcTotal);
                    autoFillResult = calcRex.ReportOutputTable;
                    result = calcRex;
                    return true;
                }).
                OnCompleted((OnCompletedCommand)delegate(object sender, CompleteState e)
                {
                    // Example: an output table with 3 rows clears the flag, so only the protocol
                    // path runs. If the view does not implement ICheckSumsCalculationShowProtocol,
                    // nothing is shown at all. An empty or null table keeps the flag and leads to
                    // the message box.
                    bool showChooseBoxFlag = true;
                    if (autoFillResult != null && autoFillResult.Rows.Count > 0)
                    {
                        showChooseBoxFlag = false;
                        var viewShowProtocol = presenter.View as ICheckSumsCalculationShowProtocol;
                        if (viewShowProtocol != null)
                        {
                            viewShowProtocol.ShowCheckSumsCalculationProtocol(autoFillResult);
                        }
                    }

                    switch (type)
                    {
                        case DescriptorType.TaskList:
                            ReportTaskListPresenter.Reload(presenter.DataSource, true);

                            break;
                    }
                    if (showChooseBoxFlag)
                    {
                        ChooseBox.Show("Автозаполнение успешно выполнено", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                    }
                }).
                OnFailed((OnFailedCommand)delegate(object sender, Exception e)
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e.Message, e);
                }));
        }

        /// <summary>
        /// Consolidates saved forms by the given rules. Completion does not inspect the value
        /// returned by the model: whenever OnCompleted runs, a task-list caller is reloaded and the
        /// success message is shown.
        /// </summary>
        public static void Consolidate(ISimplePresenter presenter, List<int> savedFormLinks, List<int> ruleLinks)
        {
            var type = GetDescriptorType(presenter.SimpleModel);
            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(presenter.DataSource);

            presenter.BeginBackgroundCommand("Консолидация формы...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)delegate(IBackgroundHandler bghandler, out object result, object[] args)
                {
                    result = calculationModel.Consolidate(savedFormLinks, ruleLinks);
                    return true;
                }).
                OnCompleted((OnCompletedCommand)delegate(object sender, CompleteState e)
                {
                    switch (type)
                    {
                        case DescriptorType.TaskList:
                            ReportTaskListPresenter.Reload(presenter.DataSource, true);

                            break;
                    }
                    ChooseBox.Show("Консолидация успешно выполнена", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                }).
                OnFailed((OnFailedCommand)delegate(object sender, Exception e)
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e.Message, e);
                }));
        }

        /// <summary>
        /// Opens a separate ReportCalculationsPresenter under the inside check-sum indent, carrying
        /// the selections, mode and protocol type in its identifier. Callers classified as Unknown
        /// get no action. Calculation is deferred only for web clients outside test mode.
        /// </summary>
        public static void CheckInsideKS(ISimplePresenter presenter, List<int> savedFormLinks, List<int> groupLinks, List<int> tableLinks, List<int> ruleLinks, CheckKSMode checkMode, KSProtocolType protocolType)
        {
	        var type = GetDescriptorType(presenter.SimpleModel);
	        switch (type)
	        {
		        case DescriptorType.TaskList:
                case DescriptorType.ImportList:
			        var contrKsPresenter = DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(presenter.DataSource, LogicalCheckIndents.CHECK_SUMS_DOCUMENT_INSIDE, new ReportCalculationsIdentifier()
				        {
					        DeferredCalculate = SvodApplication.IsWebClient && !SvodApplication.IsTestMode,
					        ActionType = ActionType.ControlDocumentInside,
					        FormsLinks = savedFormLinks,
                            ProtocolType = protocolType,
					        GroupsLinks = groupLinks,
					        CheckMode = checkMode,
                            RuleLinks = ruleLinks,
				        });

			        contrKsPresenter.BeginOpen();
			        break;
	        }
        }

        /// <summary>
        /// Unlike the inside check, this does not look at the caller's type and always opens a
        /// presenter under the between-document indent. The protocol type is fixed to Info, and
        /// calculation is deferred for any web client, including test mode.
        /// </summary>
        public static void CheckOutsideKS(ISimplePresenter presenter, List<int> savedFormLinks, List<int> groupLinks, List<int> ruleLinks, CheckKSMode checkMode)
        {
            var controlOutsidePresenter = DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(presenter.DataSource, LogicalCheckIndents.CHECK_SUMS_BETWEEN_DOCUMENT, new ReportCalculationsIdentifier()
            {
                DeferredCalculate = SvodApplication.IsWebClient,
                ActionType = ActionType.ControlDocumentOutside,
                FormsLinks = savedFormLinks,
                GroupsLinks = groupLinks,
			    ProtocolType = KSProtocolType.Info,
                CheckMode = checkMode,
                RuleLinks = ruleLinks
            });

            controlOutsidePresenter.BeginOpen();
        }

        /// <summary>
        /// Builds a Svod of saved forms in the background. On completion, it opens a results
        /// presenter whose view state carries the returned protocol, then refreshes the caller
        /// according to its model type.
        /// </summary>
        public static void Svod(ISimplePresenter presenter, ReportSvodType svodType, List<int> savedFormLinks, List<int> formLinks, List<int> budgetLinks, List<int> tableLinks, List<int> columnLinks, bool calculateResults, DataTable attributes, int year, int periodType, int periodNumber, int? savedFormLink, bool overwrite, int? changeStatusNastr)
        {
            SvodSaveResult saveResult = null;
            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(presenter.DataSource);

            // Holds only the Svod action type. The results presenter is resolved from it without a
            // check-sum indent, unlike the KS check methods.
            var calculationsIdentifier = new ReportCalculationsIdentifier() { ActionType = ActionType.Svod };

            presenter.BeginBackgroundCommand("Свод форм...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                    {
                        result = null;
						// FrpChangeStutusRnr reaches the model as SavedForm; every other svodType
						// is passed through unchanged.
						ReportSvodType reportSvodType = svodType == ReportSvodType.FrpChangeStutusRnr ? ReportSvodType.SavedForm : svodType;
                        // The model's argument order differs from this method's: budgetLinks comes
                        // after columnLinks, and calculateResults comes after periodNumber. Keep
                        // that mapping when changing either signature.
                        saveResult = calculationModel.Svod(reportSvodType, 
                                                           savedFormLinks, 
                                                           formLinks, 
                                                           tableLinks, 
                                                           columnLinks, 
                                                           budgetLinks, 
                                                           attributes, 
                                                           year, 
                                                           periodType, 
                                                           periodNumber, 
                                                           calculateResults, 
                                                           savedFormLink,
                                                           overwrite,
                                                           changeStatusNastr);
                        return true;
                    }).
                OnCompleted((OnCompletedCommand)((sender, completeState) =>
                {
                    // A null result ends completion without opening the protocol presenter or
                    // refreshing the caller.
                    if (saveResult == null)
                    {
                        return;
                    }

                    var controlOutsidePresenter = DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(presenter.DataSource, calculationsIdentifier);
                    controlOutsidePresenter.BeginOpen(new ReportCalculationsViewState() {Protocol = saveResult.Protocol});

                    // Task-list models get a two-split task-list reload, and ReportModel2 callers
                    // reload themselves. Callers with any other model are not refreshed.
                    if (presenter.SimpleModel is ReportTaskListModel)
                    {
                        ReportTaskListPresenter.Reload(presenter.DataSource, ViewShowMode.TwoSplittedView, true);
                    }
                    else if (presenter.SimpleModel is ReportModel2)
                    {
                        presenter.BeginReload();
                    }
                })).
                OnFailed((OnFailedCommand)((s, e) =>
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e.Message, e);
                })));
        }

        /// <summary>
        /// Подпись
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="dt"></param>
        public static void SignReports(ISimplePresenter presenter, DataTable dt)
        {
            // Signs the reports described by the table through EdsModel. Unlike the other
            // commands, the model is resolved inside the background delegate rather than before
            // the command starts.
            SvodSaveResult resultDs = null;

            presenter.BeginBackgroundCommand("Подпись отчетов...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                {
                    result = null;
                    var identitymodel = SimpleModelProvider.ResolveModel<EdsModel>(presenter.DataSource);
                    resultDs = identitymodel.SignData(dt);
                    return true;
                }).
                OnCompleted((OnCompletedCommand)((s, e) =>
                {
                    // A non-empty protocol takes precedence, and the Errors table is consulted
                    // only when the protocol is null, DBNull or empty. The task list is reloaded
                    // after either branch, and also when neither applies.
                    if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(resultDs.Protocol))
                    {//показать результат проверки
                        var svodView = presenter.View as IShowProtocol;
                        if (svodView != null)
                        {
                            svodView.ShowProtocol(resultDs.Protocol);
                        }
                    }
                    else if (resultDs.OutputDataSet.Tables.Contains("Errors"))
                    {//показать ошибки 
                        DataTable errtabl = resultDs.OutputDataSet.Tables["Errors"];
                        if (errtabl.Rows.Count > 0)
                        {
                            var svodView = presenter.View as IBaseSvodView;
                            if (svodView != null)
                            {
                                // The dictionary maps the error table's column names to the
                                // captions shown in the grid; the last argument is the table's
                                // title.
                                svodView.ShowTable(errtabl, new Dictionary<string, string>() { 
                                    { "SAVED_FORM_NAME", "Форма" },
                                    { "LEVEL_NAME", "Уровень ЭП" },
                                    { "SERT_NAME", "Имя сертификата" },
                                    { "ERROR", "Ошибка" } }, "Отсутсвует сертификат");
                            }
                        }
                    }
                    ReportTaskListPresenter.Reload(presenter.DataSource, true);
                })).
                OnFailed((OnFailedCommand)((s, e) =>
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e.Message, e);
                })));
        }

        /// <summary>
        /// Checks in order: task-list models, or any caller when the application runs as a web
        /// service, count as TaskList; then the import model counts as ImportList. Example: a
        /// SavedFormImportModel2 caller inside a web service yields TaskList, because the first
        /// test already matches. That caller then gets task-list reloads after calculations.
        /// </summary>
        private static DescriptorType GetDescriptorType(object outcomeInfo)
        {
            if (outcomeInfo is ReportTaskListModel || outcomeInfo is ReportTaskListCheckModel2 || ApplicationContext.Current.ApplicationType == ApplicationType.WebService)
            {
                return DescriptorType.TaskList;
            }
            if (outcomeInfo is SavedFormImportModel2)
            {
                return DescriptorType.ImportList;
            }
            return DescriptorType.Unknown;
        }

        /// <summary>
        /// создание и автозаполнение для объектов 413
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="dickList"></param>
        public static void CreateAndAutoFill(ISimplePresenter presenter, DictionaryList dickList)
        {
            SvodSaveResult saveResult = null;
            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(presenter.DataSource);
            presenter.BeginBackgroundCommand("Создание и автозаполнение...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                {
                    result = null;
                    saveResult = calculationModel.CreateAndAutofill(dickList);
                    return true;
                }).
                OnCompleted((OnCompletedCommand)((sender, completeState) =>
                {
                    if (saveResult == null)
                    {
                        return;
                    }
                    ChooseBox.Show("Автозаполнение успешно выполнено", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);

                    if (presenter.SimpleModel is ReportTaskListModel)
                    {
                        ReportTaskListPresenter.Reload(presenter.DataSource, ViewShowMode.TwoSplittedView, true);
                    }
                    else if (presenter.SimpleModel is ReportModel2)
                    {
                        presenter.BeginReload();
                    }
                })).
                OnFailed((OnFailedCommand)((s, e) =>
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e.Message, e);
                })));
        }
    }
}
