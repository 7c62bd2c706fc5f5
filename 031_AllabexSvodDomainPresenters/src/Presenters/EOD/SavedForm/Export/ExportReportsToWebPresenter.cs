/*
 * Presenter that sends reports through the model's ExportReports in a background command, with
 * progress reporting and cancellation. The view is told before the export and again after it,
 * whether the export succeeds, fails or is terminated. A malformed address is shown as a plain
 * warning, and the fog on the handler's view context is hidden. Any other failure is shown and
 * logged.
 */
#region

using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Svod.Views.UI.EOD;
using System;
using Allabex.Core.Views.Multithreading;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
    public class ExportReportsToWebPresenter : BaseSvodSimplePresenter<IExportReportsToWebView, ExportReportsToWebModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.ExportReports += View_ExportReports;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.ExportReports -= View_ExportReports;
            base.UnsubscribeFromViewEvents();
        }

        private void View_ExportReports(IExportReportsToWebView sender, ViewEventArgs args)
        {
            // BeforeExport is called before the background command starts, and AfterExport is
            // called on every way it can end.
            View.BeforeExport();
            BeginBackgroundCommand("Передача отчетов...", new BackgroundHandlerInViewContextBuilder((bgHandler, out result, parameters) =>
                {
                    result = null;
                    // The background handler is passed to the model, which lets the model report
                    // progress through OnProgress.
                    SimpleModel.ExportReports(bgHandler);
                    return true;
                }).OnCompleted((s, e) =>
                {
                    View.AfterExport();
                }).OnFailed((s, e) =>
                {
                    // A UriFormatException gets a short message about the address instead of the
                    // general error dialog, and the fog is hidden by hand through the handler's
                    // view context.
                    if (e is UriFormatException)
                    {
                        ChooseBox.Show("Ошибка в адресе. Проверьте правильность ввода адреса", "Внимание",
                            ChooseBoxButtons.Ok, ChooseIcons.Error);
                        var viewContext = s as IBackgroundHandlerInViewContext;
                        ModelUtils.HideFog(viewContext?.ViewContext);
                    }
                    else
                    {
                        ErrorHelper.ShowAndLogError(e.Message, e);
                    }
                    View.AfterExport();
                }).OnProgress(OnProgress).OnTerminate(s =>
                {
                    // On termination the fog is hidden on the presenter's own view context, and
                    // AfterExport is called before false is returned.
                    ModelUtils.HideFog(ViewContext);
                    View.AfterExport();
                    return false;
                }));
        }
    }
}
