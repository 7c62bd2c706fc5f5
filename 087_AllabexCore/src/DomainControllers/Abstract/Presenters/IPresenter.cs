using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// A presenter as its host and other presenters see it: its view, model, view context and data source.
    /// </summary>
    public interface IPresenter
    {
        IView View { get; }

        IBaseModel Model { get; }

        ViewContext ViewContext { get; }

        DataSource DataSource { get; }
    }
}
