/*
 * Runs the report actions of the task list: business-process operations, control-relation checks
 * ("KS"), limit checks ("MDKS"), totals calculation, autofill, consolidation, and
 * create-and-autofill. Most actions come in two steps. A Try* method first drops reports whose
 * SavedFormLink is not positive. It then runs a background command that refreshes the selected
 * forms through SimpleModel.FillSavedForms and keeps those with the needed right (IsCheck or
 * IsWrite). On completion it either raises OnValuesSelecting with a selection key, or calls
 * ReportCalculationsPresenter directly. The second-step methods take a DictionaryList, cast the
 * "CONTEXT" entry of its first row, and hand it on from a background command's completion handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.HostContainer.Style;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.BPMSContext;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public partial class ReportTaskListPresenterTemplate<TView, TModel> : BaseDictionaryPresenterTemplate<TView, TModel>
            where TView : Svod.Views.UI.Report.TaskList.IReportTaskListView
            where TModel : Svod.DomainModels.Report.TaskList.IReportTaskListModel
    {
        #region Поля

        /// <summary>
        /// Контекст отправки в BPMS
        /// </summary>
        protected BpmsDocumentListInfo BpmsContext;
        #endregion

        #region Контекстное меню BPMS
                
        /// <summary>
        /// Выполняет операцию с бизнес процессом
        /// </summary>
        public void ExecuteBPMSOperation(SavedFormsOperationEventArgs args)
        {
            #region Проверка созданности/привязанности отчета

            // Only the first selected form is used; the other forms in args.SavedForms are
            // ignored. A SavedFormLink of zero or less marks a report that has not been created
            // yet, so no business process can be attached to it.
            if (args.SavedForms[0].SavedFormLink <= 0)
            {
                // The message appends ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM. Returning
                // here leaves SimpleModel.BpmsReportIdentifier as it was after the previous call.
                ChooseBox.Show(String.Format("Бизнес-процессы недоступны для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            #endregion

            #region Формирование контекста отправки в BPMS

            // SimpleModel.BpmsKey serves twice: it selects the storage instance and it is the key
            // of the item read from it.
            var outcomeInfo = OutcomeInfoStorage.GetInstance(SimpleModel.BpmsKey).Get(SimpleModel.BpmsKey);
            // ObjectLink is read once, because it goes into the identifier below.
            var objectLink = args.SavedForms[0].ObjectLink;
            // The identifier is stored on the model, so each call overwrites the last one.
            // ObjectCode prefixes the form code, so form code F1 gives "SVOD_F1".
            SimpleModel.BpmsReportIdentifier = new Svod.DomainObjects.ModelIdentifiers.Report.SavedForm.ReportIdentifier
            {
                FormLink = args.SavedForms[0].FormLink, 
                SavedFormLink = args.SavedForms[0].SavedFormLink, 
                TaskLink = args.SavedForms[0].TaskLink, 
                ObjectLink = objectLink, 
                ObjectCode = String.Format("SVOD_{0}", args.SavedForms[0].FormCode)
            };

            // Stays null when Additional is null or has no "LINK_SAVED_FORM_STATUS" key; the
            // "stepStatus" entry is then null.
            string linkSavedFormStatus = null;
            if ((args.Additional != null) && (args.Additional.ContainsKey("LINK_SAVED_FORM_STATUS")))
            {
                // Calls ToString on the stored value, so a null value under this key throws here.
                linkSavedFormStatus = args.Additional["LINK_SAVED_FORM_STATUS"].ToString();
            }
            // This dictionary is the only argument passed to the task that is executed below.
            var data = new Dictionary<string, object>
                       {
                           {"OutcomeInfo", outcomeInfo},
                           {"Key", SimpleModel.BpmsKey},
                           {"stepStatus", linkSavedFormStatus}
                       };
            #endregion

            #region Создание бизнес-процесса

            // The task is looked up by operation code through BPMSTasks (ReportTaskListPresenterTemplate.BpmsPrintingAndEArchive.cs).
            TaskProvider.Tasks[BPMSTasks[args.OperationCode]].Execute(data);

            #endregion
        }

        #endregion

        #region Проверка КС
        
        /// <summary>
        /// Public entry point for the control-relation check. It needs at least one created report
        /// among savedForms, and passes checkMode through unchanged to the settings.
        /// </summary>
        public void TryCheckKS(List<SavedFormOpenInfo> savedForms, Allabex.Svod.Utils.Enums.CheckKSMode checkMode)
        {
            // An empty savedForms list also ends here with the "uncreated reports" warning.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                ChooseBox.Show(String.Format("Проверка невозможна для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            // Written by the background action and read by the completion handler. It stays null
            // if FillSavedForms throws before the assignment.
            List<SavedFormOpenInfo> forms = null;
            this.BeginBackgroundCommand("Проверка КС...", 
                    BghInViewContextBuilder.FromAction(
                            () => 
                                {
                                    // The same SavedFormOpenInfo objects are filled and then
                                    // filtered, so the filter below reads their flags after the
                                    // fill.
                                    SimpleModel.FillSavedForms(savedForms);
                                    // Example: three forms are selected, one has SavedFormLink 0
                                    // and one has IsCheck false. Only the remaining form is kept.
                                    forms = savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsCheck).ToList();
                                }
                        ).OnCompleted(
                                (s2, e2) =>
                                {
                                    // Created forms can still all lack IsCheck. That case reports
                                    // missing rights, not uncreated reports.
                                    if ((forms != null) && forms.Any())
                                    {
                                        // ActionType.CheckKS is what tells this request apart from
                                        // the MDKS one, which uses the same settings type.
                                        ReportCalculationsSettingsIdentifier settings = new ReportCalculationsSettingsIdentifier
                                        {
                                            ActionType = Svod.Utils.Enums.ActionType.CheckKS,
                                            SavedForms = forms,
                                            CheckKSMode = checkMode
                                        };
                                        // The "CHECK_KS" selection blocks this presenter's
                                        // ViewContext, allows multiple selection and carries the
                                        // settings as its outcome identifier.
                                        OnValuesSelecting(new SelectingViewEventArgs.Builder("CHECK_KS", null).BlockingViewContext(this.ViewContext).OutcomeIdentifier(settings).MultiSelect().Build());                                        
                                    }
                                    else
                                    {
                                        // Only reached when no created form has IsCheck set.
                                        ChooseBox.Show("Нет прав на проверку контрольных соотношений", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                                    }
                                }
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при проверке контрольных соотношений", e3)
                        ), 
            new ViewContext.OverrideProperties { HostContainerStyle = new HostContainerStyle { ButtonsVisible = true } });
        }

        /// <summary>
        /// Only the first row's "CONTEXT" entry is used. A different type there throws
        /// InvalidCastException before the background command is started, so OnFailed does not
        /// handle it.
        /// </summary>
        private void CheckKS(Allabex.Core.Collections.DictionaryList selectedValues)
        {
            SavedFormCheckKSContext context = (SavedFormCheckKSContext)selectedValues[0]["CONTEXT"];
            BeginBackgroundCommand("Проверка КС...",
                    BghInViewContextBuilder.FromAction(
                            () =>
                            {
                                // The background action only calls ThreadSleep(1000). The check
                                // itself runs in the completion handler.
                                ThreadSleep(1000);
                            }
                        ).OnCompleted(
                                (s2, e2) => SavedFormCheckKSPresenter.CheckInsideKS(this, context)
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при подготовке к проверке КС", e3)
                        ));
        }

        #endregion

        #region Проверка МДКС
        
        /// <summary>
        /// Same flow as TryCheckKS, but it uses ActionType.CheckLimit and the selection key
        /// "CHECK_MDKS".
        /// </summary>
        private void TryCheckMDKS(List<SavedFormOpenInfo> savedForms, Svod.Utils.Enums.CheckKSMode checkMode)
        {
            // Only created reports, those with SavedFormLink > 0, count toward this precondition.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                ChooseBox.Show(String.Format("Проверка невозможна для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            // Shared by the two lambdas below, in the same way as in TryCheckKS.
            List<SavedFormOpenInfo> forms = null;
            this.BeginBackgroundCommand("Проверка МДКС...",
                    BghInViewContextBuilder.FromAction(
                            () => 
                                {
                                    SimpleModel.FillSavedForms(savedForms);
                                    // Limit checks use the same IsCheck right as control-relation
                                    // checks.
                                    forms = savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsCheck).ToList();
                                }
                        ).OnCompleted(
                                (s2, e2) =>
                                {
                                    // A null or empty result falls through to the missing-rights
                                    // message.
                                    if ((forms != null) && forms.Any())
                                    {
                                        ReportCalculationsSettingsIdentifier settings = new ReportCalculationsSettingsIdentifier
                                        {
                                            ActionType = Svod.Utils.Enums.ActionType.CheckLimit,
                                            SavedForms = forms,
                                            CheckKSMode = checkMode
                                        };
                                        // Same builder chain as for "CHECK_KS", differing only in
                                        // key and settings.
                                        OnValuesSelecting(new SelectingViewEventArgs.Builder("CHECK_MDKS", null).BlockingViewContext(this.ViewContext).OutcomeIdentifier(settings).MultiSelect().Build());
                                    }
                                    else
                                    {
                                        // The message text is the same one used for the
                                        // control-relation check.
                                        ChooseBox.Show("Нет прав на проверку контрольных соотношений", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                                    }
                                }
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при проверке контрольных соотношений", e3)
                        ),
            new ViewContext.OverrideProperties { HostContainerStyle = new HostContainerStyle { ButtonsVisible = true } });
        }

        /// <summary>
        /// Reads the context the same way as CheckKS, but hands it to CheckOutsideKS instead of
        /// CheckInsideKS.
        /// </summary>
        private void CheckMDKS(Allabex.Core.Collections.DictionaryList selectedValues)
        {
            SavedFormCheckKSContext context = (SavedFormCheckKSContext)selectedValues[0]["CONTEXT"];
            BeginBackgroundCommand("Проверка МДКС...",
                    BghInViewContextBuilder.FromAction(
                            () => 
                                {
                                    // The background action does nothing but ThreadSleep(1000);
                                    // the work is in OnCompleted.
                                    ThreadSleep(1000);
                                }
                        ).OnCompleted(
                                (s2, e2) => SavedFormCheckKSPresenter.CheckOutsideKS(this, context)
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при подготовке к проверке МДКС", e3)
                        ));
        }

        #endregion
        
        #region Расчет итогов

        /// <summary>
        /// checkKSAfter becomes the CheckKS flag of the calculation context. Unlike the check
        /// methods, there is no selection step and no rights message: forms are passed straight to
        /// ReportCalculationsPresenter.CalculateResults.
        /// </summary>
        private void CalculateResults(List<SavedFormOpenInfo> savedForms, bool checkKSAfter)
        {
            // Declared before the guard, but only assigned inside the background action.
            List<SavedFormOpenInfo> forms = null;
            // Only created reports, those with SavedFormLink > 0, pass this precondition.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                ChooseBox.Show(String.Format("Расчет невозможен для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            BeginBackgroundCommand("Расчет итогов...", 
                    BghInViewContextBuilder.FromAction(
                            () => 
                                {
                                    SimpleModel.FillSavedForms(savedForms);
                                    // Calculation needs the IsWrite right, not IsCheck. If no form
                                    // has it, an empty list is passed on.
                                    forms = savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsWrite).ToList();
                                }
                        ).OnCompleted(
                                (s2, e2) => ReportCalculationsPresenter.CalculateResults(this, new SavedFormCalculationContext { CheckKS = checkKSAfter, SavedForms = forms.Select(sf => new SavedFormCheckKSInfo(sf)).ToList() })
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при расчете итогов", e3)
                        ), 
            new ViewContext.OverrideProperties { HostContainerStyle = new HostContainerStyle { ButtonsVisible = true } });
        }

        #endregion

        #region Автозаполнение

        /// <summary>
        /// Builds a SavedFormAutoFillContext itself and calls ReportCalculationsPresenter.AutoFill
        /// directly, with no selection step.
        /// </summary>
        private void TryAutoFill(List<SavedFormOpenInfo> savedForms)
        {
            List<SavedFormOpenInfo> forms = null;
            // Only created reports, those with SavedFormLink > 0, pass this precondition.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                ChooseBox.Show(String.Format("Автозаполнение невозможно для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            BeginBackgroundCommand("Автозаполнение...",
                    BghInViewContextBuilder.FromAction(
                            () => 
                                {
                                    SimpleModel.FillSavedForms(savedForms);
                                    // Like CalculateResults, it keeps created forms with IsWrite.
                                    // An empty result is still passed on.
                                    forms = savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsWrite).ToList();
                                }
                        ).OnCompleted(
                                (s2, e2) => ReportCalculationsPresenter.AutoFill(this, new SavedFormAutoFillContext { SavedForms = forms.Select(sf => new SavedFormCheckKSInfo(sf)).ToList() })
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e3)
                        ),
            new ViewContext.OverrideProperties { HostContainerStyle = new HostContainerStyle { ButtonsVisible = true } });
        }

        /// <summary>
        /// Second-step autofill: the context comes from the first row's "CONTEXT" entry, not from
        /// the model.
        /// </summary>
        private void AutoFill(Allabex.Core.Collections.DictionaryList selectedValues)
        {
            SavedFormAutoFillContext context = (SavedFormAutoFillContext)selectedValues[0]["CONTEXT"];
            BeginBackgroundCommand("Автозаполнение...", 
                    BghInViewContextBuilder.FromAction(
                            () => 
                                {
                                    // The background action does nothing but ThreadSleep(1000);
                                    // the work is in OnCompleted.
                                    ThreadSleep(1000);
                                }
                        ).OnCompleted(
                                (s2, e2) => ReportCalculationsPresenter.AutoFill(this, context)
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e3)
                        ));
        }

        #endregion

        #region Консолидация

        /// <summary>
        /// Works on a single form and goes through a "CONSOLIDATION" selection only if that form
        /// passes every right and status test.
        /// </summary>
        private void TryConsolidate(SavedFormOpenInfo savedForm)
        {
            // Uses <= 0, like the test in ExecuteBPMSOperation, so a link of 0 also counts
            // as an uncreated report here.
            if (savedForm.SavedFormLink <= 0)
            {
                ChooseBox.Show(String.Format("Консолидация невозможна для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            // Stays null unless every condition below holds. The completion handler uses null as
            // "no rights".
            SavedFormOpenInfo form = null;
            BeginBackgroundCommand("Консолидация...", 
                    BghInViewContextBuilder.FromAction(
                            () =>
                                {
                                    // Taking SimpleModel once makes the fill and the Statuses
                                    // lookup below use the same model instance.
                                    var localModel = SimpleModel;
                                    localModel.FillSavedForms(new List<SavedFormOpenInfo> { savedForm });
                                    // The form must be created, writable and unsigned, and its
                                    // status must count as edited in localModel.Statuses. Failing
                                    // any one of these gives null.
                                    form = savedForm.SavedFormLink > 0 && savedForm.IsWrite && !savedForm.IsSigned &&
                                            SavedFormStatusUtils.IsStatusEdited(localModel.Statuses, savedForm.SavedFormStatusLink) ? savedForm : null;
                                }
                        ).OnCompleted(
                                (s2, e2) =>
                                {
                                    if (form != null)
                                    {
                                        // The selected form is the selection's value, and its
                                        // DataSource is passed as the data source.
                                        OnValuesSelecting(new SelectingViewEventArgs.Builder("CONSOLIDATION", form).BlockingViewContext(this.ViewContext).MultiSelect().DataSource(form.DataSource).Build());
                                    }
                                    else
                                    {
                                        ChooseBox.Show("Нет прав на консолидацию", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                                    }
                                }
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при консолидации", e3)
                        ),
            new ViewContext.OverrideProperties { HostContainerStyle = new HostContainerStyle { ButtonsVisible = true } });
        }

        /// <summary>
        /// Reads a SavedFormConsolidationContext from the first row's "CONTEXT" entry. A different
        /// type throws before the background command starts.
        /// </summary>
        private void Consolidate(Allabex.Core.Collections.DictionaryList selectedValues)
        {
            SavedFormConsolidationContext context = (SavedFormConsolidationContext)selectedValues[0]["CONTEXT"];
            BeginBackgroundCommand("Консолидация...",
                    BghInViewContextBuilder.FromAction(
                            () =>
                            {
                                // The background action does nothing but ThreadSleep(1000); the
                                // work is in OnCompleted.
                                ThreadSleep(1000);
                            }
                        ).OnCompleted(
                                (s2, e2) => ReportCalculationsPresenter.Consolidate(this, context)
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при консолидации", e3)
                        ));
        }

        #endregion

        #region Создание и автозаполнение
        
        /// <summary>
        /// Unlike the other Try* methods, it runs no background command, does not call
        /// FillSavedForms and checks no rights.
        /// </summary>
        private void TryCreateAndAutofill(List<SavedFormOpenInfo> savedForms)
        {
            // Created forms are kept in order and passed unchanged as the selection value.
            var forms = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (forms.Count == 0)
            {
                ChooseBox.Show(String.Format("Автозаполнение недоступно для несозданных отчетов{0}", ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            // The selection allows multiple choice and blocks this presenter's ViewContext.
            OnValuesSelecting(new SelectingViewEventArgs.Builder("CREATE_AND_AUTOFILL", forms).MultiSelect().BlockingViewContext(this.ViewContext).Build());
        }

        /// <summary>
        /// Takes its data sources from the given presenter's model rather than from this presenter.
        /// selectedValues is forwarded without being read here.
        /// </summary>
        private void CreateAndAutofill(ReportCreateAndAutofillPresenter presenter, Allabex.Core.Collections.DictionaryList selectedValues)
        {
            this.BeginBackgroundCommand("Автозаполнение...",
                    BghInViewContextBuilder.FromAction(
                            () =>
                            {
                                // The background action does nothing but ThreadSleep(1000); the
                                // work is in OnCompleted.
                                ThreadSleep(1000);
                            }
                        ).OnCompleted(
                                (s2, e2) => ReportCalculationsPresenter.CreateAndAutoFill(this, presenter.SimpleModel.DataSources, selectedValues)
                        ).OnFailed(
                                (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e3)
                        ));

        }

        #endregion
    }
}
