using Allabex.Core.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the saved form table screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormTableView : IBaseDictionaryView
    {
        Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableCell ActiveCellDescription { get; }

        void ActivateTableCell(Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableCell cell);

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
        void ConfigureTable(IViewState viewState);
        object GetCheckedRows();
        void OpenSpreadsheet(object createModifyingContext);
        void PaintRowByLink(int toInt32);
    }
}
