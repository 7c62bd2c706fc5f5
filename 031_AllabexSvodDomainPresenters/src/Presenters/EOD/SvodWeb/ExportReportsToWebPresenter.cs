/*
 * Sends reports through the model's ExportReports in the background. It calls View.BeforeExport
 * first and View.AfterExport when the command ends. AfterExport runs on completion, on failure and
 * on termination, so the view leaves its export state however the command ends. A
 * UriFormatException gets an address warning instead of the general error handler, and the fog is
 * hidden explicitly for that case.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainControllers.Abstract.Multithreaded;
using Allabex.Svod.DomainModels.EOD.SvodWeb;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.EOD.SvodWeb;
using Allabex.Core.Utils.Logging;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SvodWeb
{
    public class ExportReportsToWebPresenter : BaseSvodSimplePresenter<IExportReportsToWebView, ExportReportsToWebModel>
    {
        #region Переопределенные методы
        /// <exclude>Исключено из документации по причине заполнения в родительском объекте</exclude>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.ExportReports += View_ExportReports;
        }

        /// <exclude>Исключено из документации по причине заполнения в родительском объекте</exclude>
        public override void UnsubscribeFromViewEvents()
        {
            View.ExportReports -= View_ExportReports;

            base.UnsubscribeFromViewEvents();
        }

        private void View_ExportReports(IExportReportsToWebView sender, EventArgs args)
        {
            View.BeforeExport();
			
            BeginBackgroundCommand("Передача отчетов..."
			    , BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) => 
                {                    
                    result = null;
                    SimpleModel.ExportReports(bgHandler);
                    return true;
                }).
                OnCompleted((s3, e3) => 
                    {
                        View.AfterExport();
                        
                    }).
			    OnFailed((s2, e2) =>
				    {
					    // Only a badly formed address gets the warning. Every other exception is
					    // saved and shown through Tasks.SaveAndShowSvodError.
					    if(e2 is UriFormatException)
					    {
                            ChooseBox.Show("Ошибка в адресе. Проверьте правильность ввода адреса", "Внимание", Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Warning);
                            // The sender is cast with "as", so a sender of another type passes
                            // null to HideFog.
                            ViewUtils.HideFog(s2 as Core.Views.Multithreading.IBackgroundHandlerInViewContext);
                        }
                        else
                        {
                           Tasks.SaveAndShowSvodError(e2.Message, e2);
                        }
                        View.AfterExport();
				    }
			    ).
			    OnProgress(OnProgress).
                OnTerminate(s4 =>
                    {
                        // On termination the fog is hidden through the presenter's own
                        // ViewContext, and Regular is returned as the termination type.
                        ViewUtils.HideFog(base.ViewContext);
                        View.AfterExport();
                        return TerminationType.Regular;
                    }));
        }
        #endregion
    }
}
