/*
 * Event handlers for the report task list. Each one checks its input, runs its work through a
 * TaskBuilder bound to the presenter's ViewContext with a progress caption, and reports a caught
 * exception through ExceptionUtils.SaveAndShowError against DataSource. Comparing and copying
 * first reject forms whose SavedFormLink is not positive. They then hand off to the remote
 * versions controller, open a form through SavedFormTasks, or open a compare-tables dialog. The
 * Excel handler only prepares files through ExcelClientController. The compile handler removes the
 * selected rows, compiles them through Deps.WorkingReportActions, collects cancelled forms into a
 * protocol table, shows that table as HTML and then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Dictionary;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.EOD.Core.Data.Converters.ExcelBin;
using Allabex.EOD.Core.Data.Converters.VirtualSpreadsheet;
using Allabex.EOD.Core.MSPreadsheet;
using Allabex.EOD.Core.Reader;
using Allabex.EOD.Core.Structures;
using Allabex.EOD.Core.Utilities;
using Allabex.Reports.Core.ReportControllers.ExcelClient;
using Allabex.Security.Signing;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Report.TaskList.BudgetCopy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.ReportAppearance;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedFormProperties;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedFormProperties.CompareTables;
using Allabex.Svod.DomainPresenters.Presenters.Signatures.UniPkcs15.CreateCertificate;
using Allabex.Svod.DomainPresenters.Presenters.Signatures.UniPkcs15.CreateSign;
using Allabex.Svod.DomainPresenters.Presenters.Signatures.UniPkcs15.DisableGostKnifeTraining;
using Allabex.Svod.DomainPresenters.UiTasks.ReportAppearance;
using Allabex.Svod.DomainPresenters.UiTasks.Report.TaskList;
using Allabex.Svod.DomainModels.Report.Abstract;
using Allabex.Svod.DomainModels.Report.Protocol;
using Allabex.Svod.DomainModels.Signatures.SignAlgorithms;
using Allabex.Svod.DomainModels.Signatures.UniPkcs15;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Enums.BudgetFlag;
using Allabex.Svod.Utils.Hierarchies;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Json;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Utils.CertificateUtils;
using Allabex.Svod.Utils.WellKnownErrorsHandling;
using Allabex.Svod.Views.UI.Report.CompareTables;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.Signatures.UniPkcs15.CreateCertificate;
using Allabex.Svod.Views.UI.Signatures.UniPkcs15.CreateSign;
using Allabex.Svod.Views.ViewStates;
using Allabex.Utilities;
using Allabex.Utilities.Strings;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary>
    ///     Сущность классов Presenter согласно MVP отвечает за логику (обработчили событий) взаимодействия между View и Model.
    /// </summary>
    /// <typeparam name="TViewInterface"></typeparam>
    /// <typeparam name="TModel"></typeparam>
    public abstract partial class
        ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel,
            ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        ///     Перехватчик события открытия отчета цепочки.
        ///     Если отчетов несколько, предлагаются для сравнения
        /// </summary>
        /// <param name="savedForms"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task OpenReportChainsHandlerAsync(List<SavedFormOpenInfo> savedForms, CancellationToken cancellationToken)
        {
            // Проверяем на наличие не созданных отчетов
            if (savedForms.Exists(sf => sf.SavedFormLink <= 0))
            {
                // A link of zero or below marks a form without a stored record, and one such form
                // among the selection is enough to stop the whole comparison with this message.
                await ChooseBox.ShowAsync($"Сравнение недоступно для несозданных отчетов" +
                                          $"{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}",
                                          "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information,
                                          cancellationToken);
                return;
            }

            var model = Model;
            // The local compare dialog is used only when the settings ask for the detailed compare
            // mode outside a web application. Otherwise comparison goes through the remote
            // versions controller; a web application, for example, always takes this branch
            // whatever CompareMode holds.
            if (model.Settings.CompareMode != SavedFormCompareMode.Detailed || AppEnvironment.IsWebApplication)
            {
                try
                {
                    // TryIntegrateAsync runs under the view context with the caption shown as
                    // progress. A non-null result is a message to show, and null means there is
                    // nothing to display.
                    var versionControlMessage = await TaskBuilder.FromAsync(Deps.RemoteVersionsController.TryIntegrateAsync)
                                                                 .RunInViewContext(ViewContext, "Сравнение отчетов...");
                    if (versionControlMessage != null)
                    {
                        // The returned message is shown as an HTML protocol under the title of a
                        // comparison protocol.
                        View.ShowHtmlProtocol(versionControlMessage, "Протокол сравнения", true);
                    }
                }
                catch (Exception e)
                {
                    // The error is stored and shown rather than rethrown, so the handler completes
                    // normally for its caller.
                    ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при сравнении отчетов", e);
                }
                // Returning here skips the single-form and two-form paths below, even when only
                // one form is selected.
                return;
            }
            
            // Only the first two forms are compared, and any further forms are ignored. A single
            // form is opened on its own. No catch covers this branch.
            if (savedForms.Count == 1)
            {
                // The form is opened from its own DataSource with an identifier that carries only
                // its link and a default ViewContextOverride.
                await SavedFormTasks.OpenSavedFormInternalAsync(savedForms[0].DataSource,
                                                                new ReportIdentifier { SavedFormLink = savedForms[0].SavedFormLink },
                                                                null, new ViewContextOverride(), cancellationToken);
                return;
            }

            // The first and second entries become the two sides of the comparison.
            var identifier = new CompareTablesIdentifier
            {
                SavedFormInfoFirst = savedForms[0],
                SavedFormInfoSecond = savedForms[1]
            };

            // The comparison opens as a blockable modal dialog from the first form's DataSource,
            // with its frame titled for comparing reports and the default show mode.
            var compareTablesPresenter = await CompareTablesPresenterRunner.OpenAndBuildAsync(
                savedForms[0].DataSource,
                openIdentifier: identifier,
                frameType: FrameType.BlockableModalDialog,
                viewContextOverride: new ViewContextOverride
                {
                    FrameInfo = new FrameInfo { Text = "Сравнение отчетов" },
                    ViewShowMode = ViewShowMode.Default
                },
                cancellationToken: cancellationToken);
        }

        /// <summary>
        ///     Перехватчик события копирования отчета
        /// </summary>
        /// <param name="savedForm"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task CopyReportHandlerAsync(ISavedFormInfo savedForm, CancellationToken cancellationToken)
        {
            // Проверяем на наличие не созданных отчетов
            if (savedForm.SavedFormLink <= 0)
            {
                // Copying needs a stored source, so a non-positive link stops here with an
                // information message.
                await ChooseBox.ShowAsync($"Копирование недоступно для несозданного отчета" +
                                          $"{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}",
                                          "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information,
                                          cancellationToken);
                return;
            }

            try
            {
                // MakeDirty runs inside the progress context before the rights check. It therefore
                // happens even when the user then gets the no-rights message.
                await TaskBuilder.FromAction(ct => savedForm.MakeDirty())
                                 .RunInViewContext(ViewContext, "Копирование отчета...");
                // Both read and write rights are required, and holding only one of them leads to
                // the message in the else branch.
                if (savedForm.IsRead && savedForm.IsWrite)
                {
                    // The opened form gets its link from SvodConstants.GetFakeLink instead of the
                    // source's link, and the source link goes only into CopyLink.
                    var identifier = new ReportIdentifier
                    {
                        SavedFormLink = SvodConstants.GetFakeLink(),
                        CopyLink = savedForm.SavedFormLink,
                    };

                    // The frame caption is built from the form code, so a form with code X opens
                    // under the title "Форма: X".
                    var viewContext = new ViewContextOverride
                    {
                        FrameInfo = new FrameInfo
                        {
                            Text = $"Форма: {savedForm.FormCode}",
                        }
                    };

                    await SavedFormTasks.OpenSavedFormInternalAsync(savedForm.DataSource, identifier, null, viewContext,
                                                                    cancellationToken);
                }
                else
                {
                    await ChooseBox.ShowAsync("Нет прав на просмотр/редактирование формы", "Внимание",
                                              ChooseBoxButtons.OK, ChooseIcons.Information, cancellationToken);
                }
            }
            catch (Exception e)
            {
                // A failure while marking the form, checking rights or opening the copy ends up
                // here instead of reaching the caller.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при копировании отчета", e);
            }
        }

        /// <summary>
        ///     Вызов excel-клиента
        /// </summary>
        /// <param name="excelClientView"></param>
        /// <param name="excelContext"></param>
        /// <returns></returns>
        protected async Task OpenExcelClientHandlerAsync(IExcelClientView excelClientView,
                                                         OpenExcelClientContext excelContext)
        {
            try
            {
                // PrepareFiles receives the cancellation token of the task run, because this
                // handler takes no token of its own.
                await TaskBuilder.FromAction(ct => ExcelClientController.PrepareFiles(excelClientView,
                                                                                      excelContext,
                                                                                      ct))
                                 .RunInViewContext(ViewContext, "Формирование файлов");
            }
            catch (Exception e)
            {
                // Errors from file preparation are stored and shown, and the handler still
                // completes normally.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при открытии excel-клиента", e);
            }
        }

        /// <summary>
        ///     Создание Excel. Формирование промежуточного отчета при выполнении.
        /// </summary>
        /// <param name="selectedValues"></param>
        /// <param name="creationPresenter"></param>
        /// <param name="cancellationToken"></param>
        protected async Task CompileSavedFormsHandlerAsync(DictionaryList selectedValues, ReportCreationPresenter creationPresenter, CancellationToken cancellationToken)
        {
            var creationModel = creationPresenter.Model;
            var creationIdentifier = creationModel.Identifier;
            // The protocol table holds one string column per field. Its column names must match
            // the keys of the header dictionary passed to GetHtmlProtocol below, which maps each
            // column to its Russian caption.
            var protocol = new DataTable();
            DataSetUtils.AddColumn(protocol, "form_code", typeof(string));
            DataSetUtils.AddColumn(protocol, "period", typeof(string));
            DataSetUtils.AddColumn(protocol, "organization", typeof(string));
            DataSetUtils.AddColumn(protocol, "budget", typeof(string));
            DataSetUtils.AddColumn(protocol, "attribute_label", typeof(string));
            DataSetUtils.AddColumn(protocol, "link_saved_form", typeof(string));
            DataSetUtils.AddColumn(protocol, "result", typeof(string));
            
            try
            {
                await TaskBuilder.FromAsync(async ct =>
                                      {
                                          // лениво, не охота править модели, если можно избежать
                                          var savedFormForDelete = selectedValues.CloneList<ReportRowPropsDicModel>();
                                          // Removal of all selected rows is wrapped in one named
                                          // transaction on DataSource, begun before the first
                                          // RemoveAsync and ended after the last one.
                                          DataSource.Transaction.TransactionBegin("CompileSavedFormsHandler");
                                          // The loop always takes the head of the cloned list and
                                          // drops it only after its RemoveAsync completes. With
                                          // three rows, RemoveAsync is called three times, each
                                          // time on index zero, and selectedValues itself is left
                                          // intact.
                                          while (savedFormForDelete.Count > 0)
                                          {
                                              var sffd = savedFormForDelete[0];
                                              await sffd.RemoveAsync(ct);
                                              savedFormForDelete.RemoveAt(0);
                                          }
                                          DataSource.Transaction.TransactionEnd();

                                          // Compilation receives the original selectedValues
                                          // rather than the emptied clone, so the rows just
                                          // removed are the ones passed in.
                                          var compileResult = await Deps.WorkingReportActions
                                                                        .CompileSavedFormAsync(Model.DataSource,
                                                                                               selectedValues,
                                                                                               null, false, false,
                                                                                               ct);

                                          // Each cancelled form becomes one protocol row with the
                                          // result "Отменено". Forms that were not cancelled add
                                          // no row.
                                          foreach (var csf in compileResult.CancelSavedForm)
                                          {
                                              var row = protocol.NewRow();
                                              row["form_code"] = csf.FormCode;
                                              row["period"] = csf.Period;
                                              row["organization"] = csf.Organization;
                                              row["budget"] = csf.Budget;
                                              row["attribute_label"] = csf.AttributePathObligatoryPeriod;
                                              row["result"] = "Отменено";
                                              protocol.Rows.Add(row);
                                          }
                                          // Every flag of the creation settings is set to false.
                                          // The settings are then stored in the compile result's
                                          // parameters under MethodParamsKeys.SETTINGS, which
                                          // travel with compileResult into the add step below.
                                          ReportCreationSettings settings = new ReportCreationSettings()
                                          {
                                              ForValidation = false,
                                              IsNonPosting = false,
                                              IsSetWarnings = false,
                                              IsShowAttributes = false,
                                              IsSignWarningRemarkFillMode = false,
                                              IsSourceAcceptedIgnored = false,
                                              IsSourceInitialCompletedOnly = false,
                                              IsVerification = false,
                                          };
                                          compileResult.Parameters[MethodParamsKeys.SETTINGS] = settings;
                                          // The add step runs in its own nested TaskBuilder. Its
                                          // message tells the user how to refresh the form's
                                          // contents, and its options are named for not cancelling
                                          // after 180 minutes while showing a message, and for not
                                          // rolling back the data source on cancellation.
                                          await TaskBuilder.FromAsync(async ct1 =>
                                          {
                                              // A new PreparedValidationData is passed, so no
                                              // validation data from earlier steps is carried into
                                              // the add.
                                              await Deps.WorkingReportActions
                                                        .AddSavedFormsSingleTransactionAsync(Model.DataSource,
                                                                                             compileResult,
                                                                                             new PreparedValidationData(),
                                                                                             ct1);
                                          }).RunInContext("Чтобы обновить содержимое формы нажмите кнопку Включить форму повторно;"
                                                , TaskBuilderOption.DoNotCancelAfter180MinutesAndShowMessage
                                                  | TaskBuilderOption.DoNotRollbackDataSourceWhenCancelled);
                                      })
                                .RunInViewContext(ViewContext, "Создание отчетов...");
                
                // The current user is fetched only to pass their custom CSS to the HTML protocol.
                var currentUser = await SvodUserAccessor.GetCurrentUserAsync(cancellationToken);
                // The protocol is shown even when the table has no rows, for example when no form
                // was cancelled. Each cell goes through CreateSavedFormsProtocolCellWriter as the
                // mutator.
                await Tasks.ShowHtmlProtocolModalAsync(DataSource, 
                    "PLAIN_HTML_PROTOCOL", 
                    Utils.Html.SvodHtmlProtocol.GetHtmlProtocol(
                        protocol,
                        new Dictionary<string, string>
                        {
                            {"form_code", "Код формы"},
                            {"period", "Период" },
                            {"organization", "Организация" },
                            {"budget", "Бюджет" },
                            {"attribute_label", "Атрибуты" },
                            {"link_saved_form", "Отчет" },
                            {"result", "Результат" },
                        },
                        "Протокол создания отчетов", customCss: currentUser.HtmlCustomCss,
                        mutator: CreateSavedFormsProtocolCellWriter).ToString(),
                    "Протокол создания отчетов", cancellationToken);
                
                // The list reloads only after the modal protocol call has completed.
                await AutoReloadAsync(cancellationToken: cancellationToken);
            }
            catch (Exception e)
            {
                // A failure at the removal, compile or add stage skips both the protocol and the
                // reload.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при создании отчетов", e);
            }
        }
    }
}
