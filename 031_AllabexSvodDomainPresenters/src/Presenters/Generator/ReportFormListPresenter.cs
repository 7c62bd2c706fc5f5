/*
 * Drives a list of report forms by routing each view command to another presenter or to a
 * background job. Import and export open panel-framed presenters. New, copied and existing forms
 * all open a ReportStructPresenter over this presenter's data source and differ only in the
 * identifier they pass. Check-sum commands open a CheckSumsPresenter keyed by an entity name. When
 * a save returns a particular error row, an administrator can confirm a forced repeat of that
 * save.
 */
using System;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.DomainModels.Generator;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using System.Data;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Generator
{
    [KnownViewType(typeof(IReportFormListView))]
    [KnownModelType(typeof(ReportFormListModel))]
    public class ReportFormListPresenter
        : BaseSvodSimplePresenter<IReportFormListView, ReportFormListModel>
    {
        public ReportFormListPresenter(ReportFormListModel model)
            : base(model)
        {
        }

        public override void SubscribeToViewEvents()
        {
            // The view must also implement IBaseExportView and IBaseImportView; otherwise the
            // casts that follow the base subscriptions throw.
            base.SubscribeToViewEvents();

            ((IBaseExportView)View).Export += View_Export;
            ((IBaseImportView)View).Import += View_Import;
            View.NewReportForm += View_NewReportForm;
            View.NewExcelReportForm += View_NewExcelReportForm;
            View.CopyReportForm += View_CopyReportForm;
            View.OpenInsideKS += View_OpenInsideKS;
            View.OpenOutsideKS += View_OpenOutsideKS;
            View.OpenReportForm += View_OpenReportForm;
            View.ClearCache += View_ClearCache;
        }

        public override void UnsubscribeFromViewEvents()
        {
            ((IBaseExportView)View).Export -= View_Export;
            ((IBaseImportView)View).Import -= View_Import;
            View.NewReportForm -= View_NewReportForm;
            View.NewExcelReportForm -= View_NewExcelReportForm;
            View.CopyReportForm -= View_CopyReportForm;
            View.OpenInsideKS -= View_OpenInsideKS;
            View.OpenOutsideKS -= View_OpenOutsideKS;
            View.OpenReportForm -= View_OpenReportForm;
            View.ClearCache -= View_ClearCache;

            // Base teardown comes last, after every handler added in SubscribeToViewEvents has
            // been removed.
            base.UnsubscribeFromViewEvents();
        }

        private void View_Import(IBaseImportView sender, Views.UI.Abstract.BaseSvodImportEventArgs args)
        {
            // Opened in a panel frame with no identifier, unlike export, which passes the view's
            // checked items as the links to export.
            ReportFormImportPresenter presenter
                = this.ResolveSimplePresenter<ReportFormImportPresenter>(
                new Allabex.Core.Views.Abstract.ViewContext.FrameContext(
                Allabex.Core.Views.Abstract.Frame.FrameType.Panel));
            presenter.BeginOpen();
        }

        private void View_Export(IBaseExportView sender, Views.UI.Abstract.BaseSvodExportEventArgs args)
        {
            ReportFormExportPresenter presenter
                = this.ResolveSimplePresenter<ReportFormExportPresenter>(
                new ReportFormExportIdentifier() { Links = args.CheckedItems },
                new Allabex.Core.Views.Abstract.ViewContext.FrameContext(
                Allabex.Core.Views.Abstract.Frame.FrameType.Panel));
            presenter.BeginOpen();
        }

        private void View_NewExcelReportForm(IReportFormListView sender, NewExcelReportFormEventArgs args)
        {
            // The using block disposes the editor presenter as soon as BeginOpen returns.
            using (ReportStructEditPresenter presenter = this.ResolvePresenter<ReportStructEditPresenter>())
            {
                presenter.BeginOpen();
            }
        }

        private void View_NewReportForm(IReportFormListView sender, NewReportFormEventArgs args)
        {
            // A new form reuses the open-form path with a link from GetFakeLink and an empty code,
            // so it opens the same structure presenter as an existing form.
            int fakeLink = SvodConstants.GetFakeLink();
            string fakeFormCode = string.Empty;
            View_OpenReportForm(sender, new OpenReportFormEventArgs(args.OutcomeInfo) { FormLink = fakeLink, FormCode = fakeFormCode });
        }

        private void View_CopyReportForm(IReportFormListView sender, CopyReportFormEventArgs args)
        {
            // The copy takes a link from GetFakeLink as its own and names the source form through
            // LinkCopyFrom.
            ReportStructPresenter presenter = DomainProvider.ResolvePresenter<ReportStructPresenter>(this.DataSource, new ReportStructIdentifier()
            {
                Link = SvodConstants.GetFakeLink(),
                LinkCopyFrom = args.FormLink
            });
            presenter.BeginOpen();
        }

        private void View_OpenOutsideKS(IReportFormListView sender, OpenOutsideKSEventArgs args)
        {
            // Cross-document check sums use a fixed entity key and a fixed display name, with no
            // form link.
            CheckSumsPresenter presenter = this.ResolveSimplePresenter<CheckSumsPresenter>("CHECK_SUMS_BETWEEN_DOCUMENT",
                new CheckSumsIdentifier { Name = "Междокументные КС" });
            presenter.BeginOpen();
        }

        private void View_OpenInsideKS(IReportFormListView sender, OpenInsideKSEventArgs args)
        {
            // In-form check sums are scoped by the form's link and titled with its code.
            CheckSumsPresenter presenter = this.ResolveSimplePresenter<CheckSumsPresenter>("CHECK_SUMS_DOCUMENT_INSIDE",
                new CheckSumsIdentifier { FormLink = args.FormLink, Name = args.FormCode });
            presenter.BeginOpen();
        }

        private void View_OpenReportForm(IReportFormListView sender, OpenReportFormEventArgs args)
        {
            ReportStructPresenter presenter = DomainProvider.ResolvePresenter<ReportStructPresenter>(this.DataSource, new ReportStructIdentifier()
            {
                Link = args.FormLink
            });
            presenter.BeginOpen();
        }

        private void View_ClearCache(IReportFormListView sender, ViewEventArgs args)
        {
            // Only a Yes answer starts the cache clearing; any other answer does nothing.
            if ((Allabex.Core.Utils.ChooseBox.Show("Очистить кэш шаблонов?", "Внимание", Allabex.Core.Utils.ChooseBoxButtons.YesNo, Allabex.Core.Utils.ChooseIcons.Question))
                == Allabex.Core.Utils.ChooseBoxDialogResult.Yes)
            {
                BeginBackgroundCommand("Очистка кэша шаблонов", new BackgroundHandlerInViewContextBuilder(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                {
                    result = null;

                    // Runs against this presenter's data source. Failures go to the OnFailed
                    // handler, and nothing runs on completion.
                    LoadDataModel.ClearTemplateCache(this.DataSource);

                    return true;
                }).OnFailed(delegate(object s2, Exception e2)
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError(e2.Message, e2);
                }));
            }
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Reset first so the flag stays set for just one retry: the repeat's own OnSaved
            // clears it again.
            this.SimpleModel.ForceDelete = false;

            // The save result must be an SvodSaveResult; the direct cast throws otherwise.
            SvodSaveResult csSaveResult = (SvodSaveResult)args.SaveResult;

            if (csSaveResult.ErrorID != 0 && csSaveResult.ReportOutputTable != null)
            {
                // The output table is searched for rows whose ERROR column equals -101, and only
                // when the save reported a non-zero ErrorID.
                DataRow[] error = csSaveResult.ReportOutputTable.Select("[ERROR] = -101");

                // Three conditions must all hold: at least one such row, an administrator as the
                // current user, and a Yes answer. Because && stops early, the dialog appears only
                // when the first two hold.
                if (error.Length > 0 && SvodApplication.CurrentUser.IsAdministrator && Allabex.Core.Utils.ChooseBox.Show("Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?",
                    "Внимание", Allabex.Core.Utils.ChooseBoxButtons.YesNo, Allabex.Core.Utils.ChooseIcons.Question) == Allabex.Core.Utils.ChooseBoxDialogResult.Yes)
                {
                    this.SimpleModel.ForceDelete = true;

                    // Example: a save returns ErrorID 5 with one -101 row and an administrator
                    // answers Yes. The save then repeats with ForceDelete true, and this call
                    // returns without base.OnSaved; the repeat's OnSaved decides again.
                    BeginSave();
                    return;
                }
            }

            // Reached after successful saves, other errors, non-administrators or a No answer.
            base.OnSaved(sender, args);
        }
    }
}
