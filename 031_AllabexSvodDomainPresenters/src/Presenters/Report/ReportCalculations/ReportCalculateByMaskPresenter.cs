/*
 * Runs a mask-based report calculation as a background command when the view raises Calculate. The
 * background step validates the model and calls its Calculate only when validation passes,
 * appending the returned messages to the validation result. A local validation result is shared by
 * the background step and the completion callback, which runs afterwards. On completion a protocol
 * built from that result is shown, and on success this view is closed and the report task list is
 * reloaded.
 */
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    #region Using


    using Core.DomainControllers.Abstract.Multithreading;
    using Core.DomainControllers.Abstract.Select;
    using Core.DomainControllers.Abstract.SimplePresenters;
    using Core.DomainModels.Abstract;
	using Core.Utils;
    using Core.Views.Events;

    using DomainModels.Abstract;
    using DomainModels.Report.ReportCalculations;

    using Utils.Validation;

    
    using DomainModels.Tasks;

    using Views.UI.Abstract;
    using Views.UI.Report.ReportCalculations;

    #endregion

    public class ReportCalculateByMaskPresenter
            : BaseSvodSimplePresenter<IReportCalculateByMaskView, ReportCalculateByMaskModel>
    {
        #region Methods

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // Paired with the removal in UnsubscribeFromViewEvents, which detaches this handler
            // before calling the base, the reverse of the order used here.
            View.Calculate += OnCalculate;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.Calculate -= OnCalculate;
            base.UnsubscribeFromViewEvents();
        }

        private void OnCalculate(IReportCalculateByMaskView sender, CalculateEventArgs args)
        {
            // Declared outside both lambdas so the completion callback can read what the
            // background step wrote into it.
            ObjectValidateResult validateResult = null;

            BeginBackgroundCommand("Обработка...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler sender1, out object result, object[] args1) =>
                        {
                            result = null;

                            validateResult = SimpleModel.Validate();
                            // Calculation messages are added to the validation messages, so one
                            // protocol shows both; args.MakeBackUp is handed to the model
                            // unchanged.
                            if (validateResult.IsValid)
                                validateResult.Messages.AddRange(SimpleModel.Calculate(args.MakeBackUp));

                            return true;
                        })
                .OnCompleted((sender2, e2) =>
                                 {
                                     var reportList =
                                         Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.
                                             ResolvePresenter<ReportTaskListPresenter>(DataSource);

                                     // A web client shows the protocol in this view; otherwise it
                                     // goes to the view of the report task list presenter resolved
                                     // from the same DataSource.
                                     IBaseSvodView view = SvodApplication.IsWebClient ? (IBaseSvodView) View : reportList.View;
                                     if (validateResult.IsValid ) 
                                        View.CloseView();
                                     view.ShowHtmlProtocol(validateResult.GetMessageForChooseBox());

                                     // Reloading happens only after a valid run, after the
                                     // protocol has been shown.
                                     if (validateResult.IsValid)
                                     {
										 ReportTaskListPresenter.AutoReload();
                                     }
                                 })
                );
        }

        #endregion
    }
}
