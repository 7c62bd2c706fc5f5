/*
 * Binds IShowDataSetView to ShowDataSetModel through the Svod simple presenter base and adds no
 * behaviour of its own.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Models;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.Views.UI;

    public class ShowDataSetPresenter : BaseSvodSimplePresenter<IShowDataSetView, ShowDataSetModel>
    {
    }
}
