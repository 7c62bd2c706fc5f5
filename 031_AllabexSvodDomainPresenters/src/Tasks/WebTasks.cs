/*
 * Opens ReportCalculationsPresenter to check control sums within a form, between forms, or to show
 * a stored protocol. Each method fills a ReportCalculationsIdentifier with an ActionType and HTML
 * output, resolves the presenter by a string key, and calls BeginOpen. The two check methods take
 * their data source from the check context's single saved form and fall back to the caller's data
 * source when that is null.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public static class WebTasks
    {
        /// <summary>
        /// Within-form check. Calculation is deferred only for the web client outside test mode
        /// (web client in test mode gives false). No frame context is passed, so the frame is left
        /// to the presenter.
        /// </summary>
        public static void CheckInsideKS(ISimplePresenter presenter, SavedFormCheckKSContext context)
        {
            var parameters = new ReportCalculationsIdentifier()
            {
                DeferredCalculate = SvodApplication.IsWebClient && !SvodApplication.IsTestMode,
                ActionType = ActionType.CheckWebKSInside,
                CheckKSContext = context,
                Debug = false,
                ShowAsHtml = true
            };

            DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(
                context.GetSingleSavedFormDataSource() ?? presenter.DataSource, 
                "CHECK_SUMS_DOCUMENT_INSIDE", 
                parameters).BeginOpen();
        }
        
        /// <summary>
        /// Between-form check. It is deferred for any web client regardless of test mode, and opens
        /// in an MDI frame with the document icon.
        /// </summary>
        public static void CheckOutsideKS(ISimplePresenter presenter, SavedFormCheckKSContext context)
        {
            var parameters = new ReportCalculationsIdentifier
            {
                DeferredCalculate = SvodApplication.IsWebClient,
                ActionType = ActionType.CheckWebKSOutside,
                CheckKSContext = context,
                ShowAsHtml = true
            };
            var context2 = new FrameContext(FrameType.MDI)
            {
                FrameInfo = new FrameInfo
                {
                    Text = "Протокол МДКС",
                    Icon = ResourceProvider.LoadIconFromImage("document")
                }
            };

            DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(
                context.GetSingleSavedFormDataSource() ?? presenter.DataSource, 
                "CHECK_SUMS_BETWEEN_DOCUMENT", 
                parameters, 
                context2).BeginOpen();
        }

        /// <summary>
        /// Shows the protocol for one saved form, returning early on null. The form is wrapped as
        /// the only entry in a check context with CheckMode None.
        /// </summary>
        public static void OpenVDKSProtocol(ISimplePresenter presenter, SavedFormOpenInfo savedForm)
        {
            if (savedForm == null)
            {
                return;
            }
            var parameters = new ReportCalculationsIdentifier
            {
                CheckKSContext = new SavedFormCheckKSContext() 
                { 
                    CheckMode = CheckKSMode.None,
                    SavedForms = new List<SavedFormCheckKSInfo>()
                    {
                        new SavedFormCheckKSInfo(savedForm)
                    }
                },
                ActionType = ActionType.CheckOutsideKSProtocol,
                ShowAsHtml = true
            };
            var context = new FrameContext(FrameType.ModalChildMDI)
            {
                FrameInfo = new FrameInfo
                {
                    Text = String.Format("Протокол {0}", savedForm.FormCode)
                }
            };

            // Uses the saved form's own data source, and hands the caller's ViewContext to
            // BeginOpen so the modal child can attach to it; null is passed when there is no
            // presenter.
            DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(
                savedForm.DataSource, 
                "TASK_VDKS_PROTOCOL", 
                parameters, 
                context).BeginOpen(presenter != null ? presenter.ViewContext : null);
        }
    }
}
