/*
 * Presenter for creating a report structure from an Excel source. Build failures are handed to
 * ReportStructPresenter's shared message handling. After a save that succeeds, the user is asked
 * whether to open the new form in the standard form constructor, and answering Yes hands over to
 * ReportStructPresenter.
 */
using System;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.ReportStruct
{
    /// <summary>
    /// Презентер для работы с моделью ReportStructExcelCreationModel
    /// </summary>
    public class ReportStructExcelCreationPresenter : BaseSvodSimplePresenter
        <IReportStructExcelCreationView, ReportStructExcelCreationModel>
    {
        protected override void OnBuildFailed(object sender, Exception error)
        {
            ReportStructPresenter.ProcessBuildFailedMessage(View, sender, error);
        }
        
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // The "as" cast with a null check means a save result of another type, like a non-zero
            // ErrorID, skips the prompt entirely.
            Utils.Structures.SvodSaveResult saveResult = args.SaveResult as Utils.Structures.SvodSaveResult;
            if (saveResult != null && saveResult.ErrorID == 0)
            {
                bool openConstructor = Core.Utils.ChooseBox.Show("Открыть созданную форму в стандартном конструкторе форм?", "Внимание", Core.Utils.ChooseBoxButtons.YesNo, Core.Utils.ChooseIcons.Question) == Core.Utils.ChooseBoxDialogResult.Yes;
                if (openConstructor)
                {
                    // This view's edit state is switched off and the view closed before the
                    // constructor is opened for the saved structure's link.
                    View.SetEditState(false);
                    View.CloseView();
                    ReportStructPresenter.OpenReportStruct(DataSource, SimpleModel.OutcomeIdentifier.Link, null);
                }
            }
        }
    }
}
