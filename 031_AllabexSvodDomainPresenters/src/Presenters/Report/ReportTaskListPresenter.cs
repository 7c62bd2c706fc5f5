/*
 * Handles the report task list view's events: opening, copying, signing and unsigning saved report
 * forms; opening import, batch export, check-sum editing and cached reports; and loading the
 * budget, organization, rights and form-table data the view asks for. Most handlers do their slow
 * work inside BeginBackgroundCommand. Its first delegate does the work, and its OnCompleted and
 * OnFailed callbacks show results or errors. Values pass between these delegates through captured
 * locals, the event args or the model. Loaders that go to the background call
 * TryFreezeNavigationPresenter first and call TryUnFreezeNavigationPresenter on both completion
 * and failure. When IsInThread is already true, they fill the event args synchronously instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.ViewStates;
using DomainProvider = Allabex.Core.DomainControllers.Abstract.SimplePresenters.DomainProvider;
using ReportViewState = Allabex.Svod.Views.ViewStates.ReportViewState;
using Allabex.Webservice.Lib;
using WebServiceMethods = Allabex.Svod.Utils.Constants.WebServiceMethods;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    [KnownModelType(typeof(ReportTaskListModel))]
    [KnownViewType(typeof(IReportTaskListView))]
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {
        /// <summary>
        /// Opens a brand-new report instance from a description. The identifier combines the links,
        /// the exclusivity flag and a Period built from the period type cast to int, the period
        /// number and the year. Being static, it needs only a data source and the description.
        /// </summary>
        public static void OnOpenNewReport(DataSource dataSource, NewReportDescription args)
        {
            //INSTANCE ОТЧЕТА
            var savedFormId = new ReportIdentifier2()
            {
                SavedFormLink = args.SavedFormLink,
                TaskLink = args.TaskLink,
                FormLink = args.FormLink,
                CopyLink = args.LinkCopyFrom,
                IsExclusive = args.Exclusive,
                Period = new DomainObjects.Items.Period((int) args.PeriodType, args.PeriodNumber, args.Year),
                BudgetLink = args.BudgetLink,
                OrganizationLink = args.OrganizationLink
            };
            // ViewShowMode.ShowWindow puts the report in its own child window, titled with the
            // prefix text followed by args.FormCode.
            var savedFormPresenter = DomainProvider.ResolvePresenter<ReportPresenter2>(dataSource,
                savedFormId,
                new FrameContext(FrameType.Child)
                    {
                        FrameInfo = new FrameInfo()
                            {
                                Text = "Форма: " + args.FormCode
                            },
                        ViewShowMode = ViewShowMode.ShowWindow
                    });

            // The view state repeats the budget, organization, form and period values, including
            // codes and names, so the opened report receives them with the identifier.
            savedFormPresenter.BeginOpen(new ReportViewState()
                {
                    TableLink = args.TableLink,
                    BudgetHierarchyLink = args.BudgetHierarchyLink,
                    SvodType = args.SvodType,
                    BudgetLink = args.BudgetLink,
                    BudgetTypeLink = args.BudgetTypeLink,
                    BudgetCode = args.BudgetCode,
                    BudgetName = args.BudgetName,
                    OrganizationLink = args.OrganizationLink,
                    OrganizationCode = args.OrganizationCode,
                    OrganizationName = args.OrganizationName,
                    OrganizationNameShort = args.OrganizationNameShort,
                    PeriodType = args.PeriodType,
                    PeriodNumber = args.PeriodNumber,
                    Year = args.Year,
                    FormLink = args.FormLink,
                    FormCode = args.FormCode,
                    Attributes = args.Attributes
                });
        }
        /// <summary>
        /// Instance handler for the view's open request. It looks up the task row for the saved
        /// form link and stops silently when there is none, or with a warning box when IS_READ is
        /// false. Non-exclusive opening goes straight to the static overload, while exclusive
        /// opening first runs a server command in the background.
        /// </summary>
        private void OnOpenReport2(IReportTaskListView sender, OpenReportEventArgs2 args)
        {
            //Из полученного флага определяем способ открытия - в отдельном окне потока или пул потоков
            var savedFormLink = args.SavedFormLink;
            var row = SimpleModel.GetTaskRowBySavedFormLink(savedFormLink);
            if (row == null)
                return;

            // IS_READ is cast directly to bool, so the task row must hold a boolean in that
            // column.
            if (!(bool)row["IS_READ"])
            {
                ChooseBox.Show("Нет прав на просмотр отчета", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (args.Exclusive)
            {
                // Both locals are captured by the background delegates: the work delegate writes
                // them and OnCompleted reads them, carrying the server answer to the dialog step.
                var showInOtherThreadResult = false;
                var resultMessage = string.Empty;
               
                // Exclusive opening asks the server first, through the command the event args
                // carry. When the result pack sets the "message" flag, the server's message is
                // shown and the report opens only on "Yes"; otherwise it opens at once.
                BeginBackgroundCommand("Подготовка к открытию...", new BackgroundHandlerInViewContextBuilder((s2, e2) =>
                    {
                        // The method name and parameter pack come from the event args, so the view
                        // decides which server command runs before an exclusive open.
                        var command0 = this.BuildCommand(args.AfterPackParametersMethod, args.AfterPackParametersPack);

                        command0.Execute();

                        var result0 = command0.ResultPack;

                        // The casts require the result pack to hold a bool under "message" and a
                        // string under "result1".
                        showInOtherThreadResult = (bool)result0["message"];
                        resultMessage = (string)result0["result1"];
                    }).OnCompleted((s1, e1) =>
                        {
                            // Example: the flag is true and the user answers No, so the handler
                            // returns and nothing opens. If the flag is false, the &&
                            // short-circuits and the dialog is never shown.
                            if (showInOtherThreadResult && ChooseBox.Show(resultMessage, Resource.SvodName, ChooseBoxButtons.YesNo, ChooseIcons.Warning) != ChooseBoxDialogResult.Yes)
                            {
                                return;
                            }

                            // Calls the static overload rather than this handler, so the rights
                            // check and the exclusivity step do not run a second time.
                            OnOpenReport2(args);
                        }).OnFailed((s3, e3) =>
                            {
                                ErrorHelper.ShowAndLogError(e3.Message, e3);
                            }));
            }
            else
                OnOpenReport2(args);
        }
        /// <summary>
        /// Opens an existing saved form by its link and exclusivity flag only, resolved against
        /// args.OutcomeInfo.DataSource with no frame context. The view state carries just the table
        /// link and the budget hierarchy link from the event's own view state.
        /// </summary>
        public static void OnOpenReport2(OpenReportEventArgs2 args)
        {
            var savedFormPresenter = DomainProvider.ResolvePresenter<ReportPresenter2>(args.OutcomeInfo.DataSource,
            new ReportIdentifier2()
            {
                SavedFormLink = args.SavedFormLink,
                                       IsExclusive = args.Exclusive
                                   });
            savedFormPresenter.BeginOpen(new ReportViewState(
                )
            {
                TableLink = args.TableLink,
                BudgetHierarchyLink = args.ViewState.BudgetHierarchyLink
            });
        }
        /// <summary>
        /// Turns the copy request into a string-keyed parameter dictionary (year, form code,
        /// period, task period type, active links, form link) and passes it to NewReport with the
        /// link of the saved form being copied.
        /// </summary>
        public void OnCopyReport(IReportTaskListView sender, CopyReportEventArgs args)
        {
            var reportParameters = new SerializableDictionary<string>
                {
                    {"YEAR", args.Year},
                    {"CODE", args.FormCode},
                    {"PERIOD_TYPE", args.PeriodType},
                    {"PERIOD_NUMBER", args.PeriodNumber},
                    {"TASK_PERIOD_TYPE", args.TaskPeriodType},
                    {"ACTIVE_LINKS", args.ActiveLinks},
                    {"LINK_FORM", args.LinkForm},
                };
            NewReport(reportParameters, args.LinkSavedForm);
        }

        /// <summary>
        /// Each call gets a fresh ShortGuid in its identifier, so repeated import requests carry
        /// distinct identifiers.
        /// </summary>
        private void OnImport(IBaseImportView sender, BaseSvodImportEventArgs args)
        {
            var presenter = this.ResolveSimplePresenter<SavedFormImportPresenter2>(new SavedFormImportIdentifier { Guid = ShortGuid.NewGuid() },
                                                            new FrameContext(FrameType.Child)); //не модально, чтобы можно было работать с представлениями, но не пересекаться
            presenter.BeginOpen();
        }

        private void OnOpenReminder(IReportTaskListView sender, OpenReportReminderEventArgs args)
        {
        }
        /// <summary>
        /// The node activation request is ignored when no navigation view is attached.
        /// </summary>
        private void OnActivateNode(IReportTaskListView sender, ActivateNavigationNodeEventArgs args)
        {
            if (NavigationView != null)
                NavigationView.ActivateNodeWithLink(args.NodeLink);
        }

        /// <summary>
        /// The model's task list cache is cleared before Reload runs on this presenter's data
        /// source.
        /// </summary>
        public void OnReloadTaskList(IReportTaskListView sender, ReloadTaskListvEventArgs args)
        {
            SimpleModel.ClearTaskListCache();
            Reload(DataSource, false);
        }

        /// <summary>
        /// Подписание данных
        /// </summary>
        public static void OnSignData(ISimplePresenter presenter, IBaseSvodView view, List<int> savedFormLinks)
        {
            // Certificates are fetched in the background into this captured list, first from
            // LCCardController.DataSource and, if that answer contains an error, again from
            // DataSource1. OnCompleted signs only when the background step had no error and at
            // least one certificate came back.
            List<SviRegStruct2> getSertificatsResult = null;
            presenter.BeginBackgroundCommand("Получение сертификатов...",
                new BackgroundHandlerInViewContextBuilder((s2, e2) =>
                    {
                        // A new requestor is created on each call, addressed by the configured
                        // service host and port.
                        var wr = new WebRequestor(WebClientConstants.ServiceHost, WebClientConstants.ServicePort);
                        var response = wr.RequestLocalSignServer2(LCCardController.DataSource, WebServiceMethods.GetStructDSKI, new n_2_param_CertificateList());
                        if (response.ContainsError)
                        {
                            response = wr.RequestLocalSignServer2(LCCardController.DataSource1, WebServiceMethods.GetStructDSKI, new n_2_param_CertificateList());
                        }
                        // The list stays null unless the response data is a certificate array, and
                        // in that case OnCompleted does nothing.
                        if (response != null && response.Data is svi_RegStruct_Array)
                            getSertificatsResult = ((svi_RegStruct_Array)response.Data).item.ToList();
                    }).OnCompleted((s, e) =>
                        {
                            if (e.Error == null)
                            {
                                if (getSertificatsResult != null && getSertificatsResult.Count != 0)
                                {
                                    // A fresh ReportTaskListModel is built for the given
                                    // presenter's data source. The view's Handle is passed along
                                    // with the links and certificates; a false result shows the
                                    // signing error box.
                                    var model = ModelControllerFactory.Build<ReportTaskListModel>(presenter.DataSource);
                                    if (!model.SaveSignedReports3(null, null, "0", savedFormLinks, view.Handle, getSertificatsResult))
                                    {
                                        ChooseBox.Show(string.Format("{0}\r\n{1}", Resource.SigningErrorTitle, Resource.SigningErrorText), Resource.SigningErrorTitle, ChooseBoxButtons.Ok, ChooseIcons.Error);
                                    }
                                }
                            }
                        }), null);
        }

        /// <summary>
        /// Removes signatures from the given saved forms. In the background it first asks the model
        /// whether deletion is allowed. Only then does it delete, set NeedRefreshRights and ask the
        /// local sign server to delete the matching signs. The captured canDelete and res carry the
        /// outcome to OnCompleted: no permission shows a rights error, false shows a save error,
        /// and any other result shows nothing.
        /// </summary>
        public void OnDeleteEds(List<int> savedFormLinks)
        {
            bool? res = null;
            var canDelete = false;
            BeginBackgroundCommand("Снятие подписи...", new BackgroundHandlerInViewContextBuilder(
                            (s3, e3) =>
                            {
                                canDelete = ((ReportTaskListModel)SimpleModel).CanDeleteEds(savedFormLinks);

                                if (canDelete)
                                {
                                    res = ((ReportTaskListModel)SimpleModel).DeleteEds(savedFormLinks);
                                    ((ReportTaskListModel)SimpleModel).NeedRefreshRights = true;

                                    var wr = new WebRequestor(WebClientConstants.ServiceHost, WebClientConstants.ServicePort);
                                    // This request goes only to DataSource1 and its response is
                                    // not read, so the completion message reflects only the
                                    // model's result.
                                    wr.RequestLocalSignServer2(LCCardController.DataSource1, WebServiceMethods.DeleteCMSSigns, new n_2_param_SignedCertificateList()
                                    {
                                        SignLinks = savedFormLinks
                                    });
                                }
                            }).OnCompleted((s4, e4) =>
                                {
                                    if (canDelete)
                                    {
                                        if (res == false)
                                            ChooseBox.Show("Ошибка при сохранении подписей", Resource.SvodName, ChooseBoxButtons.Ok, ChooseIcons.Error);
                                    }
                                    else
                                        ChooseBox.Show("Нет прав на удаление подписей", Resource.SvodName, ChooseBoxButtons.Ok, ChooseIcons.Error);
                                }
                            ));
        }

        /// <summary>
        /// After the list loads, the navigation view's budget tree is activated, if a navigation
        /// view exists.
        /// </summary>
        private void OnListLoaded(IReportTaskListView sender, ViewEventArgs args)
        {
            if (NavigationView != null)
                NavigationView.ActivateBudgetTree();
        }
        /// <summary>
        /// Only the LINK_SAVED_FORM object code is handled. It opens the linked saved form in its
        /// own window by link alone, and any other code falls through the switch without action.
        /// </summary>
        private void OnOpenEntity(IOpenEntity sender, OpenEntityEventArgs args)
        {
            switch (args.ObjectCode)
            {
                case "LINK_SAVED_FORM":
                    {
                        var linkedPresenter = DomainProvider.ResolvePresenter<ReportPresenter2>(args.OutcomeInfo.DataSource,
                                                                                            new ReportIdentifier2
                                                                                                {
                                                                                                    SavedFormLink =
                                                                                                        args.Link
                                                                                                },
                                                                                            new FrameContext(FrameType.Child)
                                                                                            {
                                                                                                ViewShowMode =
                                                                                                    ViewShowMode.ShowWindow
                                                                                            });
                        linkedPresenter.BeginOpen();
                        return;
                    }
            }
        }
        /// <summary>
        /// Opens the spreadsheet client in the background and reports the outcome through the
        /// model. The work delegate stores a result with SetOpenExcelClientResult, and the failure
        /// delegate stores Error. OnCompleted reads the result back with GetOpenExcelClientResult
        /// to choose a warning. All three delegates share the same OpenExcelClientContext created
        /// here.
        /// </summary>
        private void OnOpenExcelClient(IReportTaskListView sender, OpenExcelClientEventArgs args)
        {
            var excelContext = new OpenExcelClientContext();
            BeginBackgroundCommand("Открытие excel-клиента", new BackgroundHandlerInViewContextBuilder(
                (s, e) =>
                {
                    //Пытаемся создать объект приложения, перехватывая ошибку и показывая сообщение пользователю
                    try
                    {
                        // Only ApplicationCreationException is caught here. The result becomes
                        // ExcelNotFound, and the work stops before the model opens anything. Other
                        // exceptions go to OnFailed.
                        AppCreator.CreateApplication<ExcelApplicationCreator>();
                    }
                    catch (ApplicationCreationException)
                    {
                        ((ReportTaskListModel)sender.Model).SetOpenExcelClientResult(OpenExcelClientResult.ExcelNotFound);
                        return;
                    }

                    // The open is requested from SimpleModel, while the result is stored on
                    // sender.Model; both are cast to ReportTaskListModel.
                    var result0 = ((ReportTaskListModel)SimpleModel).OpenExcelClient(excelContext);

                    //Сохраняем для последующей передачи в поток
                    ((ReportTaskListModel)sender.Model).SetOpenExcelClientResult(result0);

                    // The selected client opens only on OK; other results leave only the stored
                    // code for OnCompleted.
                    if (result0 == OpenExcelClientResult.OK)
                    {
                        ((ReportTaskListModel)sender.Model).OpenSelectedExcelClient(excelContext);
                    }
                }).OnFailed((s2, e2) =>
                    {
                        ErrorHelper.ShowAndLogError(e2.Message, e2);
                        ((ReportTaskListModel)sender.Model).SetOpenExcelClientResult(OpenExcelClientResult.Error);
                    }).OnCompleted((s1, e1) =>
                        {
                            //Преобразуем результат и выводим сообщение, если необходимо
                            var openResult = ((ReportTaskListModel)sender.Model).GetOpenExcelClientResult();

                            // OK has no case, so a successful open shows no warning. Each failure
                            // code listed maps to its own error message resource.
                            switch (openResult)
                            {
                                case OpenExcelClientResult.ExcelNotFound:
                                    sender.ShowWarningMessage(NewAlertShowInfo.Warning(Resource.ErrorMessage(ErrorMessagesResource.OpenExcelNotFound)));
                                    break;

                                case OpenExcelClientResult.FormNotFound:
                                    sender.ShowWarningMessage(NewAlertShowInfo.Warning(Resource.ErrorMessage(ErrorMessagesResource.OpenExcelClientFormNotFound)));
                                    break;

                                case OpenExcelClientResult.FormHalfImported:
                                    sender.ShowWarningMessage(NewAlertShowInfo.Warning(Resource.ErrorMessage(ErrorMessagesResource.OpenExcelClientFormHalfImported)));
                                    break;

                                case OpenExcelClientResult.CellConverterError:
                                    sender.ShowWarningMessage(NewAlertShowInfo.Warning(Resource.ErrorMessage(ErrorMessagesResource.OpenExcelClientConverterError)));
                                    break;
                                    
                                case OpenExcelClientResult.Error:
                                    sender.ShowWarningMessage(NewAlertShowInfo.Warning(Resource.ErrorMessage(ErrorMessagesResource.OpenExcelClientError)));
                                    break;
                            }

                            // Runs regardless of the result switch: if the context was marked
                            // InExternalApplication, the model opens the file after any warning
                            // has been shown.
                            if (excelContext.InExternalApplication)
                                ((ReportTaskListModel)sender.Model).OpenExcelFile(excelContext);
                        }));
        }
        
        /// <summary>
        /// Fills args.Budgets. When already in a thread, it loads synchronously and returns, so the
        /// caller can read the value right away. Otherwise the navigation presenter is frozen, the
        /// load runs in the background, and both completion and failure unfreeze it; failure also
        /// shows and logs the error.
        /// </summary>
        private void OnLoadBudgets(IReportTaskListView sender, LoadBudgetsDictionaryEventArgs args)
        {
            if (this.IsInThread)
            {
                var budgetsDictionary = LoadDataModel.GetBudgetsDictionary(DataSource, new LoadDataContext(false));
                args.Budgets = budgetsDictionary;
                return;

            }

            TryFreezeNavigationPresenter();

            var text = "Загрузка справочника бюджетов...";

            BeginBackgroundCommand(text, new BackgroundHandlerInViewContextBuilder((s, e) =>
            {
                var budgetsDictionary = LoadDataModel.GetBudgetsDictionary(DataSource, new LoadDataContext(false));
                args.Budgets = budgetsDictionary;

            }).OnCompleted((s, e) =>
            {
                TryUnFreezeNavigationPresenter();
            }).OnFailed((sender2,e2)=>
            {
                TryUnFreezeNavigationPresenter();
                ErrorHelper.ShowAndLogError(e2.Message, e2);
            }));
        }
        /// <summary>
        /// Same two-path pattern as OnLoadBudgets, loading total status rights for the budget and
        /// organization in the args. The user link and timestamp come from
        /// SvodApplication.CurrentUser, and the third argument is null. The busy text is empty when
        /// the view turns off ShowTextInBackgroundCommand.
        /// </summary>
        private void OnLoadStatusesRights(IReportTaskListView sender, LoadStatusesRightsEventArgs args)
        {
            if (this.IsInThread)
            {
                var rightsDictionary = LoadDataModel.GetFormStatusesTotalRights(DataSource, SvodApplication.CurrentUser.UserLink, null, args.BudgetLink, args.OrganizationLink, SvodApplication.CurrentUser.UserTimeStamp, new LoadDataContext(false));
                args.Rights = rightsDictionary;
                return;
            }
            TryFreezeNavigationPresenter();

            // Local holder for the loaded table; the caller receives it through args.Rights.
            DataTable rights = null;
            var text = sender.ShowTextInBackgroundCommand ? "Загрузка прав на отчеты..." : string.Empty;

            BeginBackgroundCommand(text, new BackgroundHandlerInViewContextBuilder(
                (s, e) =>
                    {
                        rights = LoadDataModel.GetFormStatusesTotalRights(DataSource, SvodApplication.CurrentUser.UserLink, null, args.BudgetLink, args.OrganizationLink, SvodApplication.CurrentUser.UserTimeStamp, new LoadDataContext(false));
                        args.Rights = rights;
                    }).OnCompleted((s, e) =>
                        {
                            TryUnFreezeNavigationPresenter();
                        }).OnFailed((sender2,e2)=>
                        {
                            TryUnFreezeNavigationPresenter();
                            ErrorHelper.ShowAndLogError(e2.Message, e2);
                        }));
        }

        /// <summary>
        /// Both paths load organizations for args.Date, store them in the args, and then feed the
        /// same dictionary to the sender model with LoadOrganizationsForm. After that they call
        /// FillBudgetOrganizationsRaidio with 2 and the budget hierarchy links, in that order,
        /// before the load counts as finished.
        /// </summary>
        private void OnLoadOrganizations(IReportTaskListView sender, LoadOrganizationsDictionaryEventArgs args)
        {

            if (this.IsInThread)
            {
                var organizationsDictionary = LoadDataModel.GetOrganizationsDictionary(DataSource, args.Date, new LoadDataContext(false));
                args.Organizations = organizationsDictionary;
                ((ReportTaskListModel)args.SenderModel).LoadOrganizationsForm(organizationsDictionary);

                ((ReportTaskListModel)args.SenderModel).FillBudgetOrganizationsRaidio(2, args.BudgetHierarchyLinks);
                
                return;

            }

            TryFreezeNavigationPresenter();

            //Пока загружаем дерево, заливаем убогий текст
            var text = sender.ShowTextInBackgroundCommand ? "Загрузка справочника организаций..." : string.Empty;

            BeginBackgroundCommand(text, new BackgroundHandlerInViewContextBuilder((s, e) =>
            {
                var organizationsDictionary = LoadDataModel.GetOrganizationsDictionary(DataSource, args.Date, new LoadDataContext(false));
                args.Organizations = organizationsDictionary;
                ((ReportTaskListModel)args.SenderModel).LoadOrganizationsForm(organizationsDictionary);

                ((ReportTaskListModel) args.SenderModel).FillBudgetOrganizationsRaidio(2, args.BudgetHierarchyLinks);

            }).OnCompleted((s, e) =>
            {
                TryUnFreezeNavigationPresenter();
            }).OnFailed((sender2,e2)=>
            {
                TryUnFreezeNavigationPresenter();
                ErrorHelper.ShowAndLogError(e2.Message, e2);
            }));
        }

        /// <summary>
        /// Loads the forms tables and returns them through args.Budgets, since this handler uses
        /// the budgets event args type. Only the non-thread path sets IsFillingComboForms on the
        /// view, before the background load starts.
        /// </summary>
        private void OnLoadFormTables(IReportTaskListView sender, LoadBudgetsDictionaryEventArgs args)
        {
            if (IsInThread)
            {
                var rowsDt = LoadDataModel.GetFormsTables(DataSource, new LoadDataContext(false));
                args.Budgets = rowsDt;
                return;
            }

            TryFreezeNavigationPresenter();

            var text = sender.ShowTextInBackgroundCommand ? "Загрузка таблиц форм..." : string.Empty;

            sender.IsFillingComboForms = true;
            //ШАГ 1. ЗАГРУЖАЕМ ВСЕ ФОРМЫ В ПРИЛОЖЕНИЕ
            BeginBackgroundCommand(text, new BackgroundHandlerInViewContextBuilder((s, e) =>
            {
                var rowsDt = LoadDataModel.GetFormsTables(DataSource, new LoadDataContext(false));
                args.Budgets = rowsDt;
            }).OnCompleted((s, e) =>
            {
                TryUnFreezeNavigationPresenter();
            }).OnFailed((sender2,e2)=>
            {
                TryUnFreezeNavigationPresenter();
                ErrorHelper.ShowAndLogError(e2.Message, e2);
            }));
        }

        /// <summary>
        /// Opens the batch export dialog for the period of the task list that raised the event. The
        /// outcome identifier must be a ReportTaskListIdentifier. Example: with PeriodType null,
        /// PeriodNumber 3 and the identifier's Year, the Period is built as (1, 3, Year).
        /// </summary>
        private void OnOpenBatchExport(IReportTaskListView sender, OpenBatchExportEventArgs args)
        {
            var taskIdentifier = (ReportTaskListIdentifier)args.OutcomeInfo.OutcomeIdentifier;
            var viewState = new SavedFormBatchExportViewState
                {
                    BudgetHierarchyLinks = new SerializableDictionary<int, List<int?>>(args.BudgetHierarchyLinks),
                    FormLinks = args.FormLinks,
                };

            var presenter = DomainProvider.ResolvePresenter<SavedFormBatchExportPresenter>(DataSource,
                                                                                 new SavedFormBatchExportIdentifier
                                                                                     {
                                                                                         Period = new DomainObjects.Items.Period(taskIdentifier.PeriodType.GetValueOrDefault(1), taskIdentifier.PeriodNumber, taskIdentifier.Year)
                                                                                     },
                                                                                 new FrameContext(FrameType.Dialog));
            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Opens a delayed report from the identifier and view state the view already holds, in a
        /// child frame titled with the form code. Any exception from resolving or starting the
        /// presenter is caught, shown and logged inside the handler.
        /// </summary>
        private void View_OpenDelayedReport(IReportTaskListView sender, OpenDelayedReportEventArgs args)
        {
            try
            {
                var context = new FrameContext(FrameType.Child)
                    {
                        FrameInfo = new FrameInfo() { Text = "Форма: " + args.ViewState.FormCode },
                    };
                var presenter = this.ResolveSimplePresenter<ReportPresenter2>(args.Identifier, context);
                presenter.BeginOpen(args.ViewState);
            }
            catch (Exception exception)
            {
                ErrorHelper.ShowAndLogError(exception.Message, exception);
            }
        }

        private void View_DeleteDelayedReport(IReportTaskListView sender, DeleteDelayedReportEventArgs args)
        {
            // Removes each listed report from the cache through ModelUtils; an empty list does
            // nothing.
            foreach (var reportId in args.ReportIds)
            {
                ModelUtils.DeleteFromCache(reportId);
            }
        }

        /// <summary>
        /// Loads the cached reports in the background, passing e.InBackground to the model. The
        /// navigation presenter stays frozen until completion or failure unfreezes it.
        /// </summary>
        private void View_OpenCacheReports(IReportTaskListView sender, ViewEventArgs args)
        {
            List<CacheReportControlInfo2> reports = null;

            TryFreezeNavigationPresenter();

            BeginBackgroundCommand("Загрузка отчетов из кэша...", new BackgroundHandlerInViewContextBuilder((s, e) =>
            {

                reports = ((ReportTaskListModel)sender.Model).GetCacheReports(e.InBackground);

            }).OnCompleted((s, e) =>
            {
                TryUnFreezeNavigationPresenter();

            }).OnFailed((sender2, e2) =>
            {
                TryUnFreezeNavigationPresenter();
                ErrorHelper.ShowAndLogError(e2.Message, e2);
            }));
        }

        /// <summary>
        /// Opens the check-sum rule editor for the rule link in the args. The editor presenter is
        /// inside a using block, so it is disposed as soon as BeginOpen returns.
        /// </summary>
        private void View_EditKSRule(IReportTaskListView sender, EditCheckSumRuleEventArgs args)
        {
            using (var editor = this.ResolvePresenter<CheckSumsEditorPresenter>())
            {
                var identifier = new CheckSumsEditorIdentifier
                {
                    RuleLink = args.RuleLink,
                };
                editor.BeginOpen(identifier);
            }
        }
    }
}
