using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Просмотр документа на web-странице (например, excel/html)
    /// </summary>
    public class HtmlViewPresenter : BaseDictionaryPresenterTemplate<IHtmlViewView, DomainModels.HtmlViewModel>
    {
    
    }
}
