/*
 * Drives the report-list actions that act on the saved forms a user picked: opening them in the
 * Excel client, deleting or restoring them, changing their status, comparing two of them, creating
 * notifications, importing, and signing or unsigning them with an electronic signature. Most
 * actions keep only forms with SavedFormLink above zero, run the model call through
 * BeginBackgroundCommand, and handle the result in OnCompleted; failures go to
 * Tasks.SaveAndShowSvodError. Several actions chain into one another: OnOpenExcelClientInternal
 * into CreateExcelFiles, DeleteNotActiveReports and DeleteAllVersions into DeleteReports and then
 * BeginLoading, SetStatuses into ChangeStatuses, and TryEdsUnsign into DeleteNotActiveReports. The
 * signing overrides hand the EDS steps to the model and refresh the list afterwards.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Core.Extensions;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Reports;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Meta.Images;
        
#endregion



namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;

    /// <summary>
    /// Представлен списка отчетов на задачу.
    /// </summary>
    /// <typeparam name="TView">Тип представления.</typeparam>
    /// <typeparam name="TModel">Тип модели.</typeparam>
    public partial class ReportTaskListPresenterTemplate<TView, TModel> : BaseDictionaryPresenterTemplate
        <TView, TModel>
        where TView : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Открытие excel-клиента.
        /// </summary>
        /// <param name="savedForms">Список.</param>
        private void OnOpenExcelClientInternal(List<SavedFormOpenInfo> savedForms)
        {
            // The context is created outside the lambdas so that the background step fills it and
            // the completion handler passes that same instance to CreateExcelFiles.
            var excelContext = new OpenExcelClientContext();
            
            // Two stages: this command starts the Excel client with an empty context, and only
            // when it completes does CreateExcelFiles build and send the data for each form.
            BeginBackgroundCommand("Открытие excel-клиента...",
                BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                {
                    excelContext.SavedForms.AddRange(savedForms);

                    // The client always opens at a fixed zoom of 100.
                    excelContext.Zoom = 100;

                    // This open command carries the context's XML context, not the per-form data;
                    // the data for each form is appended later in CreateExcelFiles.
                    new ReportExcelExportBuilder().AppendOpenCommand(bgHandler, excelContext.XmlContext.Context);
                })
                .OnFailed((s, e) =>
                {
                    // A failure here ends the flow, so CreateExcelFiles is not called.
                    Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e);
                })
                .OnCompleted((s, args) => CreateExcelFiles(excelContext)));
        }

        /// <summary>
        /// Builds and runs its own SVOD background handler that walks the saved forms and sends one
        /// open command per form. A failure on one form is counted and logged, and the loop moves
        /// on to the next form. At the end it shows a summary, but only if at least one form
        /// succeeded.
        /// </summary>
        private void CreateExcelFiles(OpenExcelClientContext excelContext)
        {
            // A fresh Guid is used for the handler and another for its key, so each call gets a
            // handler of its own and does not reuse an earlier one.
            var handler = BghBuilder.FromBackgroundCommand(bgh =>
            {
                // формируем отчет
                View.ShowHideBackgroundWorkScreen(BackgroundWorkType.Indefinity);

                // Counts the forms whose open command went through; the summary compares it with
                // the number of forms.
                var reportCounter = 0;
                // Counts the forms whose step threw; these errors are only logged, and the count
                // shows up in the summary.
                var errorCounter = 0;

                foreach (var savedForm in excelContext.SavedForms)
                {
                    // The default context is built from the SVOD connection for each form; it is
                    // replaced only when a data file is found and zipped.
                    var xmlContext = new XmlBuilderContext(SimpleModel.GetSvodConnection());

                    try
                    {
                        // Only created forms (SavedFormLink above zero) have a stored data file
                        // to pack into a zip here; without one the connection-based context built
                        // above is passed to the open command unchanged.
                        if (savedForm.SavedFormLink > 0)
                        {
                            // A null or empty result skips zipping, and the form is then opened
                            // with the connection-based context.
                            var dataFileBinary = SimpleModel.GetSavedFormDataFileBinary(bgh, savedForm.TaskLink, savedForm.SavedFormLink);
                            // архивирование данных в ZIP
                            if (dataFileBinary != null && dataFileBinary.Length > 0)
                            {
                                // An empty DataFileName falls back to a name built by
                                // GetObjectName from the form's TaskLink and DataSourceID.
                                var filename = string.IsNullOrEmpty(savedForm.DataFileName)
                                    ? GetObjectName(savedForm.TaskLink, savedForm.DataSourceID)
                                    : savedForm.DataFileName;
                                // The extension is replaced with the configured one, ".zip" by
                                // default; for example "report.xml" becomes "report.zip", and
                                // "report" with no extension also becomes "report.zip".
                                filename = Path.ChangeExtension(filename, SvodConfigurationAgent.Get("Report.PublicationExcelFileExtention", ".zip"));

                                // An empty context replaces the connection-based one, so this form
                                // is opened from the zip bytes set below.
                                xmlContext = new XmlBuilderContext();

                                using (var zipStream = new MemoryStream())
                                {
                                    var zip = new ZipOutputStream(zipStream);
                                    // The compression level comes from configuration and defaults
                                    // to 3 on SharpZipLib's 0–9 scale.
                                    zip.SetLevel(SvodConfigurationAgent.Get("Report.CompressionLevel", 3));

                                    // The entry is stamped with the current local time, and its
                                    // declared size matches the raw data length written below.
                                    var entry = new ZipEntry(filename)
                                    {
                                        DateTime = DateTime.Now,
                                        Size = dataFileBinary.Length
                                    };

                                    zip.PutNextEntry(entry);
                                    // The raw bytes are copied into the single zip entry through a
                                    // 4096-byte buffer.
                                    StreamUtils.Copy(new MemoryStream(dataFileBinary), zip, new byte[4096]);
                                    zip.CloseEntry();
                                    // Setting IsStreamOwner to false before Finish keeps the zip
                                    // stream from closing the MemoryStream, so
                                    // zipStream can still be read below.
                                    zip.IsStreamOwner = false;
                                    zip.Finish();

                                    // ToArray copies only the bytes actually written, without
                                    // the unused tail of the internal buffer.
                                    xmlContext.SetByteArray(zipStream.ToArray(), false);
                                }
                            }
                        }

                        // This sits inside the try, so an exception in the open command counts as
                        // an error for this form only.
                        new ReportExcelExportBuilder().AppendOpenCommand(bgh, xmlContext.Context);
                        // Counted only after the open command returned without throwing.
                        reportCounter++;
                    }
                    catch (Exception error)
                    {
                        errorCounter++;
                        // Errors are only logged here; the user sees just their number in the
                        // summary.
                        ErrorHelper.LogError("Формирование файлов", error);
                    }
                }

                // If no form succeeded, the method ends with no message box, even when every form
                // failed; those failures appear only in the log.
                if (reportCounter == 0)
                    return;

                // The summary text is used as it is when every form succeeded.
                var message = new StringBuilder("Формирование отчетов и таблиц завершено");

                // A count line is added when something went wrong; for example, with 5 forms, 3
                // opened and 2 failed, it reads "3 из 5 отчетов сформировано (количество ошибок:
                // 2)".
                if (errorCounter > 0 || reportCounter < excelContext.SavedForms.Count())
                    message.AppendFormatLine(
                        "\n{0} из {1} отчетов сформировано (количество ошибок: {2})",
                            reportCounter, excelContext.SavedForms.Count(), errorCounter);

                // Shown from inside the background delegate once the loop is done.
                View.ShowMessageBox(message.ToString(), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
            }, Guid.NewGuid())
                .BGHandlerType(BGHandlerTypes.SVOD)
                .OnProgress(OnProgress)
                .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e))
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

            // When the handler is not ready, nothing runs and the user gets no message.
            if (handler.IsReady)
                handler.ExecuteOperation("Формирование файлов");
        }

        /// <summary>
        /// Удалить отчет.
        /// </summary>
        /// <param name="savedForms"></param>
        private void DeleteReports(List<SavedFormOpenInfo> savedForms)
        {
            // When not one selected form is created, the user gets a notice and nothing is
            // deleted.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                ChooseBox.Show(
                    "Удаление невозможно для несозданных отчетов" +
                    ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Information);

                return;
            }

            // Only created forms are passed to the model; uncreated ones in a mixed selection are
            // dropped without notice. After a successful delete the list is reloaded through
            // BeginLoading.
            BeginBackgroundCommand(
                "Удаление отчетов...",
                BghInViewContextBuilder.FromAction(
                    () =>
                    SimpleModel.DeleteReports(savedForms.Where(sf => sf.SavedFormLink > 0).ToList()))
                    .OnCompleted((s, e) => { BeginLoading(); })
                       .OnFailed(
                           (s, e) =>
                           Tasks.SaveAndShowSvodError("Ошибка при удалении отчетов", e)));
        }

        /// <summary>
        /// Deletes the versions of the selected forms that are not active. It first works out the
        /// list in the background, then passes it to DeleteReports, which starts a second
        /// background command.
        /// </summary>
        private void DeleteNotActiveReports(List<SavedFormOpenInfo> savedForms)
        {
            // Captured by both lambdas: the background step fills it and the completion handler
            // reads it.
            List<SavedFormOpenInfo> delForms = null;

            BeginBackgroundCommand("Подготовка отчетов...", BghInViewContextBuilder.FromAction(() =>
                {
                    var allVersions = SimpleModel.GetAllVersions(savedForms);
                    var activeVersions = SimpleModel.GetActiveVersions(savedForms);
                    // A version is kept only if an active version matches it on TaskLink,
                    // SavedFormLink and DataSourceID; for example, with versions (1,10,x) and
                    // (1,11,x) where only (1,11,x) is active, only (1,10,x) is deleted.
                    delForms = allVersions.Where(sf => !activeVersions.Exists(s => 
                        s.TaskLink == sf.TaskLink && s.SavedFormLink == sf.SavedFormLink && s.DataSourceID == sf.DataSourceID)).ToList();
                })
                .OnCompleted((s, e) =>
                {
                    // A null or empty list starts no delete, so the user sees no message.
                    if (delForms != null && delForms.Any())
                        DeleteReports(delForms);
                })
                .OnFailed((s, e) =>
                    Tasks.SaveAndShowSvodError("Ошибка при подготовке отчетов", e)));
        }

        /// <summary>
        /// Deletes every version of the selected forms, active ones included. It fetches them in
        /// the background and then passes them to DeleteReports.
        /// </summary>
        private void DeleteAllVersions(List<SavedFormOpenInfo> savedForms)
        {
            List<SavedFormOpenInfo> delForms = null;

            BeginBackgroundCommand("Подготовка отчетов...", BghInViewContextBuilder.FromAction(() =>
                    delForms = SimpleModel.GetAllVersions(savedForms))
                .OnCompleted((s, e) =>
                {
                    // When no versions come back, the second step, with its "not created" notice,
                    // is skipped.
                    if(delForms != null && delForms.Any())
                        DeleteReports(delForms);
                })
                .OnFailed((s, e) =>
                    Tasks.SaveAndShowSvodError("Ошибка при подготовке отчетов", e)));
        }

        /// <summary>
        /// Восстановить отчет.
        /// </summary>
        /// <param name="savedForms"></param>
        private void RestoreReports(List<SavedFormOpenInfo> savedForms)
        {
            // Restores the given forms with no filter on SavedFormLink; the model gets the list as
            // it is.
            BeginBackgroundCommand(
                "Восстановление отчетов...",
                BghInViewContextBuilder.FromAction(() => SimpleModel.RestoreReports(savedForms))
                    .OnCompleted((s, e) =>
                    {
                        // The list is saved through BeginSave only when the command finished in
                        // the OK state.
                        if (e == CompleteState.OK)
                            BeginSave();
                    })
                    .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при восстановлении отчетов", e)));
        }

        /// <summary>
        /// Builds the list of status changes allowed for the first selected form and passes it to
        /// the tree editor. The statuses loaded in the background decide which of the model's
        /// transfer variants stay in the list.
        /// </summary>
        private void GetStatuses(SavedFormsOperationEventArgs args)
        {
            // Starts empty, so if the background load never assigns it, every rule below treats
            // each status as missing.
            var statuses = new List<int>();

            BeginBackgroundCommand(
                "Загрузка прав на отчет...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    bgh => statuses = SimpleModel.GetStatusesForSavedForm())
                .OnCompleted((s, e) =>
                {
                    // Only the first selected form's TaskLink and SavedFormLink are used; this
                    // model call runs in the completion handler, not in the background step.
                    var transferVariantes = SimpleModel.GetSavedFormStatuses(args.SavedForms[0].TaskLink, args.SavedForms[0].SavedFormLink);

                    // With no transfer variants at all, the current status is reported and the
                    // editor is not opened.
                    if (!transferVariantes.Items.Any())
                    {
                        View.ShowMessageBox(
                            "Смена статуса недоступла для статуса: " + transferVariantes.CurrentStatus,
                            "Внимание",
                            ChooseBoxButtons.Ok,
                            ChooseIcons.Information);
                        return;
                    }

                    // From Accepted: if the loaded statuses contain neither Sended nor InProgress,
                    // both variants are removed; otherwise Accepted is removed when it is not
                    // among the loaded statuses.
                    if (transferVariantes.CurrentStatus == (int)StandardSavedFormStatus.Accepted)
                    {
                        if (!statuses.Contains((int)StandardSavedFormStatus.Sended) &&
                            !statuses.Contains((int)StandardSavedFormStatus.InProgress))
                        {
                            transferVariantes.Items.Remove(
                                transferVariantes.Items.First(si => Convert.ToInt32(si.Get("LINK")) == (int)StandardSavedFormStatus.Sended));

                            transferVariantes.Items.Remove(
                                transferVariantes.Items.First(si => Convert.ToInt32(si.Get("LINK")) == (int)StandardSavedFormStatus.InProgress));
                        }
                        else if (!statuses.Contains((int)StandardSavedFormStatus.Accepted))
                        {
                            transferVariantes.Items.Remove(
                                transferVariantes.Items.First(si => Convert.ToInt32(si.Get("LINK")) == (int)StandardSavedFormStatus.Accepted));
                        }
                    }
                    else if (transferVariantes.CurrentStatus == (int)StandardSavedFormStatus.Sended)
                    {
                        // From Sended: the Accepted variant stays only when Accepted is among the
                        // loaded statuses.
                        if (!statuses.Contains((int)StandardSavedFormStatus.Accepted))
                        {
                            transferVariantes.Items.Remove(
                                transferVariantes.Items.First(si => Convert.ToInt32(si.Get("LINK")) == (int)StandardSavedFormStatus.Accepted));
                        }
                    }
                    else
                    {
                        // For any other current status: Plan and InProgress are both removed when
                        // neither is among the loaded statuses.
                        if(!statuses.Contains((int)StandardSavedFormStatus.Plan) &&
                            !statuses.Contains((int)StandardSavedFormStatus.InProgress))
                        {
                            transferVariantes.Items.Remove(
                                transferVariantes.Items.First(si => Convert.ToInt32(si.Get("LINK")) == (int)StandardSavedFormStatus.Plan));

                            transferVariantes.Items.Remove(
                                transferVariantes.Items.First(si => Convert.ToInt32(si.Get("LINK")) == (int)StandardSavedFormStatus.InProgress));
                        }
                    }

                    // The trimmed variants and the current account reach the editor through
                    // Additional under these keys.
                    args.Additional.Add("TRANSFER_VARIANTS", transferVariantes);
                    args.Additional.Add("CURRENT_ACCOUNT", SvodApplication.CurrentUser.Account);

                    // OnTreeEdit receives the same args object, now with the added keys.
                    OnTreeEdit(args);
                })
                .OnFailed((s, e) =>
                    Tasks.SaveAndShowSvodError("Ошибка при загрузке прав", e)));
        }

        /// <summary>
        /// Checks whether every created form can move to the status picked in the editor, and only
        /// then changes them. If any form is refused, the refusals are shown and no status changes.
        /// </summary>
        private void SetStatuses(SavedFormsOperationEventArgs args)
        {
            // The target status comes from Additional under "LINK_SAVED_FORM_STATUS"; the comment
            // defaults to an empty string.
            var statusTo = Convert.ToInt32(args.Additional["LINK_SAVED_FORM_STATUS"]);
            var note = args.GetAdditional("COMMENT", string.Empty);
            List<SavedFormStatus> changeResult = null;

            // Uncreated forms are dropped; if none are left, the user gets a notice instead.
            var forms = args.SavedForms.Where(sf => sf.SavedFormLink > 0).ToList();

            if(forms.Count == 0)
            {
                ChooseBox.Show(
                    "Смена статуса недоступна для несозданных отчетов" +
                    ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Information);
                return;
            }

            BeginBackgroundCommand(
                "Проверка прав...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    bgh => changeResult = SimpleModel.GetSavedFormChangeStatusResult(forms, statusTo))
                        .OnCompleted((s, e) =>
                        {
                            // A null or empty result means no form was refused, so the change goes
                            // ahead; otherwise the refused forms are listed and nothing is
                            // changed.
                            if (changeResult == null || changeResult.Count == 0)
                                ChangeStatuses(forms, note);
                            else
                                View.ShowProtocol("Смена статуса невозможна для следующих отчетов:", changeResult);
                        })
                        .OnFailed((s, e) =>
                        {
                            Tasks.SaveAndShowSvodError("Ошибка при смене статуса", e);
                        }));
        }

        /// <summary>
        /// Changes the status in one background command: it downloads changed data first, then sets
        /// the status, then writes an event-log entry that ties the result's LogID to the user's
        /// comment.
        /// </summary>
        private void ChangeStatuses(List<SavedFormOpenInfo> docs, string note)
        {
            SvodSaveResult saveResult = new SvodSaveResult();

            BeginBackgroundCommand(
                "Смена статуса...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    bgh =>
                    {
                        // Changed data is downloaded before the status is set, so the status
                        // change works on current data.
                        DownloadChangedData(docs, true);
                        saveResult = SimpleModel.SetSavedFormStatus(bgh, docs);
                        // Logged before the completion handler checks ErrorID, so an entry is
                        // written for every call that reaches this line.
                        base.SimpleModel.DataSource.AddToEventLog(EventLogTypes.SavedFormStatusChanged,
                            saveResult.LogID, note);
                    })
                        .OnCompleted((s, e) =>
                        {
                            // An ErrorID of zero means success: a short confirmation is shown and
                            // the list reloads. Any other value shows the model's HTML output and
                            // no reload.
                            if (saveResult.ErrorID == 0)
                            {
                                View.ShowProtocol(null, new[] { new Err(0, "Смена статуса успешно выполнена") });
                                BeginLoading();
                                return;
                            }
                            
                            View.ShowHtmlProtocol(saveResult.OutputMessage);
                        })
                        .OnFailed((s, e) =>
                        {
                            Tasks.SaveAndShowSvodError("Ошибка при смене статуса", e);
                        }),
                new ViewContext.OverrideProperties { SuppressBringToForegroundMode = SuppressBringToForegroundMode.Suppress });
        }

        
        /// <summary>
        /// Compares exactly two saved forms: the first and second entries of the list.
        /// </summary>
        private void CompareReports(List<SavedFormOpenInfo> savedForms)
        {
            // Unlike the other actions, this one refuses the whole selection if any form is
            // uncreated, instead of filtering those forms out.
            if (savedForms.Any(sf => sf.SavedFormLink <= 0))
            {
                ChooseBox.Show(
                    "Сравнение недоступно для несозданных отчетов" +
                    ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Information);

                return;
            }

            // In HtmlTable mode on a non-web client, a comparison presenter opens in its own
            // window instead of running the background comparison.
            if (SimpleModel.Settings.CompareMode == SavedFormCompareMode.HtmlTable && !SvodApplication.IsWebClient)
            {
                var frameContext = new FrameContext(FrameType.Blank)
                {
                    FrameInfo = new FrameInfo
                                {
                                    Text = "Сравнение отчетов"
                                },
                    ViewShowMode = ViewShowMode.Window
                };

                // The presenter is resolved against the first form's DataSource and given both
                // forms as its identifier.
                var presenter =
                    DomainProvider.ResolvePresenter<
                        CompareTablesPresenter>(
                        savedForms[0].DataSource,
                        new CompareTablesIdentifier
                        {
                            SavedFormInfoFirst = savedForms[0],
                            SavedFormInfoSecond = savedForms[1]
                        }, frameContext);

                presenter.BeginOpen(null, null);

                return;
            }

            // The comparison returns rows of differences, but only their count is used below.
            List<object[]> protocol = null;

            BeginBackgroundCommand(
                "Сравнение отчетов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    bgh => protocol = new SavedFormDataComparer(SimpleModel.DataSource).Compare(savedForms[0], savedForms[1]))
                    .OnCompleted((s, e) =>
                        {
                            // Zero rows shows the success text; any rows show the discrepancy
                            // text. A null result shows nothing.
                            if (protocol != null)
                                View.ShowProtocol(string.Empty, new[] { new Err(0, protocol.Count == 0 ? "Сравнение завершено успешно" : "Обнаружены расхождения") });
                        })
                        .OnFailed((s, e) =>
                        {
                            Tasks.SaveAndShowSvodError("Ошибка при сравнении отчетов", e);
                        }));
        }

        /// <summary>
        /// Создает уведомлениия
        /// </summary>
        /// <param name="args"></param>
        private void CreateNotifications(SavedFormsOperationEventArgs args)
        {
            // The view state comes from Additional under "VIEW_STATE" and, if that is missing,
            // from the navigation view's filter; if both are null the method returns without a
            // message.
            var viewState = DictionaryHelper.GetValueOrDefault((IDictionary<string, object>) args.Additional, "VIEW_STATE",
                (ReportFilterViewState) null) ?? NavigationView?.GetFilterViewState();

            if (viewState == null)
                return;

            // The task needs exactly one concrete period, so no period, more than one period, or
            // the "all periods" flag, is refused.
            if (viewState.Periods.Count != 1)
            {
                ChooseBox.Show("Выберите один период", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }

            // Exactly one period is present at this point.
            if (viewState.Periods[0].AllPeriods)
            {
                ChooseBox.Show("Снимите галочку 'Все периоды'", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }

            // A checked row without a LINK_TASK value would fail in Convert.ToInt32; an empty
            // selection passes an empty list of task links.
            var rows = View.GetCheckedRows(false);
            var taskLinks = rows.Count == 0
                                   ? new List<int>()
                                   : rows.Select(r => Convert.ToInt32(r["LINK_TASK"])).ToList();

            // The named task receives this presenter, the view state, the date (today by default),
            // the task links and the operation code in one dictionary.
            TaskProvider.Tasks["Svod.CreateSavedFormNotifications"].Execute(
                new Dictionary<string, object>
                    {
                        {"PRESENTER", this},
                        {"VIEWSTATE", viewState},
                        {"DATE", (DateTime) args.GetAdditional("DATE", DateTime.Today)},
                        {"TASKS", taskLinks},
                        {"codeOperation", args.OperationCode}
                    });
        }

        /// <summary>
        /// Импорт отчетов из сервиса.
        /// </summary>
        /// <param name="args"></param>
        private void ImportFromServiceBudget(SavedFormsOperationEventArgs args)
        {
            // Both dates default to today and the layout name "MAKET" defaults to an empty string
            // when missing from Additional.
            SavedFormTasks.ImportServiceIXTEREN(this,
                (DateTime)args.GetAdditional("DATE_BEGIN", DateTime.Today),
                (DateTime)args.GetAdditional("DATE_END", DateTime.Today),
                (string)args.GetAdditional("MAKET", ""), DataSource);
        }

        /// <summary>
        /// Подписание ЭЦП.
        /// </summary>
        public void TryEdsSign(List<SavedFormOpenInfo> savedForms)
        {
            // Only created forms can be signed; if none are selected, the user gets a notice.
            var notEmptyItems = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();

            if (notEmptyItems.Count == 0)
            {
                ChooseBox.Show(
                    "Подписание недоступно для несозданных отчетов" +
                    ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Information);

                return;
            }

            // Simple signs right away through TrySignObjects with print-info wrappers; the three
            // client- or Windows-side schemas fill the forms and open a selection under
            // "SAVED_FORM_SIGN_MODEL" instead.
            switch (SimpleModel.Settings.ReportEdsSchema)
            {
                case ReportEdsSchema.Simple:
                    TrySignObjects(new EdsSavedFormSignContext
                                       {
                                           SavedForms = notEmptyItems.Select(s => new SavedFormPrintInfo(s)).ToList()
                                       });
                    break;
                case ReportEdsSchema.SignInClient:
                case ReportEdsSchema.SignInWindows:
                case ReportEdsSchema.OnlyLocalClient:
                    // The full list is passed here, while the selection below gets only the
                    // created forms.
                    SimpleModel.FillSavedForms(savedForms);
                    OnValuesSelecting(new SelectingViewEventArgs("SAVED_FORM_SIGN_MODEL", notEmptyItems));
                    break;
            }
        }

        /// <summary>
        /// Подписание отчета ЭЦП.
        /// </summary>
        /// <param name="bgHandler"></param>
        /// <param name="context"></param>
        public override void FillSignContext(IBackgroundHandler bgHandler, EdsSignContext context)
        {
            // The context must be an EdsSavedFormSignContext, because the cast would fail for any
            // other type.
            SimpleModel.FillSignContext(bgHandler, (EdsSavedFormSignContext)context);
        }

        /// <summary>
        /// Сохранение данных в БД с подписью.
        /// </summary>
        /// <param name="bgHandler"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override SvodSaveResult OnDataSignedInternal(IBackgroundHandler bgHandler, EdsSignEventArgs args)
        {
            // Saving the signed data is left entirely to the model; its result is what
            // OnSignObjectsCompleted receives.
            return SimpleModel.SaveEds(bgHandler, args.SignContext);
        }

        /// <summary>
        /// Подпись выбранных объектов завершена.
        /// </summary>
        /// <param name="saveResult"></param>
        /// <param name="signContext"></param>
        public override void OnSignObjectsCompleted(SvodSaveResult saveResult, EdsSignContext signContext)
        {
            // The base handler runs first, even when the result is null.
            base.OnSignObjectsCompleted(saveResult, signContext);

            if (saveResult == null)
                return;

            if (saveResult.ErrorID == 0)
            {
                // On success, only the signed forms are refreshed from the server; each print-info
                // item becomes an open-info item for UpdateListFromServer.
                UpdateListFromServer(((EdsSavedFormSignContext)signContext).SavedForms.Select<SavedFormPrintInfo, SavedFormOpenInfo>(s => s).ToList());
            }

            // The HTML protocol is shown on success and on error alike.
            View.ShowHtmlProtocol(saveResult.OutputMessage);
        }

        /// <summary>
        /// Снятие подписи ЭЦП с отчетов.
        /// </summary>
        /// <param name="savedForms"></param>
        private void TryEdsUnsign(List<SavedFormOpenInfo> savedForms)
        {
            // Removes the signature from created forms. Depending on the user's grants, it may
            // then remove the versions that are no longer active.
            List<Err> res = null;

            var formsToUnsign = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (formsToUnsign.Count == 0)
            {
                ChooseBox.Show(
                    "Снятие подписи недоступно для несозданных отчетов" +
                    ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание",
                    ChooseBoxButtons.Ok,
                    ChooseIcons.Information);

                return;
            }

            // Set in the background step and read in the completion handler, so the deletion
            // follows the grant checked at unsign time.
            var canDelete = false;

            BeginBackgroundCommand(
                "Снятие подписи...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    bgh =>
                        {
                            // The grant with code "136" is passed to the model and also decides
                            // whether inactive versions may be deleted afterwards.
                            var grantUnsign = SvodApplication.CurrentUser.HasGrants("136");
                            // A non-null result means the model refused at least part of the
                            // request, and the completion handler lists those refusals.
                            res = SimpleModel.EdsBeforeUnsign(bgh, formsToUnsign, grantUnsign);
                            canDelete = grantUnsign;
                        })
                    .OnCompleted((s, e) =>
                    {
                        var message = "Снятие подписи успешно завершено";

                        // Each refusal's format string is applied and parsed into object-path
                        // messages, and AddInfoForMessages then adds hints about status
                        // transitions.
                        if (res != null)
                        {
                            var messages = new List<Err>();

                            foreach (var mess in res)
                                messages.AddRange(ObjectPathParser.Parse(mess.SetStringFormatedWith(mess.FormatString)));

                            AddInfoForMessages(messages, "Снятие подписи недоступно для статуса: ", "Перевести отчет в статус ");
                            View.ShowProtocol("Снятие подписи невозможно для следующих отчетов:", messages);
                        }
                        else
                        {
                            // Users with grant "4" get the plain message; other users are told
                            // about manual saving, and the view switches to manual custom save.
                            if (SvodApplication.CurrentUser.HasGrants("4"))
                                View.ShowMessageBox(message, this.ViewTitle, ChooseBoxButtons.Ok, ChooseIcons.Information);
                            else
                            {
                                View.ShowMessageBox(message + "\nСохранение доступно для ручного сохранения",
                                                    this.ViewTitle, ChooseBoxButtons.Ok, ChooseIcons.Information);
                                if (View != null)
                                    View.EditManuallyCustomSave(false, false);
                            }

                            // Deleting inactive versions is tried only on success, only with the
                            // "136" grant, and only if CheckForDeleteNotActive agrees; it then
                            // chains into DeleteReports and a reload.
                            if (canDelete && CheckForDeleteNotActive(formsToUnsign))
                                DeleteNotActiveReports(formsToUnsign);
                        }
                    })
                    .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при снятии подписи", e)));
        }


        ///<summary>
        ///Сохранение отчетов, перевод отчетов в статус. На клиент приходят файлы и подписи.
        ///</summary>
        public override void AfterSignObjects(IBackgroundHandler bgHandler, EdsSignContext signContext)
        {
            // The model's SignData runs before the base step, so the data is saved and the status
            // changed before the common post-signing work.
            SimpleModel.SignData(bgHandler, signContext);

            base.AfterSignObjects(bgHandler, signContext);
        }
    }
}
