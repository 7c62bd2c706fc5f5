using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    /// <summary>
    /// Класс презентера детализации расчётной ячейки.
    /// </summary>
    public class DetalizeReportCellBySmetaPresenter : BaseDictionaryPresenterTemplate<IDetalizeReportCellBySmetaView, DetalizeReportCellBySmetaModel>
    {

    }
}
