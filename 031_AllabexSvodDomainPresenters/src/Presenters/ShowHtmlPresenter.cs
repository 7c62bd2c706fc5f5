using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Просмотр документа на web-странице (например, excel/html)
    /// </summary>
    public class ShowHtmlPresenter : BaseSvodSimplePresenter<IShowHtmlView, ShowHtmlModel>
    {
    }
}
