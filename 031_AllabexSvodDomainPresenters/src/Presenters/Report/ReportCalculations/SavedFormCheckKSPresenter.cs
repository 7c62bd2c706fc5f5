/*
 * Shows the protocol of a KS check over saved forms and lets the user open data files referenced
 * from it. The static CheckInsideKS and CheckOutsideKS build a ReportCalculationsIdentifier from a
 * SavedFormCheckKSContext. On a web client they hand off to a web task; otherwise they resolve
 * this presenter in a new tab and begin opening it. Once the presenter opens or reloads, it pushes
 * the context's saved forms back into the task list presenter so that list reflects the check. The
 * view's OpenReference event runs a background command that finds the referenced file, downloads
 * it if stale, and opens its URL, while a timer callback shows the model's background message.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using System;
using System.Diagnostics;
using System.Timers;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Core.Utils;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.ResourceProvider;
using Allabex.Core.DomainControllers.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    /// <summary>
    /// Представление протокола проверки КС
    /// </summary>
    public class SavedFormCheckKSPresenter : BaseDictionaryPresenterTemplate<ISavedFormCheckKSView, SavedFormCheckKSModel>
    {
        #region Подписка на события элементов представления

        /// <summary>
        /// Base subscription runs first and the handler is attached afterwards;
        /// UnsubscribeFromViewEvents detaches it before the base teardown, so the two mirror each
        /// other.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.OpenReference += View_OpenReference;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.OpenReference -= View_OpenReference;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            // Every action type except KSCheckGenerateProtocol refreshes the task list with the
            // checked saved forms before the base open logic runs; if no task list presenter is
            // found, the refresh is skipped.
            if (this.SimpleModel.OutcomeIdentifier.ActionType != ActionType.KSCheckGenerateProtocol)
            {
                var presenter = ReportNavigationPresenter.FindTaskListPresenter();
                if (presenter != null) presenter.UpdateListFromServer(this.SimpleModel.OutcomeIdentifier.CheckKSContext.SavedForms);
            }
            base.OnOpened(viewState);
        }

        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            // Same refresh as in OnOpened, so reloading the protocol also brings the task list up
            // to date.
            if (this.SimpleModel.OutcomeIdentifier.ActionType != ActionType.KSCheckGenerateProtocol)
            {
                var presenter = ReportNavigationPresenter.FindTaskListPresenter();
                if (presenter != null) presenter.UpdateListFromServer(this.SimpleModel.OutcomeIdentifier.CheckKSContext.SavedForms);
            }
            base.OnReloaded(sender, args);
        }

        public static void CheckInsideKS(ISimplePresenter presenter, SavedFormCheckKSContext context)
        {
            // DeferredCalculate is true only for a web client outside test mode, and Debug follows
            // IsDebugMode.
            var identifier = new ReportCalculationsIdentifier
                {
                    DeferredCalculate = SvodApplication.IsWebClient && !SvodApplication.IsTestMode,
                    ActionType = ActionType.KSCheckInside, //Протокол проверки КС
                    CheckKSContext = context, 
                    Debug = IsDebugMode,
                    ShowAsHtml = true
                };

            // On a web client the check is handed to the web task, and nothing is resolved or
            // opened here.
            if (SvodApplication.IsWebClient)
            {
                Tasks.WebTasks.CheckInsideKS(presenter, context);
                return;
            }

            // The tab title names the form code only when the context holds exactly one saved
            // form, e.g. a single form with code F1 gives "Протокол F1"; a null list or any other
            // count gives the generic title.
            var frameContext = new FrameContext(FrameType.TabFrame)
                {
                    FrameInfo = new FrameInfo
                        {
                            Icon = ResourceProvider.LoadIconFromImage("document"),
                            Text = context.SavedForms != null && context.SavedForms.Count == 1 ? string.Format("Протокол {0}",
                                        context.SavedForms[0].FormCode) : "Протокол проверки"
                        }
                };

            // The presenter is resolved under the SAVED_FORM_CHECK_KS key and opened without a
            // callback.
            DomainProvider.ResolvePresenter<SavedFormCheckKSPresenter>(presenter.DataSource, "SAVED_FORM_CHECK_KS", identifier,
                frameContext).BeginOpen(null, null);
        }

        public static void CheckOutsideKS(ISimplePresenter presenter, SavedFormCheckKSContext context)
        {
            // Unlike CheckInsideKS, DeferredCalculate here depends only on the web client flag.
            var identifier = new ReportCalculationsIdentifier
                {
                    DeferredCalculate = SvodApplication.IsWebClient,
                    ActionType = ActionType.KSCheckOutside, //Протокол проверки КС
                    CheckKSContext = context,
                    ShowAsHtml = true,
                    Debug = IsDebugMode,
                };

            var frameContext = new FrameContext(FrameType.TabFrame)
            {
                FrameInfo = new FrameInfo
                {
                    Text = "Протокол МДКС",
                    Icon = ResourceProvider.LoadIconFromImage("document")
                }
            };

            if (SvodApplication.IsWebClient)
            {
                Tasks.WebTasks.CheckOutsideKS(presenter, context);
                return;
            }

            // Resolved under the SAVED_FORM_CHECK_MDKS key with the fixed title built above, and
            // opened without a callback.
            DomainProvider.ResolvePresenter<SavedFormCheckKSPresenter>(presenter.DataSource, "SAVED_FORM_CHECK_MDKS",
                identifier, frameContext).BeginOpen(null, null);
        }

        /// <summary>
        /// Открытие файла данных
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void View_OpenReference(ISavedFormCheckKSView sender, Views.UI.Abstract.OpenEntityEventArgs args)
        {
            // Set by the background command and read by the completion handler; it stays null on
            // every early return.
            string fileUrl = null;
            BackgroundCommand bgMethod = (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    var str = args.ObjectCode;
                    // ObjectCode is split at its first '#': the part before it is the file name,
                    // and the rest, '#' included, is kept as a suffix for the URL; for example
                    // "T#p" gives tableName "T" and str "#p".
                    var tableName = str.Substring(0, str.IndexOf('#'));
                    str = str.Substring(tableName.Length);

                    // A code that starts with '#' yields an empty name.
                    if (tableName == "")
                    {
                        //несохраненный локальный файл, ничего не делаем
                        return false;
                    }

                    var fi = SvodFileListModel.FindFile(bgHandler, this.SimpleModel, tableName);
                    if (fi == null)
                    {
                        return false;
                    }

                    // Missing or unconvertible values fall back to 0 and DateTime.MinValue, and a
                    // zero LINK_FILE ends the command.
                    var linkFile = DBConvert.ToInt32(fi["LINK_FILE"], 0);
                    var fileDate = DBConvert.ToDateTime(fi["FILE_DATE"], DateTime.MinValue);

                    if (linkFile == 0)
                    {
                        //файл не загружался
                        return false;
                    }

                    // The local copy lives under the user's dbfile subdirectory, named after the
                    // file.
                    var relPath = PathHelper.GetUserPathWithSubDir("dbfile");
                    var localPath = PathHelper.Combine(PartCombineStrategy.Auto, relPath, tableName);

                    // The file is downloaded again only when the local copy is older than the
                    // server's FILE_DATE.
                    if (FileUtils.GetFileDate(localPath) < fileDate)
                    {
                        //локальный файл не синхронизирован с сервером
                        SvodFileListModel.LoadAndSaveFile(bgHandler, this.SimpleModel, relPath, tableName);
                    }

                    // The kept suffix, e.g. "#p", is appended to the file URI so the view receives
                    // it as part of the URL.
                    var fileUri = new Uri("file://" + localPath);
                    fileUrl = fileUri + str;
                    return true;
                };

            OnCompletedCommand completeMethod = (s, e) =>
                {
                    View.OpenURL(fileUrl);
                };

            // View.OpenURL runs in the completion handler, after the background work has had its
            // chance to set fileUrl.
            BeginBackgroundCommand("открытие файла", BghInViewContextBuilder.FromBackgroundCommand(bgMethod).OnCompleted(completeMethod));
        }

        #region Методы BaseSvodTimerPresenter

        public override void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The timer disposes itself once the model, its entity id or the background handler is
            // gone, so it does not keep ticking for a closed protocol.
            var timer = (System.Timers.Timer)sender;
            if (SimpleModel == null || SimpleModel.EntityID == (StringWrapper)null || ViewContext.BackgroundHandler == null)
            {
                this.DisposeTimer(timer);
                return;
            }

            // On a web client the tick does nothing.
            if (SvodApplication.IsWebClient)
            {
                return;
            }

            // The message is shown only when the view and context are still present and the model
            // returns a non-empty message.
            var message = SimpleModel.GetBackGroundMessage(true);
            var view = View;
            var context = ViewContext;
            if (view != null && context != null && !string.IsNullOrEmpty(message))
            {
                ModelUtils.ShowBgState(context.BackgroundHandler, 0, message);
            }
        }

        #endregion
    }
}
