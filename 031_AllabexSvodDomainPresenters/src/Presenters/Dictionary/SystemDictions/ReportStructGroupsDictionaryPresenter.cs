/*
 * Presenter for report structure groups that adds nothing to BaseDictionaryPresenterTemplate. It
 * is bound to IReportStructGroupsDictionaryView and ReportStructGroupsDictionaryModel.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Collections;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// Unlike its sibling presenters it carries no KnownViewType or KnownModelType attributes; the
    /// pairing comes from the generic arguments only.
    /// </summary>
    public class ReportStructGroupsDictionaryPresenter : BaseDictionaryPresenterTemplate<IReportStructGroupsDictionaryView, ReportStructGroupsDictionaryModel>
    {
    }
}
