/*
 * Handles two events of the report-structure edit screen: build failures and saves. A build
 * failure goes, together with the view, to ReportStructPresenter's shared failure-message routine.
 * A save whose result is an SvodSaveResult with ErrorID 0 asks the user whether to open the new
 * form in the standard designer. On OK, the view leaves edit state and closes, and the structure
 * is reopened through ReportStructPresenter by the model's identifier link.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Generator
{
    using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Svod.DomainModels.Generator;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Report;
    using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
    using Allabex.Core.Utils;
    using System;

    public class ReportStructEditPresenter : BaseSvodSimplePresenter<IReportStructEditView, ReportStructEditModel>
    {
        protected override void OnBuildFailed(object sender, Exception error)
        {
            ReportStructPresenter.ProcessBuildFailedMessage(View, sender, error);
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Base save handling runs before the prompt, so it has finished before this view can
            // be closed.
            base.OnSaved(sender, args);

            // Any other result type, or null, skips the prompt entirely.
            var result = args.SaveResult as Allabex.Svod.Utils.Structures.SvodSaveResult;
            if (result != null)
            {
                // Only ErrorID 0 counts as success; any non-zero value leaves the view open
                // without asking.
                if (result.ErrorID == 0)
                {
                    if (ChooseBox.Show("Открыть созданную форму в стандартном конструкторе форм?", "Внимание", ChooseBoxButtons.OKCancel, ChooseIcons.Question) ==
                        ChooseBoxDialogResult.OK)
                    {
                        View.SetEditState(false);
                        View.CloseView();

                        // The reopen uses DataSource and SimpleModel after CloseView, with null as
                        // the third argument.
                        ReportStructPresenter.OpenReportStruct(DataSource, SimpleModel.Identifier.Link, null);
                    }
                }
            }
        }
    }
}
