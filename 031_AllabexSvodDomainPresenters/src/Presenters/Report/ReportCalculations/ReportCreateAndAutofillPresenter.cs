using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.DomainControllers.Abstract;
using System.Web;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    /// <summary>
    /// Представление формы - Расчет показателя - с справочником ГС
    /// </summary>
    public class ReportCreateAndAutofillPresenter : BaseDictionaryPresenterTemplate<IReportCreateAndAutofillView, ReportCreateAndAutofillModel>
    {
    }
}
