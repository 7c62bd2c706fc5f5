/*
 * Runs a form export in the background when the view raises DoExport, then reports the outcome to
 * the user. The handler is attached after the base subscriptions and detached before them. The
 * model exports the links checked in the view. On both completion and failure the shared temporary
 * folder is cleared first, and only a successful run shows the target directory and closes the
 * view.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects.Adapters.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Представление допуска для экспорта форм
    /// </summary>
    public class ReportFormExportPresenter : BaseSvodSimplePresenter<IReportFormExportView, ReportFormExportModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.DoExport += View_DoExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;

            base.UnsubscribeFromViewEvents();
        }

        private void View_DoExport(IBaseDoExportView sender, ViewEventArgs args)
        {
            // The cast runs before the background work starts, so an outcome identifier of another
            // type throws here. The directory it holds is used later in the success message.
            var identifier = (BaseSvodExportIdentifier)SimpleModel.OutcomeIdentifier;

            BeginBackgroundCommand("Экспорт форм...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
            {
                // The out parameter must be assigned, but the completion handler does not use a
                // result.
                result = null;

                SimpleModel.Export2(bgHandler, View.CheckedLinks);

                return true;
            })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                // Cleanup runs for every completion state, not just success.
                EODUtils.ClearTempFolder();
                // Other completion states only clean up and leave the view open.
                if (e2 == CompleteState.Success)
                {
                    ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", identifier.DirectotyToSave), "Экспорт", ChooseBoxButtons.OK, ChooseIcons.Information);
                    View.CloseView();
                }
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                // The temporary folder is cleared here too, so a failed export also leaves no
                // files behind in it.
                EODUtils.ClearTempFolder();
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            })
            .OnProgress(OnProgress));

        }
    }
}
