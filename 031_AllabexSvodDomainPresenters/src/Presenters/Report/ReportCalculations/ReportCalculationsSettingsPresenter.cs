/*
 * A settings dialog presenter that skips normal display when its model asks for auto selection on
 * a non-web client, and delivers the model's values as the selection at once.
 */
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    /// <summary>
    /// Показать форму настроек
    /// </summary>
    public class ReportCalculationsSettingsPresenter : BaseDictionaryPresenterTemplate<IReportCalculationsSettingsView, ReportCalculationsSettingsModel>
    {

        /// <summary>
        /// После построения (Чтобы сделать спешал - сразу закрыть форму)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void OnBuilt(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.BuildCompleteEventArgs args)
        {
            // On the web client, or without AutoSelect, building continues through the base
            // handler and the form is shown.
            if (SimpleModel.AutoSelect
                && !SvodApplication.IsWebClient)
            {
                var selectedValues = SimpleModel.BuildSelectedValues();
                DoSelected(SimpleModel.SelectModifyingContext, selectedValues);
                // This runs after DoSelected, so the selection is delivered before the presenter
                // leaves the outcomes; base.OnBuilt is not called on this path.
                RemoveFromOutcomes();
            }
            else
                base.OnBuilt(sender, args);
        }

    }
}
