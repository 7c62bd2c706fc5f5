/*
 * Exports a set of saved forms in the background once the view raises StartExport. The handler
 * copies the event's parameters into locals and starts a five-second timer. It then runs a
 * background command that turns the forms into documents, writes them to the target path
 * (optionally packed into an archive) and builds an HTML report. On completion the timer is torn
 * down and the view shows that HTML; on failure the timer is torn down and the error is shown and
 * logged. The static ExportReports method opens this presenter in a modal frame with a fresh Guid
 * identifier, and the timer callback passes that Guid when showing progress messages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Extensions;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportGenerator;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Svod.DomainObjects.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.Utils;
using Allabex.Core;
using System.IO;
using Allabex.Core.Exceptions;


namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
    [KnownViewType(typeof(ISavedFormExportView))]
    [KnownModelType(typeof(SavedFormExportModel2))]
    public class SavedFormExportPresenter2 : BaseSvodSimplePresenter<ISavedFormExportView, SavedFormExportModel2>
    {
        #region Properties

        /// <summary>
        /// Typed access to the base SimpleModel, used inside the background delegate and by the
        /// timer callback through its Identifier.
        /// </summary>
        public SavedFormExportModel2 SavedFormExportModel
        {
            get
            {
                return SimpleModel;
            }
        }

        #endregion

        #region Overrides of DomainEventsEnablingPresenter

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.StartExport += new ViewEventHandler<ISavedFormExportView, SavedFormsStartExportEventArgs>(view_StartExport);
        }

        public override void UnsubscribeFromViewEvents()
        {
            // A freshly created delegate removes the one added in SubscribeToViewEvents, because
            // delegate equality compares the target and the method.
            View.StartExport -= new ViewEventHandler<ISavedFormExportView, SavedFormsStartExportEventArgs>(view_StartExport);
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Event Handlers

        private void view_StartExport(ISavedFormExportView sender, SavedFormsStartExportEventArgs args)
        {
            // These values are captured by the background delegate, so they are copied out of args
            // before the work starts.
            IOutcomeInfo outcomeInfo = args.OutcomeInfo;
            List<int> savedFormLinks = args.SavedFormLinks;
            SavedFormExportFormatType exportType = args.ExportType;
            int version = args.Version;
            string path = args.Path;
            string relPath = args.RelativePath;
            // Assigned inside the background delegate and read later by the completion callback;
            // it starts empty so the closure always has a value.
            string html = string.Empty;
            // The interval is in milliseconds. The timer runs from before the background command
            // starts until a failure or completion callback kills it.
            System.Timers.Timer timer = new System.Timers.Timer(5000);
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
            timer.Start();
            BeginBackgroundCommand("Экспорт отчетов...", new BackgroundHandlerInViewContextBuilder(
                delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                {

                    result = null;
                    // The documents returned here feed both the file writing and the report, so
                    // the report is built only after the files have been written. PackToArchive
                    // and ExeSelector are read straight from args, not from the copied locals.
                    List<SvodEODDocument> documents = SavedFormExportModel.TransformData(outcomeInfo,
                        savedFormLinks, exportType, version, path, args.PackToArchive);
                    SavedFormExportModel.WriteToFile(documents, path, args.PackToArchive, args.ExeSelector);
                    html = SavedFormExportModel.CreateExportReport(outcomeInfo, documents, relPath);
                    return true;
                }, new object[0]).OnFailed(delegate(object sender2, Exception e2)
                {
                    // Both callbacks kill the timer so that progress messages stop once the export
                    // has ended.
                    this.KillTimer(timer);
                    ErrorHelper.ShowAndLogError(e2.Message, e2);
                }).OnCompleted(delegate(object sender3, CompleteState e3)
                {
                    this.KillTimer(timer);
                    sender.ShowProtocol(html);
                }).OnProgress(OnProgress));
        }

        /// <summary>
        /// Passes KillTimer and the model identifier's Guid to the shared helper, which receives
        /// the firing timer and can stop it itself.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            System.Timers.Timer timer = (System.Timers.Timer)sender;
            BaseSvodPresenterUtils.ShowProgressMessageByTimer(timer, this, DataSource, KillTimer, SimpleModel.Identifier.Guid);
        }

        /// <summary>
        /// Safe on null; the handler is detached before Dispose so no further Elapsed calls reach
        /// this presenter.
        /// </summary>
        private void KillTimer(System.Timers.Timer timer)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Elapsed);
                timer.Dispose();
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Each call gets a new Guid, so every export opened this way has its own identifier for
        /// progress lookup.
        /// </summary>
        public static void ExportReports(DataSource dataSource, List<int> savedFormLinks)
        {
            SavedFormExportPresenter2 presenter = DomainProvider.ResolvePresenter<SavedFormExportPresenter2>(dataSource,
                new SavedFormExportIdentifier
                {
                    Guid = Guid.NewGuid(),
                    SavedFormLinks = savedFormLinks
                },
                new FrameContext(Core.Views.Abstract.Frame.FrameType.Modal));

            presenter.BeginOpen();

        }

        #endregion
    }
}
