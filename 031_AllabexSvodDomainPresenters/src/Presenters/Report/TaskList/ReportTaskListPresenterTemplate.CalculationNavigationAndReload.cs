/*
 * Runs the task-list actions on saved forms: calculation by mask, test runs of totals calculation,
 * performance tests of totals and KS checks, opening output forms, consolidation, access to the
 * navigation window and reload of the report list. Most actions follow one pattern. The work is
 * wrapped in an Action and turned into a BghInViewContextBuilder. OnCompleted and OnFailed
 * callbacks are attached, and BeginBackgroundCommand is started with a caption. Forms whose
 * SavedFormLink is not positive are treated as not created and get a warning before any background
 * work starts. Errors from background work go to Tasks.SaveAndShowSvodError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;

using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using static Allabex.Svod.Utils.Utils.DataSetUtils;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public partial class ReportTaskListPresenterTemplate<TView, TModel> : BaseDictionaryPresenterTemplate<TView, TModel>
        where TView : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        #region Расчет по маскам

        /// <summary>
        /// Keeps only created forms, fills their data in the background, and opens the
        /// calculation-by-mask dialog with that same filtered list once the fill finishes. For
        /// example, forms with links 10, 0 and -5 leave only the form with link 10.
        /// </summary>
        private void CalculateByMask(List<SavedFormOpenInfo> savedForms)
        {
            // A link of zero or below marks a form that does not exist yet, so such forms are
            // dropped here rather than rejected one by one.
            var formsToCalculate = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();

            if (formsToCalculate.Count == 0)
            {
                // The warning appears only when no created form is left; if at least one remains,
                // the others are skipped without a message.
                ChooseBox.Show("Досчет недоступен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }

            // The lambda captures formsToCalculate, so the list filled from the database is the
            // same list object later passed to the dialog.
            Action fillFromDB = new Action(() => base.SimpleModel.FillSavedForms(formsToCalculate));

            BghInViewContextBuilder bgCommandBuilder = BghInViewContextBuilder.FromAction(fillFromDB);

            // The dialog opens without checking the CompleteState value, whereas Resvod acts only
            // on CompleteState.Completed.
            OnCompletedCommand OnCompleted = delegate(object s2, CompleteState e2)
                                                 {
                                                     // ConvertAll re-types each SavedFormOpenInfo as
                                                     // ISavedFormInfo for the identifier; the dialog gets
                                                     // its own frame context of type Dialog.
                                                     var presenter = DomainProvider.ResolvePresenter<ReportCalculateByMaskPresenter>(null,
                                                                                                                                     new ReportCalculateByMaskIdentifier
                                                                                                                                         {
                                                                                                                                             SavedForms = formsToCalculate.ConvertAll<ISavedFormInfo>(sf => sf)
                                                                                                                                         },
                                                                                                                                     new FrameContext(FrameType.Dialog));
                                                     // Opening starts only after the fill has run, so the
                                                     // dialog sees the filled form data.
                                                     presenter.BeginOpen(null, null);
                                                 };

            OnFailedCommand OnFailed = delegate(object s3, Exception e3)
                                           {
                                               Tasks.SaveAndShowSvodError("Ошибка при загрузке параметров", e3);
                                           };

            // Each builder call returns a builder, so the result is reassigned to keep every
            // registered callback on the builder passed to BeginBackgroundCommand.
            bgCommandBuilder = bgCommandBuilder.OnCompleted(OnCompleted);
            bgCommandBuilder = bgCommandBuilder.OnFailed(OnFailed);

            // The host container is shown with its buttons visible while parameters load.
            BeginBackgroundCommand("Загрузка параметров...", bgCommandBuilder, new ViewContext.OverrideProperties {
                HostContainerStyle = new Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerStyle
                {
                    ButtonsVisible = true
                }
            });
        }

        #endregion

        #region Тестирование расчета итогов

        /// <summary>
        /// Prepares a local db3 file with an empty Protocol table, then runs a client/server totals
        /// test for each form in the background and collects one row per form in the in-memory
        /// table dt.
        /// </summary>
        private void TestCalcResults(List<SavedFormOpenInfo> savedForms) 
        {
            // The file goes to the temp folder and is named from the fake link; Math.Abs keeps a
            // minus sign out of the name when that link is negative.
            string testDbPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), String.Format("{0}.db3", Math.Abs(SvodConstants.GetFakeLink())));
            LocalDbUtils.CreateLocalDb(testDbPath);

            DataTable dt = new DataTable();
            // Column names here must match the row["..."] keys used in the work delegate, or the
            // row assignments there will throw.
            dt.AddColumn("Поставщик", typeof(string));
            dt.AddColumn("Линк", typeof(int));
            dt.AddColumn("Форма", typeof(string));
            dt.AddColumn("Расчет на клиенте", typeof(string));
            dt.AddColumn("Время расчета на клиенте", typeof(string));
            dt.AddColumn("Расчет на сервере", typeof(string));
            dt.AddColumn("Время расчета на сервере", typeof(string));
            dt.AddColumn("Результат", typeof(string));
            dt.AddColumn("Служебные сообщения", typeof(string));
            // The Protocol table gets an index on the Линк column, which holds the saved-form link
            // of each tested form.
            var writeContext = new LocalDbTableWriteContext
            {
                Data = dt,
                LocalDbPath = testDbPath,
                TableName = "Protocol",
                Indexes = new List<string> { "CREATE INDEX link ON [Protocol] (Линк);" }
            };

            // At this call dt has its columns but no rows; rows are added later by the background
            // delegate.
            LocalDbUtils.WriteTableToLocalBase(null, writeContext);

            Action workCalcCommand = delegate
            {
                foreach (var form in savedForms)
                {
                    // The last argument is true here, while the performance test passes false to
                    // the same method.
                    CalcTestResult result = FormCalculationUtils.CalcResultTest(null, null, form.DataSource, form.SavedFormLink, true);

                    // A null or empty server result throws, which stops the loop at that form and
                    // routes the error to OnFailed; rows already added stay in dt.
                    if (String.IsNullOrEmpty(result.ServerCalc))
                    {
                        throw new Exception("Не удалось получить результат расчета на сервере");
                    }

                    DataRow row = dt.NewRow();

                    row["Поставщик"] = form.DataSource.DisplayedName;
                    row["Линк"] = form.SavedFormLink;
                    // The form label joins three names with single spaces, e.g. "A", "B", "C"
                    // gives "A B C"; String.Concat turns a null part into an empty string.
                    row["Форма"] = String.Concat(form.SOATOName, " ", form.RowName, " ", form.ColumnName);
                    row["Расчет на клиенте"] = result.ClientCalc;
                    row["Расчет на сервере"] = result.ServerCalc;
                    row["Время расчета на клиенте"] = result.ClientCalcTime;
                    row["Время расчета на сервере"] = result.ServerCalcTime;
                    row["Результат"] = result.Result;
                    row["Служебные сообщения"] = result.MessageBox;
                    
                    dt.Rows.Add(row);
                }
            };

            BghInViewContextBuilder bgCommandBuilder = BghInViewContextBuilder.FromAction(workCalcCommand);

            // The in-memory table is disposed when the command is terminated.
            OnTerminateCommand OnTerminate = delegate(object s4, TerminateState e4)
            {
                dt.Dispose();
            };

            OnCompletedCommand OnCompleted = delegate(object s2, CompleteState e2)
            {
                if (e2 == CompleteState.Completed)
                {
                }
            };

            OnFailedCommand OnFailed = delegate(object s3, Exception e3)
            {
                Tasks.SaveAndShowSvodError("Ошибка при тестировании расчета данных", e3);
            };

            bgCommandBuilder = bgCommandBuilder.OnTerminate(OnTerminate);
            bgCommandBuilder = bgCommandBuilder.OnCompleted(OnCompleted);
            bgCommandBuilder = bgCommandBuilder.OnFailed(OnFailed);
            // The presenter's OnProgress method is attached as the progress callback for this
            // test.
            bgCommandBuilder = bgCommandBuilder.OnProgress(OnProgress);

            BeginBackgroundCommand("Тестирование расчета итогов", bgCommandBuilder);
        }

        #endregion

        #region Тестирование производительности расчета итогов

        /// <summary>
        /// For each form that passes GetIsCalcTested, runs a totals test and stores its timing and
        /// record count. Forms that do not pass are described in a text protocol, which is opened
        /// when the command completes.
        /// </summary>
        private void OnTestCalcResultPerfomance(List<SavedFormOpenInfo> savedForms)
        {
            // The protocol is shared through the closures: the background delegate writes it and
            // OnCompleted reads it after the loop has finished.
            string protocol = null;

            Action workCalcCommand = delegate
            {
                foreach (var form in savedForms)
                {
                    // The check uses the Svod output type and CalculateManual for the form's task;
                    // forms that fail it are not calculated at all.
                    if (ReportOutputFormModel<ReportOutputFormIdentifier>.GetIsCalcTested(form.DataSource, form.TaskLink, SavedFormOutputType.Svod, SvodConstants.CalculateManual, null))
                    {
                        CalcTestResult result = FormCalculationUtils.CalcResultTest(null, null, form.DataSource, form.SavedFormLink, false);

                        // As in the other test, an empty server result aborts the remaining forms
                        // and goes to OnFailed.
                        if (String.IsNullOrEmpty(result.ServerCalc))
                        {
                            throw new Exception("Не удалось получить результат расчета на сервере");
                        }

                        // Every "BT/" in the server result is replaced by
                        // SvodConstants.BTISHKA_STRING_UTF before saving, and the results are
                        // stored under SVOD_DETAIL_TYPE_DEFAULT for the form's task.
                        ReportOutputFormModel<ReportOutputFormIdentifier>.UpdateTestPerfomanceFields(form.DataSource, SvodConstants.SVOD_DETAIL_TYPE_DEFAULT, form.TaskLink,
                                                                                       result.ServerCalc.Replace("BT/", SvodConstants.BTISHKA_STRING_UTF),
                                                                                       result.ClientCalcTime, result.ServerCalcTime, result.RecordsCount);
                    }
                    else
                    {
                        // The separator is added only before the second and later entries, so two
                        // skipped forms give "line1\r\nline2"; the first += works on null because
                        // C# string concatenation treats null as empty.
                        if (protocol != null) protocol += "\r\n";

                        protocol += String.Concat("\"", form.RowName, "\" / \"", form.ColumnName, "\" для поставщика \"", form.DataSource.DisplayedName,
                                                  "\" не прошла расчет при тестировании на производительность расчета");
                    }
                }
            };

            BghInViewContextBuilder bgCommandBuilder = BghInViewContextBuilder.FromAction(workCalcCommand);

            OnCompletedCommand OnCompleted = delegate(object s2, CompleteState e2)
                                                 {
                                                     // The protocol is null here when every form passed
                                                     // the check, and it is passed on as it is.
                                                     ReportTaskListPerfomanceProtocolPresenter.Open(protocol);
                                                 };

            OnFailedCommand OnFailed = delegate(object s3, Exception e3)
                                           {
                                               Tasks.SaveAndShowSvodError("Ошибка при тестировании производительности расчета", e3);
                                           };

            bgCommandBuilder = bgCommandBuilder.OnCompleted(OnCompleted);
            bgCommandBuilder = bgCommandBuilder.OnFailed(OnFailed);

            BeginBackgroundCommand("Тест производительности расчета итогов...", bgCommandBuilder);
        }

        #endregion

        #region Тестирование производительности расчета КС

        /// <summary>
        /// Works like the totals performance test, but for KS checks. GetIsCheckTested uses the
        /// Check output type, CheckKSTest does the run, and results are stored under
        /// ExportFileType.CsvCheck without any text replacement.
        /// </summary>
        private void OnTestCheckKSPerfomance(List<SavedFormOpenInfo> savedForms)
        {
            string protocol = null;

            Action workCalcCommand = delegate
            {
                foreach (var form in savedForms)
                {
                    if (ReportOutputFormModel<ReportOutputFormIdentifier>.GetIsCheckTested(form.DataSource, form.TaskLink, SvodConstants.SavedFormOutputTypes.Check))
                    {
                        // The last argument false matches the totals performance test.
                        ReportCheckCalcResult result = FormCalculationUtils.CheckKSTest(null, null, form.DataSource, form.SavedFormLink, false);

                        if (String.IsNullOrEmpty(result.ServerCalc))
                        {
                            throw new Exception("Не удалось получить результат расчета на сервере");
                        }

                        ReportOutputFormModel<ReportOutputFormIdentifier>.UpdateTestPerfomanceFields(form.DataSource,
                                                                                ExportFileType.CsvCheck, form.TaskLink,
                                                                                result.ServerCalc,
                                                                                result.ClientCalcTime,
                                                                                result.ServerCalcTime,
                                                                                result.RecordsCount);
                    }
                    else
                    {
                        // The protocol is built the same way as in the totals test: entries are
                        // separated by CRLF, and it stays null if no form was skipped.
                        if (protocol != null) protocol += "\r\n";

                        protocol += String.Concat("\"", form.RowName, "\" / \"", form.ColumnName,
                                                  "\" для поставщика \"", form.DataSource.DisplayedName,
                                                  "\" не прошла проверка КС при тестировании на производительность");
                    }
                }
            };


            BghInViewContextBuilder bgCommandBuilder = BghInViewContextBuilder.FromAction(workCalcCommand);

            OnCompletedCommand OnCompleted = delegate(object s2, CompleteState e2)
                                                 {
                                                     // The protocol is opened when the command completes
                                                     // and is not checked for null.
                                                     ReportTaskListPerfomanceProtocolPresenter.Open(protocol);
                                                 };

            OnFailedCommand OnFailed = delegate(object s3, Exception e3)
                                           {
                                               Tasks.SaveAndShowSvodError("Ошибка при тестировании производительности проверки КС", e3);
                                           };

            bgCommandBuilder = bgCommandBuilder.OnCompleted(OnCompleted);
            bgCommandBuilder = bgCommandBuilder.OnFailed(OnFailed);

            BeginBackgroundCommand("Тест производительности проверки КС...", bgCommandBuilder);
        }
        #endregion

        #region Расчет выходных форм отчета - OnProcessCalculateClick

        /// <summary>
        /// Открывает выходные формы отчета
        /// </summary>
        private void CalculateOutputForms(SavedFormOpenInfo savedForm)
        {
            // Output forms are opened only for a created form, one with a positive link.
            if (savedForm.SavedFormLink <= 0)
            {
                ChooseBox.Show("Выходные формы недоступны для несозданного отчета" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }

            // Only the task link goes into the identifier; the saved-form link is used just for
            // the check above.
            FormIdentifierBase identifier = new ReportOutputFormIdentifier { TaskLink = savedForm.TaskLink };

            // The form's own data source is passed to the resolver, with a null frame context,
            // unlike the dialog context used for calculation by mask.
            var presenter = DomainProvider.ResolvePresenter<ReportOutputFormPresenter>(savedForm.DataSource, identifier, null);
            presenter.BeginOpen(null, null);
        }

        #endregion

        #region Сведение формы - ReportTaskListModel_OnProcessConsilidationClick

        /// <summary>
        /// Consolidates one created form for exactly one selected period. It first refreshes the
        /// form through FillSavedForms in the background. It then checks write rights, signature
        /// and status, and runs SavedFormSvodPresenter.Svod only if all three allow it.
        /// </summary>
        private void Resvod(SavedFormOpenInfo savedForm)
        {
            if (savedForm.SavedFormLink <= 0)
            {
                ChooseBox.Show("Сведение недоступно для несозданного отчета" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }

            // Both a null period list and any count other than one are rejected; selecting two
            // periods, for example, shows this warning.
            if (base.SimpleModel.IdentifierExt.Periods == null || base.SimpleModel.IdentifierExt.Periods.Count != 1)
            {
                ChooseBox.Show("Выберите один период", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }

            // The rights check in OnCompleted reads IsWrite, IsSigned and SavedFormStatusLink from
            // savedForm after this fill has run.
            Action fillSavedForm = new Action(() => base.SimpleModel.FillSavedForms(new List<SavedFormOpenInfo> { savedForm }));

            BghInViewContextBuilder bgCommandBuilder = BghInViewContextBuilder.FromAction(fillSavedForm);

            OnCompletedCommand OnCompleted = delegate(object s2, CompleteState e2)
                                                 {
                                                     // Any completion state other than Completed does
                                                     // nothing.
                                                     if (e2 == CompleteState.Completed)
                                                     {
                                                         // Consolidation is refused if the form is not
                                                         // writable, is signed, or has a status that
                                                         // SavedFormStatusUtils does not treat as editable;
                                                         // any one of these is enough.
                                                         if (!savedForm.IsWrite || savedForm.IsSigned || !SavedFormStatusUtils.IsStatusEdited(base.SimpleModel.Statuses, savedForm.SavedFormStatusLink))
                                                         {
                                                             ChooseBox.Show("Нет прав на свод", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                                                             // The command below suppresses bringing the view to
                                                             // the foreground, so the window is raised here after
                                                             // the message, when a view context exists.
                                                             if (ViewContext != null)
                                                             {
                                                                 ViewContext.BringToForeground();
                                                             }
                                                         }
                                                         else
                                                         {
                                                             // Missing period parts get defaults: a null Type
                                                             // becomes PeriodTypes.Month and a null Number
                                                             // becomes 1, so a period with neither gives month
                                                             // number 1. Overwrite is always true for this call.
                                                             SavedFormSvodPresenter.Svod(this,
                                                                                          new SvodCalculationContext
                                                                                              {
                                                                                                  SvodType = ReportSvodType.Consolidation,
                                                                                                  Year = base.SimpleModel.IdentifierExt.Periods[0].Year,
                                                                                                  PeriodType =
                                                                                                      (int)
                                                                                                      (base.SimpleModel.IdentifierExt.Periods[0].Type ??
                                                                                                          PeriodTypes.Month),
                                                                                                  PeriodNumber =
                                                                                                      base.SimpleModel.IdentifierExt.Periods[0].Number.
                                                                                                          GetValueOrDefault(1),
                                                                                                  SavedFormLink = savedForm.SavedFormLink,
                                                                                                  Overwrite = true,
                                                                                                  DataSource = savedForm.DataSource
                                                                                              });
                                                         }
                                                     }
                                                 };

            OnFailedCommand OnFailed = delegate(object s3, Exception e3)
                                           {
                                               Tasks.SaveAndShowSvodError("Ошибка при сведении отчета", e3);
                                               // The failure path raises the window as well, for
                                               // the same reason as the refusal path.
                                               if (ViewContext != null)
                                               {
                                                   ViewContext.BringToForeground();
                                               }
                                           };

            bgCommandBuilder = bgCommandBuilder.OnCompleted(OnCompleted);
            bgCommandBuilder = bgCommandBuilder.OnFailed(OnFailed);

            // SuppressBringToForegroundMode.Always keeps the background command from raising the
            // view itself; the callbacks above raise it when needed.
            BeginBackgroundCommand("Проверка прав...", bgCommandBuilder, new ViewContext.OverrideProperties { SuppressBringToForegroundMode = SuppressBringToForegroundMode.Always, HostContainerStyle = new Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerStyle
                {
                    ButtonsVisible = true
                } });
        }

        #endregion


        /// <summary>
        /// The base subscriptions are made first, and then the handler for the view's
        /// ExecuteOperation event is added.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.ExecuteOperation += View_ExecuteOperation;
        }

        /// <summary>
        /// Unsubscribing runs in reverse order: this class's handler is removed before the base
        /// class removes its own.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.ExecuteOperation -= View_ExecuteOperation;

            base.UnsubscribeFromViewEvents();
        }


        #region Навигационное окно

        /// <summary>
        /// Each read calls GetInstance again. SelectPeriod and SelectForm pass through, and any
        /// other navigation mode is sent as Default.
        /// </summary>
        public virtual ReportNavigationPresenter NavigationPresenter
        {
            get
            {
                return ReportNavigationPresenter.GetInstance(DataSource,
                                                                base.SimpleModel.IdentifierExt.NavigationMode == Allabex.Svod.Utils.Enums.ReportNavigationMode.SelectPeriod ?
                                                                    Allabex.Svod.Utils.Enums.ReportNavigationMode.SelectPeriod :
                                                                        base.SimpleModel.IdentifierExt.NavigationMode == ReportNavigationMode.SelectForm ?
                                                                            ReportNavigationMode.SelectForm : ReportNavigationMode.Default);
            }
        }

        /// <summary>
        /// Returns null when no navigation presenter is available instead of throwing.
        /// </summary>
        public virtual IReportNavigationView NavigationView
        {
            get
            {
                ReportNavigationPresenter presenter = this.NavigationPresenter;
                return presenter == null ? null : presenter.View;
            }
        }

        /// <summary>
        /// Uses the same null handling as NavigationView, but returns the presenter's model.
        /// </summary>
        public virtual ReportNavigationModel NavigationModel
        {
            get
            {
                ReportNavigationPresenter presenter = this.NavigationPresenter;
                return presenter == null ? null : presenter.SimpleModel;
            }
        }

        /// <summary>
        /// The navigation window is closed before the base close logic runs, and only if a view is
        /// available.
        /// </summary>
        public override void OnClosed()
        {
            IReportNavigationView view = NavigationView;
            if (view != null)
            {
                view.CloseView();
            }

            base.OnClosed();
        }
        #endregion

        #region Горячие клавиши

        /// <summary>
        /// Calls the overload with no show mode, so the reload keeps its default window properties.
        /// </summary>
        public static void AutoReload()
        {
            ReportTaskListPresenterTemplate<TView, TModel>.AutoReload(null);
        }

        /// <summary>
        /// Перезагружает список отчетов
        /// </summary>
        /// <param name="showMode">Режим показа окон</param>
        public static void AutoReload(ViewShowMode? showMode)
        {
            // On the web client, auto-reload does nothing.
            if (SvodApplication.IsWebClient)
            {
                return;
            }
            // Passing true makes the reload depend on the user's AutoUpdateReportList setting.
            Reload(showMode, true);
        }

        /// <summary>
        /// Static, so it acts on whatever task-list presenter FindTaskListPresenter returns rather
        /// than on this instance. It stops quietly when there is no such presenter, no model or no
        /// Outcome, and for auto-reload also when AutoUpdateReportList is off.
        /// </summary>
        private static void Reload(ViewShowMode? showMode, bool autoReload)
        {
            //Выход,если нет окна списка отчетов
            ReportTaskListPresenter presenter =
                ReportNavigationPresenter.FindTaskListPresenter();

            if (presenter == null || presenter.SimpleModel == null ||
                presenter.SimpleModel.Outcome == null)  return;

            if (autoReload && !presenter.SimpleModel.Settings.AutoUpdateReportList)
            {
                return;
            }

            // Override properties are created only when a show mode is given; otherwise null is
            // passed and BeginReload gets no overrides.
            ViewContext.OverrideProperties properties = null;

            if (showMode.HasValue)
            {
                properties = new ViewContext.OverrideProperties
                {
                    ViewShowMode = showMode
                };
            }

            // The reload is started on the found presenter with the optional show-mode override.
            presenter.BeginReload(properties, null);
        }
        #endregion
    }
}
