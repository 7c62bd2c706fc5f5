/*
 * Presenter for a report task list used for checking: it maps operation codes from the view to
 * handlers for opening, signing, unsigning, mail settings and status changes. Each handler runs
 * its work as a background command. The background lambda stores its outcome in a captured local,
 * and the OnCompleted callback then reads that local to update the view. Changing status takes two
 * background steps. SetStatuses asks the model which forms may move to the target status and
 * applies the policy for unsigned attached files. ChangeStatuses then applies the change, passing
 * the model only the comment, so it is reached only after that check on the same model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.Collections;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    using OverrideProperties = Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties;
    using SavedForm = Allabex.Svod.DomainObjects.MetaData.SavedForm;

    public class ReportTaskListCheckPresenter : ReportTaskListPresenterTemplate<IReportTaskListCheckView, ReportTaskListCheckModel>
    {
        #region Свойства

        /// <summary>
        /// All three navigation members return null, so this presenter gives the base template no
        /// navigation presenter, model or view.
        /// </summary>
        public override ReportNavigationPresenter NavigationPresenter
        {
            get { return null; }
        }

        public override ReportNavigationModel NavigationModel
        {
            get { return null; }
        }

        public override IReportNavigationView NavigationView
        {
            get { return null; }
        }

        #endregion

        #region Обработка операций

        /// <summary>
        /// Routes by the operation code string; any code not matched here is passed to the base
        /// template's handler.
        /// </summary>
        public override void ExecuteOperation(IReportTaskListView sender, SavedFormsOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "EDIT":
                    OpenReport(args);
                    break;

                case "SIGN":
                    SignReports(args);
                    break;

                case "UNSIGN":
                    UnsignReports(args);
                    break;

                // SET_SEND_MAIL and UNSET_SEND_MAIL share one handler and differ only in the
                // boolean they pass.
                case "SET_SEND_MAIL":
                    SetSendMail(true);
                    break;

                case "UNSET_SEND_MAIL":
                    SetSendMail(false);
                    break;

                case "GET_STATUSES":
                    GetStatuses(args);
                    break;

                case "SET_STATUSES":
                    SetStatuses(args);
                    break;

                default:
                    base.ExecuteOperation(sender, args);
                    break;
            }
        }

        /// <summary>
        /// Opens only the first form in args.SavedForms. When Additional holds CHANGE_STATUS set to
        /// true, it first saves that form with the checking status and opens it only if the save
        /// reports ErrorID 0.
        /// </summary>
        private void OpenReport(SavedFormsOperationEventArgs args)
        {
            var saveResult = (SvodSaveResult)null;
            var additional = args.Additional;
            // A null Additional or a missing key gives false, so the form opens directly without a
            // status change.
            var flag = additional != null && additional.ContainsKey("CHANGE_STATUS") &&
                       Convert.ToBoolean(additional["CHANGE_STATUS"]);
            // The model is filled from the whole list before indexing, so an empty list throws at
            // the next line.
            SimpleModel.FillSavedForms(args.SavedForms);
            var savedFormInfo = args.SavedForms[0];
            if (flag)
            {
                BeginBackgroundCommand("Смена статуса отчета...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // The form description is loaded fresh inside the background command, so the
                    // status is set on current data rather than on the list row.
                    var savedForm = new SavedForm(LoadDataModel2.GetSavedFormDescription(bgHandler, savedFormInfo.SavedFormLink, new LoadDataContext2(savedFormInfo.DataSource, false)));
                    // The target status link is chosen from the statuses the model already holds,
                    // not from the operation arguments.
                    var checkingSavedFormStatusLink = SavedFormStatusUtils.GetCheckingSavedFormStatusLink(SimpleModel.Statuses);
                    savedForm.SavedFormStatusLink = checkingSavedFormStatusLink;
                    saveResult = SaveDataModel.SaveSavedFormStatuses(bgHandler, savedFormInfo.DataSource, new List<SavedForm> { savedForm });
                    result = null;
                    return true;
                }).OnCompleted((s, e) =>
                {
                    // saveResult stays null if the background lambda stopped before the save, and
                    // in that case nothing is opened or shown.
                    if (saveResult == null)
                        return;
                    if (saveResult.ErrorID == 0)
                    {
                        SavedFormTasks.OpenSavedForm(savedFormInfo, null);
                    }
                    else
                    {
                        // On a save error the form is not opened; the view receives the save
                        // result instead.
                        View.OnOutcomeSaved(saveResult);
                    }
                }).OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при смене статуса", e)));
            }
            else
            {
                SavedFormTasks.OpenSavedForm(savedFormInfo, null);
            }
        }

        /// <summary>
        /// Signs every form in args.SavedForms with the comment from Additional["COMMENT"], then
        /// shows the protocol the model returns.
        /// </summary>
        private void SignReports(SavedFormsOperationEventArgs args)
        {
            var result = (ReportTaskListCheckModel.SavedFormSignResult)null;
            BeginBackgroundCommand("Подпись отчетов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result2, object[] parameters) =>
                {
                    result2 = null;
                    // The cast uses as, so a non-string comment arrives as null rather than
                    // throwing.
                    var note = args.Additional["COMMENT"] as string;
                    result = SimpleModel.SignReports(bgHandler, args.SavedForms, note);
                    return true;
                }).OnCompleted((s, e) =>
                {
                    if (result != null && result.Protocol != null)
                        View.ShowHtmlProtocol(result.Protocol.ToString(), "Установка подписей");
                    // Signing with an electronic signature is attempted only when the model's save
                    // reported ErrorID 0 and the UseEds setting is on.
                    if (result != null && result.SaveResult != null && result.SaveResult.ErrorID == 0 && SimpleModel.Settings.UseEds)
                        TryEdsSign(args.SavedForms);
                }).OnTerminate(s => TerminationType.Clean)
            .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при подписи отчетов", e)));
        }

        /// <summary>
        /// Removes the signatures through the model and shows the returned StringBuilder as an HTML
        /// protocol; a null result shows nothing.
        /// </summary>
        private void UnsignReports(SavedFormsOperationEventArgs args)
        {
            var result = (StringBuilder)null;
            BeginBackgroundCommand("Снятие подписи...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result2, object[] parameters) =>
                {
                    result2 = null;
                    var note = args.Additional["COMMENT"] as string;
                    result = SimpleModel.UnsignReports(bgHandler, args.SavedForms, note);
                    return true;
                }).OnCompleted((s, e) =>
                {
                    if (result != null)
                        View.ShowHtmlProtocol(result.ToString(), "Снятие подписей");
                }).OnTerminate(s => TerminationType.Clean)
            .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при снятии подписи отчетов", e)));
        }

        /// <summary>
        /// Sends the flag to the model in the background; there is no completion handler, so the
        /// view is not refreshed afterwards.
        /// </summary>
        private void SetSendMail(bool value)
        {
            BeginBackgroundCommand("Установка настройки...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.SetSendMail(bgHandler, value);
                    return true;
                })
                .OnTerminate(s => TerminationType.Clean)
                .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при подписи отчетов", e)));
        }

        /// <summary>
        /// Builds the list of statuses allowed for every selected form and returns it to the view
        /// through the same args.
        /// </summary>
        private void GetStatuses(SavedFormsOperationEventArgs args)
        {
            var statuses = new List<int>();
            BeginBackgroundCommand("Загрузка прав на отчет...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result2, object[] parameters) =>
                {
                    for (var i = 0; i < args.SavedForms.Count; i++)
                    {
                        // The first form sets the starting list from its true entries, and each
                        // later form only removes statuses it marks false. Example: form 0 gives
                        // {1:true, 2:true, 3:false}, so the list is [1,2]; form 1 gives {1:false,
                        // 2:true}, so the list becomes [2]. A status missing from a later form's
                        // map is kept.
                        foreach (var k in SimpleModel.GetFormRights(bghandler, args.SavedForms[i]).Statuses)
                        {
                            if (k.Value)
                            {
                                if (i == 0)
                                    statuses.Add(k.Key);
                            }
                            else if (i != 0)
                            {
                                statuses.Remove(k.Key);
                            }
                        }
                    }
                    // The list travels back inside args.Additional, and the view reads it in
                    // AfterBackgroundOperation.
                    args.Additional.Add("STATUSES", statuses);
                    result2 = null;
                    return true;
                })
                .OnCompleted((s, e) =>
                {
                    // The view is called back only when the command completed normally; a
                    // cancelled run leaves it without STATUSES.
                    if (e == CompleteState.Complete) View.AfterBackgroundOperation(args);
                })
                .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при загрузке прав", e)));
        }

        /// <summary>
        /// First stage of a status change: checks rights for the existing forms, applies the
        /// unsigned-files policy, then hands over to ChangeStatuses.
        /// </summary>
        private void SetStatuses(SavedFormsOperationEventArgs args)
        {
            var statusTo = Convert.ToInt32(args.Additional["LINK_SAVED_FORM_STATUS"]);
            var note = args.GetAdditional("COMMENT", string.Empty);
            // Only the presence of the CONFIRMED key counts, so any value marks the request as
            // already confirmed.
            var confirmed = args.Additional.ContainsKey("CONFIRMED");
            var changeResult = (ChangeStatusResult)null;
            // Forms with SavedFormLink not greater than zero have not been created yet and are
            // dropped; if none are left, a warning is shown and no background work starts.
            var forms = args.SavedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (forms.Count == 0)
            {
                ChooseBox.Show("Смена статуса недоступна для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }
            BeginBackgroundCommand("Проверка прав...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    // The view is unbound from the main thread while the model is queried in the
                    // background. Both OnCompleted and OnFailed bind it again, so every exit path
                    // restores it.
                    MainThreadSynchronizationContext.Post(s => View.UnBindData(), null);
                    changeResult = SimpleModel.GetChangeStatusLinks(bghandler, forms, statusTo);
                    result = null;
                    return true;
                })
                .OnCompleted((s, e) =>
                {
                    View.BindData();
                    if (e == CompleteState.Complete)
                    {
                        // An empty or null check result means none of the forms may change status,
                        // so the flow stops with a warning.
                        if (changeResult == null || changeResult.SavedFormsWithChangedStatus.Count == 0)
                        {
                            ChooseBox.Show("Нет прав на смену статусов отчетов", "Внимание",
                                ChooseBoxButtons.Ok, ChooseIcons.Warning);
                            return;
                        }

                        if (changeResult.SavedFormsWithNotSignedFiles.Any())
                            switch (SimpleModel.Settings.ReportsWithNotSignedFilesStatusChangeAction)
                            {
                                // CancelOperation rejects the whole pending change on the model
                                // before showing the protocol, so nothing from this check is
                                // applied later.
                                case ReportsWithNotSignedFilesStatusChangeAction.CancelOperation:
                                    SimpleModel.FullReject();
                                    View.ShowHtmlProtocol(SvodHtmlProtocol.GetHtmlProtocol(
                                            @"<span class=""error"">Не у всех выбранных отчетов прикрепленные файлы подписаны ЭП. "
                                            + @"Смена статуса невозможна (настройка комплекса)</span>",
                                            "Смена статусов отчетов")
                                        .ToString());
                                    return;

                                case ReportsWithNotSignedFilesStatusChangeAction.AskUser:
                                    // A confirmed request breaks out of the switch and continues
                                    // to ChangeStatuses; any policy value not listed also
                                    // continues there.
                                    if (confirmed)
                                        break;
                                    // The user's answer comes back as a new SET_STATUSES operation
                                    // for the same forms, carrying the comment, the target status
                                    // and the confirmation mark.
                                    View.ConfirmOperation("SET_STATUSES",
                                        "Не у всех выбранных отчетов прикрепленные файлы подписаны ЭП. Продолжить смену статуса?",
                                        forms, new SerializableDictionary<string>
                                        {
                                            { "COMMENT", note },
                                            { "LINK_SAVED_FORM_STATUS", statusTo.ToString() },
                                            { "CONFIRMED", "true" }
                                        });
                                    return;
                            }

                        // Reached only after a completed check that granted at least one status
                        // change and passed the unsigned-files policy.
                        ChangeStatuses(forms, note);
                    }
                })
            .OnFailed((s, e) =>
                {
                    View.BindData();
                    Tasks.SaveAndShowSvodError("Ошибка при проверке прав", e);
                }));
        }

        /// <summary>
        /// Second stage: applies the change prepared by the check, then notifies about and reloads
        /// the forms in docs, which are used only after completion.
        /// </summary>
        private void ChangeStatuses(List<SavedFormOpenInfo> docs, string note)
        {
            // saveResult starts as a fresh object rather than null, so the ErrorID test below
            // cannot hit a null even if the lambda never assigns it.
            var saveResult = new SvodSaveResult();
            BeginBackgroundCommand("Смена статуса...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] args) =>
            {
                MainThreadSynchronizationContext.Post(s => View.UnBindData(), null);
                result = null;
                saveResult = SimpleModel.ChangeStatuses(bgHandler, note);
                return true;
            }).OnCompleted((s, e) =>
            {
                View.BindData();
                // A run that did not complete rejects the pending change on the model and brings
                // the window back to the user.
                if (e != CompleteState.Complete)
                {
                    SimpleModel.FullReject();
                    ViewContext.BringToForeground();
                }
                else if (saveResult.ErrorID == 0)
                {
                    // On success a notice is sent for each form, and then only those forms are
                    // reloaded from the server.
                    foreach (var savedFormOpenInfo in docs)
                        SavedFormTasks.SendNotice(this, savedFormOpenInfo);
                    UpdateListFromServer(docs);
                }
                else
                {
                    ViewContext.BringToForeground();
                    // On a save error the outcome goes through the OnSaved handler with the model
                    // as OutcomeInfo, so it is reported the same way as a normal save result.
                    OnSaved(this, new SaveCompleteEventArgs
                    {
                        OutcomeInfo = SimpleModel,
                        SaveResult = saveResult,
                        CompleteState = CompleteState.Complete
                    });
                }
            })
            .OnFailed((s, e) =>
            {
                // The view is rebound before the error is shown, matching the UnBindData posted at
                // the start of the command.
                View.BindData();
                Tasks.SaveAndShowSvodError("Ошибка при смене статуса", e);
            }),
            new OverrideProperties { SuppressBringToForegroundMode = SuppressBringToForegroundMode.DontRestore });
        }
        #endregion
    }
}
